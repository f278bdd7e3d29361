/*
 * Base for all cart lines; it only holds the line id.
 */
using System;

namespace InStoreBackend.Contracts.Cart
{
    public abstract class BaseCartLine
    {
        protected BaseCartLine(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; set; }
    }
}
