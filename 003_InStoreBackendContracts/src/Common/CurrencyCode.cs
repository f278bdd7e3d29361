/*
 * Currency codes with implicit values counted from zero in declaration order.
 */
namespace InStoreBackend.Contracts.Common
{
    public enum CurrencyCode
    {
        /// <summary>
        /// AUD is 0 and EUR is 8. Inserting a member shifts every later number, including numbers
        /// already stored.
        /// </summary>
        AUD,
        CAD,
        CHF,
        CNY,
        CYP,
        CZK,
        DKK,
        EEK,
        EUR,
        FIM,
        GBP,
        HKD,
        HUF,
        INR,
        ISK,
        ITL,
        JPY,
        NOK,
        NZD,
        RUR,
        SEK,
        SGD,
        THB,
        USD,
        ZAR
    }
}
