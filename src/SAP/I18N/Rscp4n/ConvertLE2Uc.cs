/*
 * Decodes UTF-16 little-endian bytes into chars, low byte first, with the same limits and errors
 * as the big-endian decoder. Only whole pairs are converted; an odd length throws code 512 unless
 * errors are ignored, and a short output range throws RSCP4N_TOOLONG.
 */
using System;

namespace SAP.I18N.Rscp4n {
public class ConvertLE2Uc:ConvertXToC
{

    protected override bool isShortcut() {
        return true;
    }


	internal ConvertLE2Uc(bool bIgnoreErr) 
	: base( ( (int) Cps.UTF16LE ), bIgnoreErr )
	{
	}
	internal override int outLength(byte[] abIn, int nInBeginIndex, int nInEndIndex) 
		{
    		int nCount = (nInEndIndex - nInBeginIndex)/2;
    		return nCount;
		}
	internal override int ConvertArr(byte[] abIn, int nInBeginIndex, int nInEndIndex, char[] acOut, int nOutBeginIndex, int nOutEndIndex) 
    	{
       	int i, j;
       	int nSourceLength = nInEndIndex - nInBeginIndex ;
       	// nCount drops a trailing odd byte and nTarget caps it at twice the output slots, so 7
       	// bytes into 2 slots give nCount 6 and nTarget 4.
       	int nCount = (nSourceLength/2) * 2 ;
       	int nTarget;
       	int nTsize = nOutEndIndex- nOutBeginIndex;
       	if (nCount <= nTsize*2) 
       		{
           	nTarget = nCount;
       		} 
       	else 
         		{
            		nTarget = nTsize*2;
       		}
       	i=0;
       	if (0 < nTarget) 
       		{
           	j = nOutBeginIndex;
		 	do 
		 		{
  		    		int cL = abIn[nInBeginIndex+i+1];
			    	int cH = abIn[i + nInBeginIndex];
			    	// The bytes 0x41 0x00 give 'A', since the second byte of each pair is the high
			    	// byte.
			    	char cUnicode1 = (char) (cL << 8 | cH);
					acOut[j]= cUnicode1 ;
		 	 		i = i + 2;
		 		 	j = j + 1;
         		  	} while (i < nTarget);
          	} 
     	if (nSourceLength % 2 != 0 && (m_bIgnoreErr == false)) 
     		{
	      	String sInCp = System.Convert.ToString(m_fromCp);
	      	String sOutCp = System.Convert.ToString(m_toCp);
	      	int nInDone = nTarget;
			String tag = "ConvertLE2Uc";
			int E_ODD_BUFFER_SIZE = 512;
			throw ConvertCCCDataException.createErrorXToC(tag, sInCp, sOutCp, E_ODD_BUFFER_SIZE, abIn, acOut, nInDone);
			}
   		if (nCount > nTarget) 
   			{
	      	String sInCp = Convert.ToString(m_fromCp);
	      	String sOutCp = Convert.ToString(m_toCp);
	      	int nInDone = nTarget;
			String tag = "ConvertLE2Uc";
			throw ConvertCCCDataException.createErrorXToC(tag, sInCp, sOutCp, SAPEncoding.RSCP4N_TOOLONG, abIn, acOut, nInDone);
			}
    // Returns the number of chars written; nInDone in the errors above is a byte count.
    return (nTarget/2);
    	}
	}
}
