/*
 * Holds the lookup tables for decoding a double-byte codepage into Unicode and passes them to
 * ConvertDb2Uc converters. The main table is an unmanaged block allocated in the constructor and
 * released by Dispose. loadTab fills it, together with three 256-entry managed tables, through
 * ConvertXToC.GetDb2UcTab.
 */
using System;
using System.Runtime.InteropServices;



namespace SAP.I18N.Rscp4n {
public class ShortcutDb2Uc:ShortcutBase, IDisposable
{
   byte[] m_abLeadByte2LengthTab;
   char[] m_acLeadByte2ValueTab;
    unsafe int* m_pnDb2UcTab;
   char[] m_acBrokenDb2UcTab;

   internal unsafe ShortcutDb2Uc(int sCp) : base(sCp) 
   {
   	// The block is 256*512*2 bytes, which is 262144 bytes or 65536 ints; only Dispose frees it.
   	m_pnDb2UcTab = (int *) Marshal.AllocHGlobal(256*512*2).ToPointer();
   }

   private unsafe void releaseTab() 
   {
        int * pn = m_pnDb2UcTab;
        if ( pn != null ) 
            {
            	Marshal.FreeHGlobal( new IntPtr( pn ) );
            }
   }

   internal override unsafe bool loadTab()
   {
        // Marked as tried before loading, so isTabLoadTried is true even when loading fails.
        setTabLoadTried(true);
        byte[] abLeadByte2LengthTab = new byte[256];
        char[] acLeadByte2ValueTab = new char[256];
        char[] acBrokenDb2UcTab = new char[256];
        try
            {
            ConvertXToC aConv = new ConvertXToC(getCodepage(), true);
            fixed (byte* pbLength = abLeadByte2LengthTab)
            fixed (char* pcValue = acLeadByte2ValueTab, pcBroken = acBrokenDb2UcTab)
                {
                aConv.GetDb2UcTab(pbLength, pcValue, m_pnDb2UcTab, pcBroken);
                }
            // The fields are set only after GetDb2UcTab returns, so a failed load leaves them as
            // they were.
            m_abLeadByte2LengthTab = abLeadByte2LengthTab;
            m_acLeadByte2ValueTab = acLeadByte2ValueTab;
            m_acBrokenDb2UcTab = acBrokenDb2UcTab;
            setTabLoaded(true);
            }
        catch (ConvertCCCException)
            {
            setTabLoaded(false);
            }
        return isTabLoaded();
   }

   internal override  unsafe ConvertSimpleBase createConverter(bool bIgnoreErr) 
 	{
        ConvertDb2Uc s = null;
        if (isTabLoaded()) 
            {
                s = new ConvertDb2Uc(getCodepage(), bIgnoreErr, m_abLeadByte2LengthTab, m_acLeadByte2ValueTab, m_pnDb2UcTab, m_acBrokenDb2UcTab);
            }
       return s;
    }

		
	protected virtual unsafe void Dispose(bool disposing) 
		{
        if (disposing) 
            {
	           // allocated in constructor
	           int * pn = m_pnDb2UcTab;
                if ( pn != null ) {
                	Marshal.FreeHGlobal( new IntPtr( pn ) );
                	// Clearing the pointer means a second Dispose call frees nothing.
                	m_pnDb2UcTab = null;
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
