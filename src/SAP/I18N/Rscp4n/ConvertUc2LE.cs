/*
 * Encodes chars as UTF-16 little-endian bytes, low byte first, writing as many chars as fit in
 * whole byte pairs of the output range. When input is left over, it throws RSCP4N_TOOLONG after
 * the partial write.
 */
using System;


namespace SAP.I18N.Rscp4n {
public class ConvertUc2LE:ConvertCToX
{
    protected override bool isShortcut() {
        return true;
    }

    internal ConvertUc2LE(bool bIgnoreErr) 
    : base( ( (int) Cps.UTF16LE ), bIgnoreErr )
   {
    }

	internal override int outLength(char[] acIn, int nInBeginIndex, int nInEndIndex) 
		{
		 return (nInEndIndex - nInBeginIndex) * 2;
		}

   internal override  int ConvertArr(char[] acIn, int nInBeginIndex, int nInEndIndex, byte[] abOut, int nOutBeginIndex, int nOutEndIndex) 
    	{
        int nCount, i, j;
        int nSourceLength = nInEndIndex - nInBeginIndex;
        int nTarget;
        // Capacity in chars: 7 output bytes hold 3 chars, and the last byte stays unused.
        int nTsize = (nOutEndIndex - nOutBeginIndex) / 2;
        if (nSourceLength <= nTsize) {
            nCount = nSourceLength;
        } else {
            nCount = nTsize;
        }
        i = 0;
        if (0 < nCount) 
        	{
            j = nOutBeginIndex;
          	do 
                {
                 	int cUnicode;
                 	cUnicode = acIn[i + nInBeginIndex];
                 	// 'A' (0x0041) is written as 0x41 then 0x00.
                 	byte cL = (byte)(cUnicode & 0xff);
                 	byte cH = (byte)((cUnicode & 0xFF00) >> 8);
         	 		abOut[j] = cL;
         	 		abOut[j + 1] = cH;
         	 		i = i + 1;
          	 		j = j + 2;
          	 		} while (i < nCount);
          	}
	if (nSourceLength > nCount) {
		String sInCp = System.Convert.ToString(m_fromCp);
		String sOutCp = System.Convert.ToString(m_toCp);
		int nInDone = nCount;
		String tag = "ConvertUc2LE";
		throw ConvertCCCDataException.createErrorCToX(tag, sInCp, sOutCp, SAPEncoding.RSCP4N_TOOLONG, acIn, abOut, nInDone);
	}
	nTarget = nCount * 2;
	// Byte count written: twice the chars converted.
	return nTarget;
}

}

	
}
