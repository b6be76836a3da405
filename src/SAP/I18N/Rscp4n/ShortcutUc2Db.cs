using System;
using System.Runtime.InteropServices;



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
   internal override  ConvertSimpleBase createConverter([MarshalAs(UnmanagedType.U1)] bool bIgnoreErr) 
 	{
        ConvertUc2Db s = null;
        if (isTabLoaded()) 
            {
            s = new ConvertUc2Db(getCodepage(), bIgnoreErr, m_anUc2ValueTab, m_anUc2DbTab);
            }
       return s;
    }



	protected virtual  void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
		{
        if (disposing) 
            {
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
