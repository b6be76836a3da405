/*
 * Loads a table for encoding Unicode into a single-byte codepage and creates ConvertUc2Sb
 * converters from it. loadTab lets ConvertCToX.GetUc2SbTab fill a 65536-byte scratch table and
 * keeps a copy of its first nTabUsed bytes. On ConvertCCCException nothing is kept and loadTab
 * returns false.
 */
using System;



namespace SAP.I18N.Rscp4n {
public class ShortcutUc2Sb:ShortcutBase, IDisposable
{

   byte[] m_abUc2SbTab;

   internal ShortcutUc2Sb( int sCp ) : base ( sCp ) { }
	
	 private void releaseTab() 
	{
	}

   internal override unsafe bool loadTab()
	{
        setTabLoadTried(true);
        byte[] abTab = new byte[65536];
        int nTabUsed = 0;
        try
            {
            ConvertCToX aConv = new ConvertCToX(getCodepage(), true);
            fixed (byte* pbTab = abTab)
                {
                aConv.GetUc2SbTab(pbTab, &nTabUsed);
                }
            // chars past the used part have no byte
            m_abUc2SbTab = new byte[nTabUsed];
            Array.Copy(abTab, m_abUc2SbTab, nTabUsed);
            setTabLoaded(true);
            }
        catch (ConvertCCCException)
            {
            setTabLoaded(false);
            }
        return isTabLoaded();
    }
   internal override  ConvertSimpleBase createConverter(bool bIgnoreErr) 
 	{
        ConvertUc2Sb s = null;
        if (isTabLoaded()) 
            {
            s = new ConvertUc2Sb(getCodepage(), bIgnoreErr, m_abUc2SbTab);
            }
       return s;
    }



	/// <summary>
	/// Nothing is released here, since the table is a managed array.
	/// </summary>
	protected virtual  void Dispose(bool disposing) 
		{
        }


    public void Dispose() 
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}//class
} //namespace
