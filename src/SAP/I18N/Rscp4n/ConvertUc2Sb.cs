/*
 * Converts UTF-16 chars to a single-byte code page, one byte per char, through a byte table
 * indexed by char value. Chars at or beyond the table's length become '#'. A '#' that comes from a
 * char other than '#' is an error unless errors are ignored, and outLength is simply the input
 * length.
 */
using System;
using SAP.I18N.Rscp4n;

namespace SAP.I18N.Rscp4n
{

	public class ConvertUc2Sb : ConvertCToX
	{

        /// <summary>
        /// Byte for each char value below its length; its length bounds the chars that can map.
        /// </summary>
        private byte[] m_abUc2SbTab;

        protected override bool isShortcut() {
            return true;
        }
        internal ConvertUc2Sb(int sInCp, bool bIgnoreErr, byte[] abUc2SbTab) :
            base(sInCp, bIgnoreErr)
        {
            bool bOk = false;
            try {
                m_abUc2SbTab = abUc2SbTab;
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
        /// Converts min(input length, output length) chars and returns that count. With 8 chars and
        /// room for 5, it writes 5 bytes and then throws RSCP4N_TOOLONG with nOutLen, 5, as the
        /// index.
        /// </summary>
        internal override int ConvertArr(char[] acIn, int nInBeginIndex, int nInEndIndex, byte[] abOut, int nOutBeginIndex, int nOutEndIndex)
        {
            int nOut = 0;
            int nInLen = nInEndIndex - nInBeginIndex;
            int nOutLen = nOutEndIndex - nOutBeginIndex;

            int nLen = nInLen <= nOutLen ? nInLen : nOutLen;
            byte bOut;
            int nUc2SbTabLen = m_abUc2SbTab.Length;
            nOut = 0;
            if (nOut < nLen)
            {
                int nOutPos = nOutBeginIndex;
                // Input index = output index + offset, so one counter walks both ranges.
                int nRunOffset = (nInBeginIndex) - (nOutBeginIndex);
                do
                {
                    int acInCh = acIn[nRunOffset+nOutPos];
                    if (acInCh < nUc2SbTabLen)
                    {
                        bOut = m_abUc2SbTab[acInCh];
                    }
                    else
                    {
                        bOut = (byte)'#';
                    }
                    // Chars with no mapping, or beyond the table, produce '#'. When errors are
                    // ignored, that '#' is written like any other byte.
                    if (bOut == (byte)'#' && acInCh != '#' && !m_bIgnoreErr)
                    {
                        throw ConvertCCCDataException.createErrorCToX("ConvertUc2Sb",
                            Convert.ToString(m_fromCp),
                            Convert.ToString(m_toCp),                                               
                            SAPEncoding.RSCP4N_NOCONV, acIn, abOut, nOut);
                    } // end if

                    abOut[nOutPos] = bOut;
                    nOut++;
                    nOutPos++;                    
                }
                while (nOut < nLen); // end do
            } // end if
            if (nInLen > nOutLen)
            {
                throw ConvertCCCDataException.createErrorCToX("ConvertUc2Sb",
                    Convert.ToString(m_fromCp),
                    Convert.ToString(m_toCp),                                               
                    SAPEncoding.RSCP4N_TOOLONG, acIn, abOut, nOutLen);
            } // end if
            return nLen;
        }
        internal override int outLength(char[] acIn, int nInBeginIndex, int nInEndIndex)
        {
            return  nInEndIndex - nInBeginIndex;
        }
	}
}
