using System;
using System.Runtime.InteropServices;



namespace SAP.I18N.Rscp4n {
public class ShortcutUc2Sb:ShortcutBase, IDisposable
{

   byte[] m_abUc2SbTab;

   internal ShortcutUc2Sb( int sCp ) : base ( sCp ) { }
	
	 private void releaseTab() 
	{
	}
   internal override  ConvertSimpleBase createConverter([MarshalAs(UnmanagedType.U1)] bool bIgnoreErr) 
 	{
        ConvertUc2Sb s = null;
        if (isTabLoaded()) 
            {
            s = new ConvertUc2Sb(getCodepage(), bIgnoreErr, m_abUc2SbTab);
            }
       return s;
    }



	protected virtual  void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
		{
        }


    public void Dispose() 
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}//class
} //namespace
