/*
 * Encodes UTF-16 chars as UTF-8. outLength predicts the output size with the same per-char rules
 * that ConvertArr applies, so a buffer of that size lets ConvertArr finish without running out of
 * room. A high surrogate followed by a low surrogate becomes one four-byte sequence. Any lone or
 * misordered surrogate becomes a single '#' byte, which ends the conversion with RSCP4N_NOCONV
 * unless errors are ignored. Running out of output space stops at a character boundary and throws
 * RSCP4N_TOOLONG.
 */
using System;

namespace SAP.I18N.Rscp4n {
public class ConvertUc2Utf8:ConvertCToX
{
    protected  override bool isShortcut() {
        return true;
    }

    internal ConvertUc2Utf8(bool bIgnoreErr) 
    : base( ( (int) Cps.UTF8 ), bIgnoreErr )
    {
    }
    internal override int outLength(char[] acIn, int nInBeginIndex, int nInEndIndex) 
    	{
        int nCount = 0;
        if (nInBeginIndex < nInEndIndex) 
            {
            int i;
            // j is the current char and i always stays one ahead of it, for the lookahead at a
            // surrogate pair.
            int j = nInBeginIndex;
            i = nInBeginIndex + 1;
            do {
                int iChar = acIn[j];
                if (iChar < 0x80) {
                    j++;
                    i++;
                    nCount = nCount + 1;
                } else if (iChar < 0x800) {
                    j++;
                    i++;
                    nCount = nCount + 2;
                } else if (0xd800 <= iChar && iChar <= 0xdfff) {
                    if (iChar > 0xdbff) {
                        j++;
                        i++;
                        nCount = nCount + 1;
                    } else if (j == nInEndIndex - 1) {
                        nCount=nCount+1;
                        break;
                    } else if (0xdc00 <= acIn[i] && acIn[i] <= 0xdfff) {
                        j=j+2;i=i+2;nCount=nCount+4;
                    } else {
                        j=j+1;i=i+1;nCount=nCount+1;
                        }
                } else {
                    // The remaining chars, 0x800 to 0xFFFF outside the surrogate range, take 3
                    // bytes, so "aé€" counts 1 + 2 + 3 = 6.
                    j++;
                    i++;
                    nCount = nCount + 3;
                }
            } while (j < nInEndIndex);
        }
        return nCount;
    }

	
// Converts UCS2 to UTF-8
// For the encoding of the 4 bytes-sequence I use the version described in RFC 3629
// Encode 4 bytes as (1024 -1 2048 -2 2048 -2 2028 -2) would not be correct
// and should not be decoded in this way
// UTF-8 result in case of invalid surrogate pair cannot be 'round-tripped' (refer RFC 2781)

