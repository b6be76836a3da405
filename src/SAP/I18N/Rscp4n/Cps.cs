namespace SAP.I18N.Rscp4n
{
    // SAP codepage numbers of the codepages that have dedicated converters
    internal enum Cps
    {
        UTF16BE = 4102,
        UTF16LE = 4103,
        UTF8 = 4110
    }
}
