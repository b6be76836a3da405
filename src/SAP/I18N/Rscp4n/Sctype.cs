namespace SAP.I18N.Rscp4n
{
    // Shortcut types from Unicode, numbered as ConvertSimpleBase.RSCP_UC2SB and RSCP_UC2DB
    internal enum Sctype
    {
        Unicode2Sb = 3,
        Unicode2Db = 4
    }
}