   internal override int ConvertArr(char[] acIn, int nInBeginIndex, int nInEndIndex, byte[] abOut, int nOutBeginIndex, int nOutEndIndex) 
		{
        int i;
        int j;
        int iOut;
        int iOutMin;
        int iOutMax;
        int iChar;
        bool bConvErr = false;
        iOut = nOutBeginIndex;
        j = nInBeginIndex;
        if (nInBeginIndex < nInEndIndex) {
            // iOutMin and iOutMax stay two and three past iOut, so the fit tests below mean: two
            // bytes need iOut+2 <= nOutEndIndex, three bytes iOut+3 and four bytes iOut+4.
            iOutMax = nOutBeginIndex + 3;
            i = nInBeginIndex + 1;
            iOutMin = nOutBeginIndex + 2;
            do {
                // This covers the one-byte case and the '#' replacement. Longer sequences check
                // their own room, and a failed check leaves j on the char that did not fit.
                if (iOut < nOutEndIndex) {
                    // Reset for each char, so after the loop it describes only the last char
                    // handled.
                    bConvErr = false;
                    iChar = acIn[j];
                    if (iChar < 0x80) {
                        abOut[iOut] = (byte) iChar;
                        iOut++;
                        iOutMin++;
                        iOutMax++;
                        j++;
                        i++;
                    } else if (iChar < 0x800) {
                        if (iOutMin > nOutEndIndex) {
                            break;
                        }
                        // 'é' (0xE9) gives 0xC3 0xA9.
                        abOut[iOut] = (byte) (0xc0 | (iChar >> 6));
                        iOut++;
                        iOutMin++;
                        iOutMax++;
                        abOut[iOut] = (byte) (0x80 | (acIn[j] & 0x3f));
                        iOut++;
                        iOutMin++;
                        iOutMax++;
                        j++;
                        i++;
                    } else if (0xd800 <= iChar && iChar <= 0xdfff) {
                        if (iChar > 0xdbff) {
                            abOut[iOut] = (byte) '#';
                            iOut++;
                            iOutMin++;
                            iOutMax++;
                            j++;
                            i++;
                            bConvErr = true;
                        } else if (j == nInEndIndex - 1) {
                            abOut[iOut] = (byte) '#';
                            iOut++;
                            iOutMin++;
                            iOutMax++;
                            j++;
                            i++;
                            bConvErr = true;
                        } else {
                            int iChar2 = acIn[i];
                            if (0xdc00 <= iChar2 && iChar2 <= 0xdfff) {
                                if (iOutMax + 1 > nOutEndIndex) {
                                    break;
                                }
                                // For example, 0xD83D 0xDE00 combine to 0x1F600, which is written
                                // as 0xF0 0x9F 0x98 0x80.
                                iChar = ((iChar & 0x3ff) << 10 | (iChar2 & 0x3ff) & 0xffff) + 0x10000;
                                abOut[iOut] = (byte) (iChar >> 18 | 0xf0);
                                iOut++;
                                iOutMin++;
                                iOutMax++;
                                abOut[iOut] = (byte) (iChar >> 12 & 0x3f | 0x80);
                                iOut++;
                                iOutMin++;
                                iOutMax++;
                                abOut[iOut] = (byte) (iChar >> 6 & 0x3f | 0x80);
                                iOut++;
                                iOutMin++;
                                iOutMax++;
                                abOut[iOut] = (byte) (iChar & 0x3f | 0x80);
                                iOut++;
                                iOutMin++;
                                iOutMax++;
                                j += 2;
                                i += 2;
                            } else {
                                abOut[iOut] = (byte) '#';
                                iOut++;
                                iOutMin++;
                                iOutMax++;
                                j++;
                                i++;
                                bConvErr = true;
                            }
                        }
                    } else {
                        // '€' (0x20AC) needs three bytes: 0xE2 0x82 0xAC.
                        if (iOutMax > nOutEndIndex) {
                            break;
                        }
                        abOut[iOut] = (byte) (iChar >> 12 | 0xe0);
                        iOut++;
                        iOutMin++;
                        iOutMax++;
                        abOut[iOut] = (byte) ((acIn[j] >> 6) & 0x3f | 0x80);
                        iOut++;
                        iOutMin++;
                        iOutMax++;
                        abOut[iOut] = (byte) (acIn[j] & 0x3f | 0x80);
                        iOut++;
                        iOutMin++;
                        iOutMax++;
                        j++;
                        i++;
                    }
                    // When errors count, the first '#' stops the loop with j just past the bad
                    // char; otherwise conversion carries on after it.
                    if (m_bIgnoreErr == false && bConvErr) {
                        break;
                    }
                } else {
                    break;
                }
            }  while (j < nInEndIndex);
            // Conversion errors are reported before lack of space. nInDone is j, an index into
            // acIn counted from its start, not from nInBeginIndex.
            if (m_bIgnoreErr == false && bConvErr) {
            	String sInCp = System.Convert.ToString(m_fromCp);
            	String sOutCp = System.Convert.ToString(m_toCp);
            	int nInDone = j;
			String tag = "ConvertUc2Utf8";
			throw ConvertCCCDataException.createErrorCToX(tag, sInCp, sOutCp, SAPEncoding.RSCP4N_NOCONV, acIn, abOut, nInDone);
                }
            // j short of the end at this point can only mean the output ran out.
            if (j < nInEndIndex) {
		String sInCp = System.Convert.ToString(m_fromCp);
		String sOutCp = System.Convert.ToString(m_toCp);
		int nInDone = j;
		String tag = "ConvertUc2Utf8";
		throw ConvertCCCDataException.createErrorCToX(tag, sInCp, sOutCp, SAPEncoding.RSCP4N_TOOLONG, acIn, abOut, nInDone);
            	}
        	}
        // Returns the number of bytes written; empty input skips the loop and returns 0.
        int cbTarget = iOut-nOutBeginIndex;
        return cbTarget;
    	}
	}

}
