/*
 * Decodes UTF-16 big-endian bytes into chars, high byte first, writing as many whole byte pairs as
 * the output range holds. An odd input length throws code 512 unless errors are ignored; input
 * that does not fit throws RSCP4N_TOOLONG after the part that fits has been written.
 */
using System;


namespace SAP.I18N.Rscp4n {
public class ConvertBE2Uc:ConvertXToC
{
    protected override bool isShortcut() {
        return true;
    }

	internal ConvertBE2Uc(bool bIgnoreErr) 
	: base( ( (int) Cps.UTF16BE ), bIgnoreErr )
	{
	}

	internal override int outLength(byte[] abIn, int nInBeginIndex, int nInEndIndex) 
		{
    		// Counts whole byte pairs and drops a trailing odd byte, so 5 bytes give 2 chars.
    		int nCount = (nInEndIndex - nInBeginIndex)/2;
    		return nCount;
    		}
	internal override  int ConvertArr(byte[] abIn, int nInBeginIndex, int nInEndIndex, char[] acOut, int nOutBeginIndex, int nOutEndIndex) 
    	{
       int nCount,i , j; 
       int nSourceLength = nInEndIndex - nInBeginIndex;
       int nTarget;
       nCount = (nSourceLength/2) * 2;
       int nTsize= (nOutEndIndex- nOutBeginIndex);
       // nTarget is in bytes: with 6 input bytes and 2 output slots it becomes 4, and the too-long
       // error is thrown after the loop.
       if (nCount <= nTsize*2) {
           	nTarget = nCount;
       		} 
    			else {
            		nTarget = nTsize*2;
            	}
       if (0 < nTarget) 
       	{
           j = nOutBeginIndex;
           i = nInBeginIndex + 1;
		 	// Equals nTarget/2 because nTarget is even; i points at the low byte of each pair, so
		 	// the bytes 0x00 0x41 give 'A'.
		 	uint loopCounter = (uint)( ((nTarget-1)>>1) + 1 ) ;
		 	do 
		 		{
   		    	int cH = abIn[i-1];
			    char cUnicode;
			    int cL = abIn[i];
			    cUnicode = (char) ( cH << 8 | cL );
		   	 	acOut[j] = cUnicode;
		 	 	i = i + 2;
		 	 	j = j + 1;
				loopCounter--;
         	 	} while (loopCounter>0);
		}
		 // Checked before the length error, so input that is both odd and too long reports the odd
		 // size when errors are not ignored.
		 if (nSourceLength % 2 != 0) 
     		{
     		if (m_bIgnoreErr == false) 
         		{
	      		String sInCp = System.Convert.ToString(m_fromCp);
	      		String sOutCp = System.Convert.ToString(m_toCp);
	      		int nInDone = nTarget;
			String tag = "ConvertBE2Uc";
			int E_ODD_BUFFER_SIZE = 512;
			throw ConvertCCCDataException.createErrorXToC(tag, sInCp, sOutCp, E_ODD_BUFFER_SIZE, abIn, acOut, nInDone);
          		}
     		}
   		if (nCount > nTarget) 
   			{
	      	String sInCp = System.Convert.ToString(m_fromCp);
	      	String sOutCp = System.Convert.ToString(m_toCp);
	      	int nInDone = nTarget;
		String tag = "ConvertBE2Uc";
		throw ConvertCCCDataException.createErrorXToC(tag, sInCp, sOutCp, SAPEncoding.RSCP4N_TOOLONG, abIn, acOut, nInDone);
		}
    return (nTarget/2);
}

 }
 }
