namespace SAP.I18N.Rscp4n
{
    // SAP codepage numbers that ConvertXToCFactory decodes with dedicated converters
    internal enum UConverter
    {
        UCS2_BE = 4102,
        UCS2_LE = 4103,
        UTF8 = 4110
    }
}
