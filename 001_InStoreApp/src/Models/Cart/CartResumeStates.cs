/*
 * Outcomes for resuming a cart: resume it, start a new one, or cancel.
 */
namespace InStoreApp.Models.Cart;
public enum CartResumeStates
{
    Resume,
    New,
    Cancel,
}
