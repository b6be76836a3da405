/*
 * Converts double-byte code page bytes to UTF-16 chars with tables handed in by the caller,
 * without using the native conversion object. Each byte is first looked up in
 * m_abLeadByte2LengthTab. A single-byte char maps directly through m_acLeadByte2ValueTab. For a
 * lead byte, its entry there serves as a base offset into m_anDb2UcTab, and the following byte is
 * added to that offset. ConvertArr writes the result and outLength counts it with the same
 * branches, so the two agree on any range; both keep a current byte and a look-ahead byte that
 * reads as 0 past the end.
 */
using System;
using SAP.I18N.Rscp4n;

namespace SAP.I18N.Rscp4n
{

	public class ConvertDb2Uc : ConvertXToC
	{

        /// <summary>
        /// Indexed by byte value; an entry of 1 marks a single-byte char, and any other entry a
        /// lead byte.
        /// </summary>
        private byte[] m_abLeadByte2LengthTab;
        /// <summary>
        /// For a single-byte char this holds the Unicode char itself; for a lead byte it holds the
        /// start of that lead byte's row in m_anDb2UcTab.
        /// </summary>
        private char[] m_acLeadByte2ValueTab;
        /// <summary>
        /// Entries for lead and trail byte pairs. 65535 sends the lead byte to m_acBrokenDb2UcTab,
        /// a value below 0x10000 gives one char, and a larger value gives two chars with the first
        /// in the high 16 bits.
        /// </summary>
        private unsafe int* m_anDb2UcTab;
        /// <summary>
        /// Char written for a lead byte whose pair looks up 65535, indexed by the lead byte.
        /// </summary>
        private char[] m_acBrokenDb2UcTab;


