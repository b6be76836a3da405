/*
 * Decodes UTF-8 bytes into UTF-16 chars, and ConvertXToCFactory returns it for the UTF-8 codepage.
 * outLength and ConvertArr walk the input with the same lead-byte rules. Each ASCII byte and each
 * valid two- or three-byte sequence gives one char. A valid four-byte sequence gives one or two
 * chars, and any byte or sequence that cannot be decoded gives one '#'. So outLength gives the
 * size ConvertArr needs, and SAPDecoder calls the two in that order. Input and output ranges are
 * half-open: from the begin index up to, but not including, the end index.
 */
using System;

namespace SAP.I18N.Rscp4n
{
    public class ConvertUtf82Uc : ConvertXToC
    {
        protected override bool isShortcut()
        {
            return true;
        }

        /// <summary>
        /// bIgnoreErr goes to the base; ConvertArr reads m_bIgnoreErr to choose between writing '#'
        /// silently and throwing ConvertCCCDataException for input it cannot decode, while a full
        /// output buffer throws either way.
        /// </summary>
        internal ConvertUtf82Uc(bool bIgnoreErr)
            : base((int) Cps.UTF8, bIgnoreErr)
        {

        }

        /// <summary>
        /// Writes decoded chars to acOut from nOutBeginIndex, never at or past nOutEndIndex, and
        /// returns how many it wrote. Each pass reads one lead byte and picks the sequence length
        /// from its high four bits. It checks that enough input remains and that every following
        /// byte has the 10xxxxxx form, then writes the char and moves past the whole sequence. An
        /// empty range (begin not below end) writes nothing and returns 0.
        /// </summary>
        internal override int ConvertArr(byte[] abIn, int nInBeginIndex, int nInEndIndex, char[] acOut, int nOutBeginIndex, int nOutEndIndex)
        {
            int inIdx = nInBeginIndex;
            int outCount = nOutBeginIndex;

            if (nInBeginIndex < nInEndIndex)
            {
                // output index after one more pair of chars
                int nOutPairEnd = nOutBeginIndex + 2;
                // nOutPairEnd, set just above, rises with every char written, so it always
                // equals outCount + 2; bBufferFull records that output ran out, which ends the
                // loop and, while input remains, raises RSCP4N_TOOLONG.
                bool bBufferFull = false;
                do
                {
                    // The loop test guarantees input remains here, so a full output buffer always
                    // leads to the error after the loop, whatever m_bIgnoreErr says.
                    if (outCount >= nOutEndIndex)
                    {
                        bBufferFull = true;
                        break;
                    }
                    byte c = abIn[inIdx];

                    // is 7bit ASCII
                    if (c < 0x80)
                    {
                        acOut[outCount] = (char)c;
                        outCount++;
                        nOutPairEnd++;
                        inIdx++;
                    }
                    else
                    {
                        bool isUsed = false;

                        // The high four bits pick the length: 0xC_ and 0xD_ start two bytes, 0xE_
                        // three, 0xF_ four; continuation bytes 0x8_ to 0xB_ have no case and end
                        // up as '#'.
                        switch (c & 0xf0)
                        {
                            case 0xc0:
                            case 0xd0:
                                {
                                    // When the sequence would run past nInEndIndex, inIdx jumps to
                                    // the last input byte and isUsed stays false, so the '#' step
                                    // below moves past it and the loop ends; a truncated tail
                                    // becomes one '#', and the three- and four-byte cases do the
                                    // same.
                                    int nInSeqEnd = inIdx + 2;

                                    // is enough input left
                                    if (nInSeqEnd > nInEndIndex)
                                    {
                                        // move to last char
                                        inIdx = nInEndIndex - 1;
                                    }

                                    else
                                    {
                                        // Example for the formula below: C3 A9 gives (0xC3 << 6) &
                                        // 0x07C0 = 0x00C0, or'ed with 0xA9 & 0x3F = 0x29, so
                                        // U+00E9.
                                        byte c1 = abIn[inIdx + 1];

                                        // check utf8 continue mark 10xxxxxx
                                        if ((c1 & 0xc0) == 0x80)
                                        {
                                            // convert to Unicode
                                            acOut[outCount] = (char)(((c << 6) & 0x07c0) | (c1 & 0x3f));
                                            outCount++;
                                            nOutPairEnd++;

                                            inIdx = nInSeqEnd;
                                            isUsed = true;
                                            // This break leaves the switch with isUsed set; a
                                            // follower without the 10xxxxxx form reaches the break
                                            // below with isUsed false instead.
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case 0xe0:
                                {
                                    // Three bytes carry 16 bits: four from the lead and six from
                                    // each follower.
                                    int nInSeqEnd = inIdx + 3;

                                    // is enough input left
                                    if (nInSeqEnd > nInEndIndex)
                                    {
                                        // move to last char
                                        inIdx = nInEndIndex - 1;
                                    }

                                    else
                                    {
                                        // Example: E2 82 AC gives 0x2000 | 0x0080 | 0x002C =
                                        // 0x20AC.
                                        byte c1 = abIn[inIdx + 1];
                                        if ((c1 & 0xc0) == 0x80)
                                        {
                                            byte c2 = abIn[inIdx + 2];
                                            if ((c2 & 0xc0) == 0x80)
                                            {
                                                // convert to Unicode
                                                acOut[outCount] = (char)(((c << 12) & 0xf000) | ((c1 << 6) & 0x0fc0) | (c2 & 0x3f));
                                                outCount++;
                                                nOutPairEnd++;

                                                inIdx = nInSeqEnd;
                                                isUsed = true;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            case 0xf0:
                                // Only leads 0xF0 to 0xF7 start a four-byte sequence; 0xF8 to 0xFF
                                // skip this block and become '#'.
                                if ((c & 0x08) == 0)
                                // convert to UTF-16 surrogate pair
                                {
                                    int nInSeqEnd = inIdx + 4;

                                    // is enough input left
                                    if (nInSeqEnd > nInEndIndex)
                                    {
                                        // move to last char
                                        inIdx = nInEndIndex - 1;
                                    }

                                    else
                                    {
                                        byte c1 = abIn[inIdx + 1];
                                        if ((c1 & 0xc0) == 0x80)
                                        {
                                            byte c2 = abIn[inIdx + 2];
                                            if ((c2 & 0xc0) == 0x80)
                                            {
                                                byte c3 = abIn[inIdx + 3];
                                                if ((c3 & 0xc0) == 0x80)
                                                {
                                                    // Three bits from the lead and six from each of the
                                                    // three followers give up to 21 bits; for example F0
                                                    // 9F 98 80 gives 0x1F600.
                                                    int nCodePoint = ((((c & 0x07) << 6 | (c1 & 0x3f)) << 6 | (c2 & 0x3f)) << 6 | (c3 & 0x3f));
                                                    // inIdx moves past the sequence before the size
                                                    // test, which is why the buffer-full branch below
                                                    // steps it back by four.
                                                    inIdx = nInSeqEnd;

                                                    // only one UTF-16 char needed
                                                    if (nCodePoint < 0x10000)
                                                    {
                                                        // A four-byte value below 0x10000 still yields a
                                                        // single char, as in the three-byte case.
                                                        acOut[outCount] = (char)nCodePoint;
                                                        outCount++;
                                                        nOutPairEnd++;
                                                        isUsed = true;
                                                    }

                                                    // two UTF-16 char needed
                                                    else if (nCodePoint < 0x110000)
                                                    {
                                                        // is buffer too small 
                                                        if (nOutPairEnd > nOutEndIndex)
                                                        {
                                                            // retry with larger buffer
                                                            inIdx -= 4;
                                                            // Reached when outCount + 2 exceeds nOutEndIndex,
                                                            // i.e. fewer than two slots remain; with inIdx back
                                                            // at the lead byte, the error after the loop gets
                                                            // the start of the pair that did not fit, and no
                                                            // half pair is written.
                                                            bBufferFull = true;
                                                        }
                                                        else
                                                        {
                                                            // Example: 0x1F600 - 0x10000 = 0xF600; its top ten
                                                            // bits 0x3D give high surrogate 0xD83D and its low
                                                            // ten bits 0x200 give low surrogate 0xDE00.
                                                            nCodePoint -= 0x10000;

                                                            // make high surrogate
                                                            acOut[outCount] = (char)(((nCodePoint >> 10) & 0x3ff) | 0xd800);
                                                            outCount++;
                                                            nOutPairEnd++;

                                                            // make low surrogate
                                                            acOut[outCount] = (char)((nCodePoint & 0x3ff) | 0xdc00);
                                                            outCount++;
                                                            nOutPairEnd++;
                                                            isUsed = true;
                                                        }
                                                    }

                                                    // not a Unicode char, write substitution char
                                                    else
                                                    {
                                                        // Values from 0x110000 up, such as 0x1FFFFF from F7
                                                        // BF BF BF, are not Unicode code points; inIdx
                                                        // already points past the four bytes when '#' is
                                                        // written and the error is built.
                                                        acOut[outCount] = '#';
                                                        outCount++;
                                                        nOutPairEnd++;

                                                        if (!m_bIgnoreErr)
                                                        {
                                                            throw ConvertCCCDataException.createErrorXToC("ConvertUtf82Uc",
                                                                Convert.ToString(m_fromCp),
                                                                Convert.ToString(m_toCp),
                                                                SAPEncoding.RSCP4N_NOCONV, abIn, acOut, inIdx);
                                                        }
                                                        // With m_bIgnoreErr set, the '#' stands in and
                                                        // decoding continues after the four bytes.
                                                        isUsed = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                        // Leaves the loop with inIdx still below nInEndIndex, so the error below
                        // is raised.
                        if (bBufferFull)
                            break;
                        // Every path that wrote nothing ends here, for example a stray
                        // continuation byte, a lead 0xF8 to 0xFF, a bad follower or a truncated
                        // tail. One '#' replaces only the lead byte, and decoding resumes at the
                        // next byte; for example C3 41 gives '#' then 'A'.
                        if (!isUsed)
                        {
                            acOut[outCount] = '#';
                            outCount++;
                            nOutPairEnd++;
                            inIdx++;
                            // inIdx has already moved past the bad byte when the exception is
                            // built.
                            if (!m_bIgnoreErr)
                            {
                                throw ConvertCCCDataException.createErrorXToC("ConvertUtf82Uc",
                                    Convert.ToString(m_fromCp),
                                    Convert.ToString(m_toCp),
                                    SAPEncoding.RSCP4N_NOCONV, abIn, acOut, inIdx);
                            }
                        }
                    }
                } while (inIdx < nInEndIndex);

                // The caller gets no count, although the chars already written stay in acOut.
                if (bBufferFull && inIdx < nInEndIndex)
                {
                    throw ConvertCCCDataException.createErrorXToC("ConvertUtf82Uc",
                        Convert.ToString(m_fromCp),
                        Convert.ToString(m_toCp),
                        SAPEncoding.RSCP4N_TOOLONG, abIn, acOut, inIdx);
                }
            } // if
            // Counts only the chars written in this call, excluding the offset nOutBeginIndex.
            return (outCount - nOutBeginIndex);
        }
        /// <summary>
        /// Returns how many chars ConvertArr would write for the same input, ignoring output space
        /// and writing nothing. It uses the same lead-byte switch; continue goes straight to the
        /// loop test after a sequence decodes, while every other path counts one '#' and steps one
        /// byte. Example: 41 C3 A9 F0 9F 98 80 counts 1 + 1 + 2 = 4; an empty range counts 0.
        /// </summary>
        internal override int outLength(byte[] abIn, int nInBeginIndex, int nInEndIndex)
        {
            int inIdx = nInBeginIndex;
            int outCount = 0;

            if (nInBeginIndex < nInEndIndex)
            {
                do
                {
                    byte c = abIn[inIdx];

                    // is 7bit ASCII
                    if (c < 0x80)
                    {
                        inIdx++;    // skip to next char
                        outCount++;
                    }
                    else
                    {

                        switch (c & 0xf0)
                        {
                            case 0xc0:
                            case 0xd0:
                                {
                                    // As in ConvertArr, a truncated tail lands on its last byte
                                    // and the step after the switch counts it as one '#'.
                                    int nInSeqEnd = inIdx + 2;

                                    // is enough input left
                                    if (nInSeqEnd > nInEndIndex)
                                    {
                                        // move to last char 
                                        inIdx = nInEndIndex - 1;
                                    }

                                    else
                                    {

                                        // check utf8 continue mark 10xxxxxx
                                        if ((abIn[inIdx + 1] & 0xc0) == 0x80)
                                        {
                                            // convert to Unicode
                                            inIdx = nInSeqEnd;
                                            outCount++;
                                            // In a do-while, continue jumps to the loop test, so
                                            // the one-'#' count after the switch is skipped.
                                            continue;
                                        }
                                    }
                                    break;
                                }
                            case 0xe0:
                                {
                                    int nInSeqEnd = inIdx + 3;


                                    // is enough input left
                                    if (nInSeqEnd > nInEndIndex)
                                    {
                                        // move to last char 
                                        inIdx = nInEndIndex - 1;
                                    }

                                    else
                                    {

                                        if ((abIn[inIdx + 1] & 0xc0) == 0x80 && (abIn[inIdx + 2] & 0xc0) == 0x80)
                                        {
                                            // convert to Unicode
                                            inIdx = nInSeqEnd;
                                            outCount++;
                                            continue;
                                        }
                                    }
                                    break;
                                }
                            case 0xf0:
                                if ((c & 0x08) == 0)
                                    // convert to UTF-16 surrogate pair
                                    {
                                        int nInSeqEnd = inIdx + 4;

                                        // is enough input left
                                        if (nInSeqEnd > nInEndIndex)
                                        {
                                            // move to last char 
                                            inIdx = nInEndIndex - 1;
                                        }

                                        else
                                        {
                                            byte c1 = abIn[inIdx + 1];

                                            if ((c1 & 0xc0) == 0x80)
                                            {
                                                byte c2 = abIn[inIdx + 2];
                                                if ((c2 & 0xc0) == 0x80)
                                                {
                                                    byte c3 = abIn[inIdx + 3];
                                                    if ((c3 & 0xc0) == 0x80)
                                                    {
                                                        int nCodePoint = ((((c & 0x07) << 6 | (c1 & 0x3f)) << 6 | (c2 & 0x3f)) << 6 | (c3 & 0x3f));
                                                        inIdx = nInSeqEnd;

                                                        // one UTF-16 char 
                                                        if (nCodePoint < 0x10000)
                                                        {
                                                            outCount++;
                                                            continue;
                                                        }
                                                        // two UTF-16 chars 
                                                        else if (nCodePoint < 0x110000)
                                                        {
                                                            // A value from 0x10000 up to 0x10FFFF becomes a
                                                            // surrogate pair, two chars.
                                                            outCount += 2;
                                                            continue;
                                                        }
                                                        // not a Unicode char: one '#' for the four bytes, as in ConvertArr
                                                        outCount++;
                                                        continue;
                                                    }
                                                }
                                            }
                                        }// END inner else clause
                                    }
                                break;
                        }// END surrounding switch
                        // Counts the '#' that ConvertArr writes for a lead byte it cannot decode,
                        // and steps one byte as ConvertArr does.
                        inIdx++;
                        outCount++;
                    }
                } while (inIdx < nInEndIndex);
            }
            return outCount;
        }
    }
}
