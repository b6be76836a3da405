/*
 * Converts single-byte code page bytes to UTF-16 through a table indexed by byte value, without
 * using the native conversion object. Each byte gives exactly one char, so outLength is the input
 * length and ConvertArr does one lookup per byte. A '#' from the table counts as a failed mapping
 * unless the input byte is '#' itself.
 */
using System;
using SAP.I18N.Rscp4n;

namespace SAP.I18N.Rscp4n
{

	public class ConvertSb2Uc : ConvertXToC
	{

        /// <summary>
        /// Char for each byte value, supplied by the caller and kept by reference.
        /// </summary>
        private char[] m_acSb2UcTab;

        protected override bool isShortcut() {
            return true;
        }
        internal ConvertSb2Uc(int sInCp, bool bIgnoreErr, char[] acSb2UcTab) :
            base(sInCp, bIgnoreErr)
        {
            bool bOk = false;
            try {
            m_acSb2UcTab = acSb2UcTab;
            bOk = true;
            } finally 
            {
                if (!bOk)
                {
                    this.Dispose(true);
                }
            }
        }
        internal override int outLength(byte[] abIn, int nInBeginIndex, int nInEndIndex)
        {
            return  nInEndIndex - nInBeginIndex;
        }
        /// <summary>
        /// Converts min(input length, output length) bytes and returns that count. For example, 10
        /// bytes into room for 4 writes 4 chars and then throws RSCP4N_TOOLONG.
        /// </summary>
        internal override int ConvertArr(byte[] abIn, int nInBeginIndex, int nInEndIndex, char[] acOut, int nOutBeginIndex, int nOutEndIndex)
        {
            int nOut = 0;
            int nInLen = nInEndIndex - nInBeginIndex;
            int nOutLen = nOutEndIndex - nOutBeginIndex;
            int nLen = nInLen <= nOutLen ? nInLen : nOutLen;
            nOut = 0;
            if (nOut < nLen)
            {
                int nOutPos = nOutBeginIndex;
                // Input index = output index + offset, so input starting at 5 and output starting
                // at 2 give an offset of 3, and one counter walks both ranges.
                int nRunOffset = (nInBeginIndex) - (nOutBeginIndex);
                do
                {
                    byte abInCh = abIn[nRunOffset+nOutPos];
                    char acOutCh = m_acSb2UcTab[abInCh];
                    // A '#' from a byte other than '#' throws RSCP4N_NOCONV, passing nOut, the
                    // count converted so far. When errors are ignored, the '#' is written like any
                    // other char.
                    if (acOutCh == '#' && abInCh != '#'
                        && !m_bIgnoreErr)
                    {
                        throw ConvertCCCDataException.createErrorXToC("ConvertSb2Uc",
                            Convert.ToString(m_fromCp),
                            Convert.ToString(m_toCp),                     
                            SAPEncoding.RSCP4N_NOCONV, 
                            abIn, acOut, nOut);
                    } // end if
                    acOut[nOutPos] = acOutCh;
                    nOut++;
                    nOutPos++;
                }
                while (nOut < nLen); // end do
            } // end if
            if (nInLen > nOutLen)
            {
                throw ConvertCCCDataException.createErrorXToC("ConvertSb2Uc",
                    Convert.ToString(m_fromCp),
                    Convert.ToString(m_toCp),                                               
                    SAPEncoding.RSCP4N_TOOLONG, abIn, acOut, nOutLen);
            } // end if
            return nLen;
        }

	}
}
