/*
 * Builds conversion-failure errors that also record how much input was processed. The message
 * shows the input, the display names of both codepages, the failing character and the output
 * bytes.
 */
using System;
using System.Runtime.InteropServices;


namespace SAP.I18N.Rscp4n 
{
public class ConvertCCCDataErrInfo:ConvertCCCErrInfo 
{
	public  int m_nInDone;

  	public ConvertCCCDataErrInfo(String message , int nRet , int nInDone) 
  		: base( message , nRet) 
	  		{
	  		m_nInDone = nInDone;
	  		}

	private ConvertCCCDataErrInfo()
	{
	}

	public static ConvertCCCDataErrInfo createErrorCToX(String sAction, String acInCp, String acOutCp, int nRet, char[] cInData, byte[] bOutData,  int nInDone) 
			{
         	String sInData = new String(cInData);
            	String sFailedAtText = "character ";
                  // nInDone may point past the end; it is stepped back to the last valid index, so
                  // with 3 input chars and nInDone 5 the text names char 2, and 2 is stored.
                  if (nInDone >= sInData.Length) 
                  	{
                  	do {
                        	nInDone = nInDone - 1;
                        } while (nInDone >= sInData.Length);
                      }
            	sFailedAtText = sFailedAtText +sInData[nInDone];
            	String sOutData = StrUtil.buildByteString(bOutData, 0);
            	return new ConvertCCCDataErrInfo( init(sAction  , sFailedAtText , acInCp , acOutCp , nRet , sInData  , sOutData , (nInDone)) , nRet , (nInDone));
        	}

 	
/// <summary>
/// The sentence built here is passed to initText as its action part, so the final text holds both
/// layouts one after the other, with the additional info last.
/// </summary>
public static String init(String sAction, String sFailedAtText, String acInCp, String acOutCp, int nRet, String sInData, String sOutData,  int nInDone)
	{
	 String sText = null ;
       String sInCp = ConvertSimpleBase.getCpDisplayText(acInCp);
       String sOutCp = ConvertSimpleBase.getCpDisplayText(acOutCp);
       String sInfo = sInData + " from " +sInCp;

       sText = "Conversion of " +sInfo +" into "+sOutCp +" failed at " + sFailedAtText + ".\nTechnical Information: ";
       sText = sText +sAction;
       String sAddInfo = "In data: " + sInData + " processed " + nInDone + "\nOut data: " + sOutData ;
       return initText( sText, sInCp, sOutCp, sAddInfo ); 
}
}   
}
