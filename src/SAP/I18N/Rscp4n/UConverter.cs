namespace SAP.I18N.Rscp4n
{
    // SAP codepage numbers that ConvertXToCFactory decodes with dedicated converters
    internal enum UConverter
    {
        UCS2_BE = Cps.UTF16BE,
        UCS2_LE = Cps.UTF16LE,
        UTF8 = Cps.UTF8
    }
}