        protected override bool isShortcut() {
            return true;
        }
        /// <summary>
        /// The base is called with bFailOnErr false, so the converter is built even if the
        /// conversion object could not be created; the table conversion here never uses that
        /// object.
        /// </summary>
        unsafe internal ConvertDb2Uc(int sInCp, bool bIgnoreErr, byte[] abLeadByte2LengthTab, char[] acLeadByte2ValueTab, int* anDb2UcTab, 
            char[] acBrokenDb2UcTab) :
            base(sInCp, bIgnoreErr)
        {
            bool bOk = false;
            // If an assignment throws, the partly built converter is disposed in the finally block
            // before the exception leaves.
            try {
            m_abLeadByte2LengthTab = abLeadByte2LengthTab;
            m_acLeadByte2ValueTab  = acLeadByte2ValueTab;
            m_anDb2UcTab           = anDb2UcTab;
            m_acBrokenDb2UcTab     = acBrokenDb2UcTab;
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
        /// Returns the number of chars written from nOutBeginIndex. Its only error is
        /// RSCP4N_TOOLONG when the output range fills while input remains; pairs that look up 65535
        /// take the fallback char instead of failing.
        /// </summary>
        unsafe internal override int ConvertArr(byte[] abIn, int nInBeginIndex, int nInEndIndex, char[] acOut, int nOutBeginIndex, int nOutEndIndex)
        {
            int anIn = nInBeginIndex;
            int nOutPos = nOutBeginIndex;
            int anNextCh;
            int anCurrCh;
            // Loads the first byte and its look-ahead. A one-byte range uses 0 as the look-ahead,
            // and an empty range returns 0.
            if (nInBeginIndex + 1 < nInEndIndex)
            {
                anCurrCh = abIn[nInBeginIndex];
                anNextCh = abIn[nInBeginIndex + 1];
            } // end if
            else
            {
                if (nInBeginIndex >= nInEndIndex)
                {
                    return (0);
                } // end if
                anCurrCh = abIn[nInBeginIndex];
                anNextCh = 0;
            } // end if
            // nInPos stays one past anIn and nOut one past nOutPos, giving the look-ahead index
            // and the second output slot for two-char results.
            int nInPos = (1 + (nInBeginIndex));
            int nOut = (1 + (nOutBeginIndex));
            bool bOverflow = false;
            do
            {
                char acOutCh;
                char acOutCh2;
                // Single-byte char: one char goes out, one byte is consumed, and the look-ahead
                // becomes the current byte.
                if (m_abLeadByte2LengthTab[anCurrCh] == 1)
                {
                    acOutCh = m_acLeadByte2ValueTab[anCurrCh];
                    if (nOutPos >= nOutEndIndex)
                    {
                        nOutPos = nOutEndIndex;
                        bOverflow = true;
                        break;
                    } // end if
                    acOut[nOutPos] = acOutCh;
                    nOutPos++;
                    nOut++;
                    anIn++;
                    nInPos++;
                    anCurrCh = anNextCh;
                    anNextCh = (nInPos < nInEndIndex) ? abIn[nInPos] : 0;
                } // end if
                else
                {
                    // Example: a lead byte whose row starts at 0x300, followed by 0x41, reads
                    // m_anDb2UcTab[0x341]. A lead byte at the end of the range is paired with 0.
                    int anTabVal = m_anDb2UcTab[m_acLeadByte2ValueTab[anCurrCh] + anNextCh];
                    // Only the lead byte is consumed here, so the trail byte is read again as the
                    // next current byte.
                    if (anTabVal == 65535)
                    {
                        acOutCh = m_acBrokenDb2UcTab[anCurrCh];
                        if (nOutPos >= nOutEndIndex)
                        {
                            bOverflow = true;
                            break;
                        } // end if
                        acOut[nOutPos] = acOutCh;
                        nOutPos++;
                        nOut++;
                        anIn++;
                        nInPos++;
                        anCurrCh = anNextCh;
                        anNextCh = (nInPos < nInEndIndex) ? abIn[nInPos] : 0;
                    }
                    else if ((anTabVal & ~0xFFFF) == 0)
                    {
                        acOutCh = (char) anTabVal;
                        if (nOutPos >= nOutEndIndex)
                        {
                            bOverflow = true;
                            break;
                        } // end if
                        acOut[nOutPos] = acOutCh;
                        nOutPos++;
                        nOut++;
                        anIn += 2;
                        nInPos += 2;
                        if (nInPos < nInEndIndex)
                        {
                            anCurrCh = abIn[anIn];
                            anNextCh = abIn[nInPos];
                        } // end if
                        else
                        {
                            // When the pair ended the range, the loop stops here; a single byte
                            // left over gets 0 as its look-ahead.
                            if (anIn >= nInEndIndex)
                            {
                                break;
                            } // end if
                            anCurrCh = abIn[anIn];
                            anNextCh = 0;
                        } // end if
                    }
                    else
                    {
                        // Two chars: a value of 0x00410042 yields 'A' then 'B'. Room is checked at
                        // nOut, the second slot, so a pair is never half written.
                        acOutCh = (char) (anTabVal >> 16);
                        acOutCh2 = (char) anTabVal;
                        if (nOut >= nOutEndIndex)
                        {
                            bOverflow = true;
                            break;
                        } // end if
                        acOut[nOutPos] = acOutCh;
                        acOut[nOut] = acOutCh2;
                        nOutPos += 2;
                        nOut += 2;
                        anIn += 2;
                        nInPos += 2;
                        if (nInPos < nInEndIndex)
                        {
                            anCurrCh = abIn[anIn];
                            anNextCh = abIn[nInPos];
                        } // end if
                        else
                        {
                            if (anIn >= nInEndIndex)
                            {
                                break;
                            } // end if
                            anCurrCh = abIn[anIn];
                            anNextCh = 0;
                        } // end if
                    }
                } // end if
            }
            while (anIn < nInEndIndex); // end do
            // bOverflow is set only inside the loop, where input remains, so this reports an
            // output range that is too short; anIn is the first byte not converted.
            if (bOverflow && anIn < nInEndIndex)
            {
                throw ConvertCCCDataException.createErrorXToC("ConvertDb2Uc",
                    Convert.ToString(m_fromCp),
                    Convert.ToString(m_toCp),                                               
                    SAPEncoding.RSCP4N_TOOLONG, abIn, acOut, anIn);
            } // end if
            return (nOutPos - nOutBeginIndex);
        }
        /// <summary>
        /// Counts the chars ConvertArr would write for the same range, using the same lookups and
        /// byte advances but writing nothing; n plays the part of nInPos.
        /// </summary>
        unsafe internal override int outLength(byte[] abIn, int nInBeginIndex, int nInEndIndex)
        {
            int nOut = 0;
            int anNextCh;
            int anCurrCh;
            int anIn = nInBeginIndex;
            if (nInBeginIndex + 1 < nInEndIndex)
            {
                anCurrCh = abIn[nInBeginIndex];
                anNextCh = abIn[nInBeginIndex + 1];
            } // end if
            else
            {
                if (nInBeginIndex >= nInEndIndex)
                {
                    return (0);
                } // end if
                anCurrCh = abIn[nInBeginIndex];
                anNextCh = 0;
            } // end if
            int n = 1 + (nInBeginIndex);
            do
            {
                if (m_abLeadByte2LengthTab[anCurrCh] == 1)
                {
                    nOut++;
                    anIn++;
                    n++;
                    anCurrCh = anNextCh;
                    anNextCh = (n < nInEndIndex) ? abIn[n] : 0;
                } // end if
                else
                {
                    int nLeadByteSecondPosTabVal = m_anDb2UcTab[m_acLeadByte2ValueTab[anCurrCh] + anNextCh];
                    if (nLeadByteSecondPosTabVal == 65535)
                    {
                        nOut++;
                        anIn++;
                        n++;
                        anCurrCh = anNextCh;
                        anNextCh = (n < nInEndIndex) ? abIn[n] : 0;
                    } // end if
                    else
                    {
                        // A pair counts as one char when its value fits in 16 bits and as two
                        // otherwise, which matches the split in ConvertArr.
                        if ((nLeadByteSecondPosTabVal & ~0xFFFF) == 0)
                        {
                            nOut++;
                        } // end if
                        else
                        {
                            nOut += 2;
                        } // end if
                        anIn += 2;
                        n += 2;
                        if (n < nInEndIndex)
                        {
                            anCurrCh = abIn[anIn];
                            anNextCh = abIn[n];
                        } // end if
                        else
                        {
                            if (anIn >= nInEndIndex)
                            {
                                break;
                            } // end if
                            anCurrCh = abIn[anIn];
                            anNextCh = 0;
                        } // end if
                    } // end if
                } // end if
            }
            while (anIn < nInEndIndex); // end do
            return (nOut);
        }

	}

}
