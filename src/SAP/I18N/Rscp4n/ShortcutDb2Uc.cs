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

   internal override  unsafe ConvertSimpleBase createConverter([MarshalAs(UnmanagedType.U1)] bool bIgnoreErr) 
 	{
        ConvertDb2Uc s = null;
        if (isTabLoaded()) 
            {
                s = new ConvertDb2Uc(getCodepage(), bIgnoreErr, m_abLeadByte2LengthTab, m_acLeadByte2ValueTab, m_pnDb2UcTab, m_acBrokenDb2UcTab);
            }
       return s;
    }

		
	protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
		{
        if (disposing) 
            {
	           // allocated in constructor
	           int * pn = m_pnDb2UcTab;
                if ( pn != null ) {
                	Marshal.FreeHGlobal( new IntPtr( pn ) );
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
