/*
 * Adds a numeric return code to ConvertErrInfo and provides initText, which joins the action, both
 * codepages and extra info into one message.
 */
using System;


namespace SAP.I18N.Rscp4n 
{
public class ConvertCCCErrInfo:ConvertErrInfo 
{
  	protected int m_nRet;

   public ConvertCCCErrInfo(String sAction , String sInCp , String sOutCp , int nRet , String sAddInfo)
	:base( initText ( sAction,sInCp,sOutCp,sAddInfo)) 
	{
	   m_nRet = nRet ;
	}

	public ConvertCCCErrInfo( String message, int nRet )
			: base( message ) 
	{
		m_nRet = nRet ;
	}

	protected ConvertCCCErrInfo()
	{
	}


	/// <summary>
	/// Nothing separates sAddInfo from the rest: ("Read","A","B","!") gives "Read failed. InCp: A
	/// OutCp: B!".
	/// </summary>
	protected static String initText( String sAction , String sInCp , String sOutCp , String sAddInfo )
	{
	   	String sText = null ;
		String sMiddle = " failed. InCp: ";
        String to = " OutCp: ";

		sText = (sAction+sMiddle) +sInCp+to+sOutCp+sAddInfo;
	   	return sText ;
	}
		
	public int GetError()
	{
	   	return m_nRet;
	}

}    
}
