/*
 * Loads a 256-char table for decoding a single-byte codepage into Unicode, filled through
 * ConvertXToC.GetSb2UcTab, and creates ConvertSb2Uc converters from it once it is loaded. Dispose
 * only drops the reference to the table.
 */
using System;




namespace SAP.I18N.Rscp4n {
public class ShortcutSb2Uc:ShortcutBase, IDisposable
{
   char[] m_acSb2UcTab;

   internal ShortcutSb2Uc( int sCp ) : base ( sCp ) 
	{
	}

	private void releaseTab() 
		{
        if (m_acSb2UcTab != null) 
            {
            m_acSb2UcTab = null;
            }
        }

   internal override unsafe bool loadTab()
	{
        setTabLoadTried(true);
        char[] acTab = new char[256];
        try
            {
            ConvertXToC aConv = new ConvertXToC(getCodepage(), true);
            fixed (char* pcTab = acTab)
                {
                aConv.GetSb2UcTab(pcTab);
                }
            // Assigned only after the fill succeeds; on ConvertCCCException the table keeps its
            // earlier value and loadTab returns false.
            m_acSb2UcTab = acTab;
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
        // Returns null until loadTab has succeeded.
        ConvertSb2Uc s = null;
        if (isTabLoaded()) 
            {
            s = new ConvertSb2Uc(getCodepage(), bIgnoreErr, m_acSb2UcTab);
            }
       return s;
    }

		
	protected virtual  void Dispose(bool disposing) 
		{
        if (disposing) 
            {
            if (m_acSb2UcTab != null) 
                {
                m_acSb2UcTab = null;
                }
            }
        }



    public void Dispose() 
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}//class
} //namespace
