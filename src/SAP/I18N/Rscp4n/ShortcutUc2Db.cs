/*
 * Loads the tables for encoding Unicode into a double-byte codepage and creates ConvertUc2Db
 * converters from them. loadTab has ConvertCToX.GetUc2DbTab fill a 65536-char value table and a
 * scratch table of 1025*1024 chars. It then keeps only the part of the scratch table that the call
 * reports as used.
 */
using System;



namespace SAP.I18N.Rscp4n {
public class ShortcutUc2Db:ShortcutBase, IDisposable
{
   char[] m_anUc2ValueTab;
   char[] m_anUc2DbTab;

   internal ShortcutUc2Db( int sCp ) : base ( sCp ) 
	{
	 m_anUc2DbTab = null;
	}


	 private void releaseTab() 
	{
	 m_anUc2DbTab = null;
	}

   internal override unsafe bool loadTab()
	{
        setTabLoadTried(true);
        char[] anUc2ValueTab = new char[65536];
        // room for a block of 1024 per high surrogate and one shared by those without chars
        char[] anUc2DbTab = new char[1025 * 1024];
        int nUc2DbTabUsed = 0;
        try
            {
            ConvertCToX aConv = new ConvertCToX(getCodepage(), true);
            fixed (char* pnUc2ValueTab = anUc2ValueTab, pnUc2DbTab = anUc2DbTab)
                {
                aConv.GetUc2DbTab((ushort*)pnUc2ValueTab, (ushort*)pnUc2DbTab, &nUc2DbTabUsed);
                }
            m_anUc2ValueTab = anUc2ValueTab;
            // Trimmed copy: if 3072 chars are reported as used, the kept table has 3072 chars and
            // the scratch array is dropped.
            m_anUc2DbTab = new char[nUc2DbTabUsed];
            Array.Copy(anUc2DbTab, m_anUc2DbTab, nUc2DbTabUsed);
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
        ConvertUc2Db s = null;
        if (isTabLoaded()) 
            {
            s = new ConvertUc2Db(getCodepage(), bIgnoreErr, m_anUc2ValueTab, m_anUc2DbTab);
            }
       return s;
    }



	protected virtual  void Dispose(bool disposing) 
		{
        if (disposing) 
            {
            // Only the trimmed table is dropped; the value table and the loaded flag stay as they
            // were.
            m_anUc2DbTab = null;
            } 
        }


    public void Dispose() 
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}//class
} //namespace
