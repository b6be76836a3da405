/*
 * Converts UTF-16 chars to a double-byte code page with caller-supplied tables, without using the
 * native conversion object. A char outside the surrogate range is looked up directly in
 * m_anUc2ValueTab. A high surrogate followed by a low one is mapped through m_anUc2DbTab, with the
 * high surrogate's value-table entry as the row and the low 10 bits of the next char as the
 * column. A table value below 256 becomes one byte, and any other value two bytes with the high
 * byte first. ConvertArr writes and outLength counts with matching branches; each keeps a current
 * char and a look-ahead char that reads as '\0' past the end.
 */
using System;
using SAP.I18N.Rscp4n;

namespace SAP.I18N.Rscp4n
{

	public class ConvertUc2Db : ConvertCToX
	{

        /// <summary>
        /// Output value for each non-surrogate char, and the row number for each high surrogate.
        /// </summary>
        private char[] m_anUc2ValueTab;
        /// <summary>
        /// Rows of 1024 entries, since the row number is shifted by 10, with one entry per
        /// low-surrogate offset.
        /// </summary>
        private char[] m_anUc2DbTab;


        protected override bool isShortcut() {
            return true;
        }
        internal ConvertUc2Db(int sInCp, bool bIgnoreErr, char[] anUc2ValueTab, char[] anUc2DbTab) :
            base(sInCp, bIgnoreErr)
        {
            bool bOk = false;
            try {
                m_anUc2ValueTab = anUc2ValueTab;
                m_anUc2DbTab    = anUc2DbTab;
                bOk = true;
            } finally 
            {
                if (!bOk)
                {
                    this.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Returns the number of bytes written. It throws RSCP4N_NOCONV when a '#' comes from a
        /// char other than '#' unless errors are ignored, and RSCP4N_TOOLONG when the output fills
        /// while input remains.
        /// </summary>
        internal override int ConvertArr(
            char[] acIn, int    nInBeginIndex, int    nInEndIndex, 
            byte[] abOut, int    nOutBeginIndex, int    nOutEndIndex)
        {            
            int anIn = nInBeginIndex;
            int nOutPos = nOutBeginIndex;
            int nanCurrCh;
            int nanNextCh;
            if (nInBeginIndex + 1 < nInEndIndex)
            {
                nanCurrCh = acIn[nInBeginIndex];
                nanNextCh = acIn[nInBeginIndex + 1];
            } // end if
            else
            {
                if (nInBeginIndex >= nInEndIndex)
                {
                    return (0);
                } // end if
                nanCurrCh = acIn[nInBeginIndex];
                nanNextCh = '\0';
            } // end if

            // nInPos is the look-ahead index and nOut the second output slot; each stays one ahead
            // of anIn and nOutPos.
            int nInPos = (1 + (nInBeginIndex));
            int nOut = (1 + (nOutBeginIndex));
            bool bOverflow = false;
            do
            {
                int nCurrCh = nanCurrCh;
                int cOut;
                int nInCh;
                byte nHByte;
                byte nLByte;
                byte bOut;
                // Masking with 0xF800 leaves 0xD800 for every char from 0xD800 to 0xDFFF, so this
                // branch takes every char outside that range.
                if ((nanCurrCh & 0xF800) != 0xD800)
                {
                    nInCh = m_anUc2ValueTab[nanCurrCh];
                    if (nInCh < 256)
                    {
                        if (nOutPos >= nOutEndIndex)
                        {
                            bOverflow = true;
                            break;
                        } // end if
                        bOut = (byte) nInCh;
                        abOut[nOutPos] = bOut;
                        nOutPos++;
                        nOut++;
                        // cOut is zero exactly when the byte written is '#', which the check after
                        // the branches relies on.
                        cOut = bOut ^ '#';
                    } // end if
                    else
                    {
                        // A value such as 0x8140 splits into 0x81 then 0x40. Room is checked at
                        // the second slot, so both bytes always fit.
                        nHByte = (byte) (nInCh >> 8);
                        nLByte = (byte) nInCh;
                        if (nOut >= nOutEndIndex)
                        {
                            bOverflow = true;
                            break;
                        } // end if
                        abOut[nOutPos] = nHByte;                        
                        abOut[nOut    ] = nLByte;
                        nOutPos += 2;
                        nOut    += 2;
                        // Two-byte results never count as unconvertible.
                        cOut = 1;
                    } // end if
                    anIn++;
                    nInPos++;
                    nanCurrCh = nanNextCh;
                    nanNextCh = (nInPos < nInEndIndex) ? acIn[nInPos] : '\0';
                } // end if
                else if ((nanCurrCh & 0xDC00) == 0xD800
                    && (nanNextCh & 0xDC00) == 0xDC00)
                {
                    // Reached for a high surrogate followed by a char whose bits under 0xDC00
                    // equal 0xDC00. With a row entry of 3 and a next char of 0xDC05, the index is
                    // 3072 + 5 = 3077.
                    int nLeadByteSecondPosTabIndex 
                        = m_anUc2ValueTab[nanCurrCh] << 10;
                    int nNextCh_ = 0x3FF & nanNextCh;
                    nInCh = m_anUc2DbTab[nNextCh_ + nLeadByteSecondPosTabIndex];
                    if (nInCh < 256)
                    {
                        if (nOutPos >= nOutEndIndex)
                        {
                            bOverflow = true;
                            break;
                        } // end if
                        bOut = (byte) nInCh;
                        abOut[nOutPos] = bOut;
                        nOutPos++;
                        nOut++;
                        cOut = bOut ^ '#';
                    } // end if
                    else
                    {
                        nHByte = (byte) (nInCh >> 8);
                        nLByte = (byte) nInCh;
                        if (nOut >= nOutEndIndex)
                        {
                            bOverflow = true;
                            break;
                        } // end if
                        abOut[nOutPos] = nHByte;
                        abOut[nOut] = nLByte;
                        nOutPos += 2;
                        nOut += 2;
                        cOut = 1;
                    } // end if
                    // Both chars are consumed. If the pair ended the range, current and look-ahead
                    // are zeroed and the loop condition stops the loop.
                    anIn += 2;
                    nInPos += 2;
                    if (nInPos < nInEndIndex)
                    {
                        nanCurrCh = acIn[anIn];
                        nanNextCh = acIn[nInPos];
                    } // end if
                    else if (anIn < nInEndIndex)
                    {
                        nanCurrCh = acIn[anIn];
                        nanNextCh = '\0';
                    } // end if
                    else
                    {
                        nanCurrCh = '\0';
                        nanNextCh = '\0';
                    } // end if
                }
                else
                {
                    // A lone surrogate, or a high surrogate not followed by a low one, becomes '#'
                    // and consumes one char.
                    if (nOutPos >= nOutEndIndex)
                    {
                        bOverflow = true;
                        break;
                    } // end if
                    abOut[nOutPos] = (byte) '#';
                    nOutPos++;
                    nOut++;
                    cOut = 0;
                    anIn++;
                    nInPos++;
                    nanCurrCh = nanNextCh;
                    nanNextCh = (nInPos < nInEndIndex) ? acIn[nInPos] : '\0';
                } // end if
                // nCurrCh holds the char from before the branches advanced. anIn - 1 is the last
                // char consumed, which is the low surrogate for a pair.
                if (!m_bIgnoreErr && cOut == 0 && nCurrCh != '#')
                {
                    throw ConvertCCCDataException.createErrorCToX("ConvertUc2Db",
                        Convert.ToString(m_fromCp),
                        Convert.ToString(m_toCp),                                               
                        SAPEncoding.RSCP4N_NOCONV, acIn, abOut, anIn - 1);
                } // end if
            }
            while (anIn < nInEndIndex); // end do
            // Reports an output range that is too short, at anIn, the first char not converted.
            if (bOverflow && anIn < nInEndIndex)
            {
                throw ConvertCCCDataException.createErrorCToX("ConvertUc2Db",
                    Convert.ToString(m_fromCp),
                    Convert.ToString(m_toCp),                                               
                    SAPEncoding.RSCP4N_TOOLONG, acIn, abOut, anIn);
            } // end if
            return (nOutPos - nOutBeginIndex);
        }

        /// <summary>
        /// Counts the bytes ConvertArr would write for the range: one or two for each mapped value
        /// and one for each '#' replacement.
        /// </summary>
        internal override int outLength(char[] acIn, int nInBeginIndex, int nInEndIndex) {
            int nanCurrCh;
            int nanNextCh;
            int nLen = 0;
            int anIn = nInBeginIndex;
            if (nInBeginIndex + 1 < nInEndIndex)
            {
                nanCurrCh = acIn[nInBeginIndex];
                nanNextCh = acIn[nInBeginIndex + 1];
            } // end if
            else
            {
                if (nInBeginIndex >= nInEndIndex)
                {
                    return (0);
                } // end if
                nanCurrCh = acIn[nInBeginIndex];
                nanNextCh = '\0';
            } // end if
            int n = 1 + (nInBeginIndex);
            do
            {
                int cOut;
                if ((nanCurrCh & 0xF800) != 0xD800)
                {
                    cOut = m_anUc2ValueTab[nanCurrCh];
                    if (cOut < 256)
                    {
                        nLen++;
                    } // end if
                    else
                    {
                        nLen += 2;
                    } // end if
                    anIn++;
                    n++;
                    nanCurrCh = nanNextCh;
                    nanNextCh = (n < nInEndIndex) ? acIn[n] : '\0';
                } // end if
                else if ((nanCurrCh & 0xDC00) == 0xD800
                    && (nanNextCh & 0xDC00) == 0xDC00)
                {
                    // Same index as in ConvertArr: the shifted row has its low 10 bits clear, so
                    // OR gives the same result as adding.
                    cOut = m_anUc2DbTab[m_anUc2ValueTab[nanCurrCh] << 10
                        | 0x3FF & nanNextCh];
                    if (cOut < 256)
                    {
                        nLen++;
                    } // end if
                    else
                    {
                        nLen += 2;
                    } // end if
                    anIn += 2;
                    n += 2;
                    if (n < nInEndIndex)
                    {
                        nanCurrCh = acIn[anIn];
                        nanNextCh = acIn[n];
                    } // end if
                    else
                    {
                        if (anIn >= nInEndIndex)
                        {
                            break;
                        } // end if
                        nanCurrCh = acIn[anIn];
                        nanNextCh = '\0';
                    } // end if
                }
                else
                {
                    nLen++;
                    anIn++;
                    n++;
                    nanCurrCh = nanNextCh;
                    nanNextCh = (n < nInEndIndex) ? acIn[n] : '\0';
                } // end if
            }
            while (anIn < nInEndIndex); // end do
            return (nLen);
        }

	}
}
