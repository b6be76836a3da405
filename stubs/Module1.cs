/*
 * Stand-in for the native SAP codepage library (the rscpC... calls) and the C++ runtime calls
 * that the library reaches through Module1; neither can be had. It keeps only the calls that the
 * library makes and hands the conversions on to .NET's code-page encodings, through a table from
 * SAP codepage numbers to .NET code pages. Codepage 0 is Unicode, as UTF-16 chars; a converter
 * object converts between it and one codepage of the table. Lengths of Unicode data are in bytes.
 */
global using rscpShortCutType_t = SAP.I18N.Rscp4n.ConvertXToC.eShortCutType;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using SAP.I18N.Rscp4n;

public struct rscpCObj_t
{
    internal int m_fromCp;
    internal int m_toCp;
    internal int m_nNetCp;      // .NET code page of the side that isn't Unicode
}

internal static unsafe class Module1
{
    private static readonly Dictionary<int, int> ms_aNetCps = new Dictionary<int, int>
    {
        { 1100, 28591 },        // ISO-8859-1
        { 1101, 20127 },        // US-ASCII
        { 1401, 28592 },        // ISO-8859-2
        { 1500, 28595 },        // ISO-8859-5
        { 1610, 28599 },        // ISO-8859-9
        { 1700, 28597 },        // ISO-8859-7
        { 1800, 28598 },        // ISO-8859-8
        { 1900, 28594 },        // ISO-8859-4
        { 8000, 932 },          // Shift-JIS
        { 8100, 51932 },        // Japanese EUC
        { 8300, 950 },          // Big5
        { 8400, 936 },          // GB2312
        { 8500, 949 },          // Korean
        { 8600, 874 },          // Thai
        { 8700, 28596 }         // ISO-8859-6
    };
    // lead-byte/trail-byte code pages
    private static readonly int[] ms_anDbcsNetCps = { 932, 936, 949, 950 };
    // one converter object per pair of codepages, kept while the process runs
    private static readonly Dictionary<(int, int), IntPtr> ms_aObjs = new Dictionary<(int, int), IntPtr>();

    static Module1()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    // Null, with *pnRet RSCP4N_NOOBJ, where neither or both sides are Unicode or the other side is
    // not in the table
    internal static rscpCObj_t* rscpCNew(int fromCp, int toCp, int* pnRet)
    {
        int nNetCp;
        if ((fromCp == 0) == (toCp == 0) || !ms_aNetCps.TryGetValue(fromCp + toCp, out nNetCp))
        {
            *pnRet = SAPEncoding.RSCP4N_NOOBJ;
            return null;
        }
        lock (ms_aObjs)
        {
            IntPtr pObj;
            if (!ms_aObjs.TryGetValue((fromCp, toCp), out pObj))
            {
                pObj = Marshal.AllocHGlobal(sizeof(rscpCObj_t));
                rscpCObj_t* pNew = (rscpCObj_t*)pObj;
                pNew->m_fromCp = fromCp;
                pNew->m_toCp = toCp;
                pNew->m_nNetCp = nNetCp;
                ms_aObjs[(fromCp, toCp)] = pObj;
            }
            *pnRet = 0;
            return (rscpCObj_t*)pObj;
        }
    }

    internal static rscpShortCutType_t rscpCGetShortCutType(rscpCObj_t* pObj)
    {
        int nType = ConvertSimpleBase.RSCP_NO_SHORT_CNV;
        if (pObj != null)
        {
            bool bToUc = (pObj->m_toCp == 0);
            if (Array.IndexOf(ms_anDbcsNetCps, pObj->m_nNetCp) >= 0)
            {
                nType = bToUc ? ConvertSimpleBase.RSCP_DB2UC : ConvertSimpleBase.RSCP_UC2DB;
            }
            else if (Encoding.GetEncoding(pObj->m_nNetCp).IsSingleByte)
            {
                nType = bToUc ? ConvertSimpleBase.RSCP_SB2UC : ConvertSimpleBase.RSCP_UC2SB;
            }
        }
        return (rscpShortCutType_t)nType;
    }

    // What the encoding can't convert becomes sRepl; with sRepl null it throws
    private static Encoding getEncoding(rscpCObj_t* pObj, String sRepl)
    {
        if (sRepl == null)
        {
            return Encoding.GetEncoding(pObj->m_nNetCp, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
        }
        return Encoding.GetEncoding(pObj->m_nNetCp, new EncoderReplacementFallback(sRepl), new DecoderReplacementFallback(sRepl));
    }

    // 256 chars, '#' where a byte has none
    internal static int rscpCGetSingleByte2UnicodeTab(rscpCObj_t* pObj, char* acTab)
    {
        Encoding oEnc = getEncoding(pObj, "#");
        for (int n = 0; n < 256; n++)
        {
            byte b = (byte)n;
            oEnc.GetChars(&b, 1, acTab + n, 1);
        }
        return 0;
    }

    // For each byte its length (1, or 2 for a lead byte), and its char or, for a lead byte, the
    // offset of its row of 256 in pnDb2UcTab; there the char, two chars as high and low 16 bits,
    // or 65535 for a trail byte that doesn't pair. A broken pair gives '#'.
    internal static int rscpCGetDoubleByte2UnicodeTab(rscpCObj_t* pObj, byte* pbLeadByte2LengthTab,
        char* pcLeadByte2ValueTab, int* pnDb2UcTab, char* pcBrokenDb2UcTab)
    {
        const char cBad = '\uFFFF';
        Encoding oEnc = getEncoding(pObj, cBad.ToString());
        Decoder oDec = oEnc.GetDecoder();
        byte* abIn = stackalloc byte[2];
        char* acOut = stackalloc char[4];
        for (int n = 0; n < 65536; n++)
        {
            pnDb2UcTab[n] = 65535;
        }
        for (int nLead = 0; nLead < 256; nLead++)
        {
            abIn[0] = (byte)nLead;
            pcBrokenDb2UcTab[nLead] = '#';
            oDec.Reset();
            // a lead byte waits in the decoder for its trail byte
            if (oDec.GetChars(abIn, 1, acOut, 4, false) > 0)
            {
                pbLeadByte2LengthTab[nLead] = 1;
                pcLeadByte2ValueTab[nLead] = (acOut[0] == cBad) ? '#' : acOut[0];
                continue;
            }
            pbLeadByte2LengthTab[nLead] = 2;
            pcLeadByte2ValueTab[nLead] = (char)(nLead * 256);
            for (int nTrail = 0; nTrail < 256; nTrail++)
            {
                abIn[1] = (byte)nTrail;
                int nLen = oEnc.GetChars(abIn, 2, acOut, 4);
                if (nLen == 1 && acOut[0] != cBad)
                {
                    pnDb2UcTab[nLead * 256 + nTrail] = acOut[0];
                }
                else if (nLen == 2 && acOut[0] != cBad && acOut[1] != cBad)
                {
                    pnDb2UcTab[nLead * 256 + nTrail] = acOut[0] << 16 | acOut[1];
                }
            }
        }
        return 0;
    }

    // The bytes that nCount chars encode to as one value, high byte first; '#' where none
    private static int getValue(Encoding oEnc, char* acIn, int nCount, byte* abOut)
    {
        int nLen = oEnc.GetBytes(acIn, nCount, abOut, 4);
        if (nLen == 1)
        {
            return abOut[0];
        }
        return (nLen == 2) ? (abOut[0] << 8 | abOut[1]) : '#';
    }

    // A byte for each char, '#' where none; *pnTabUsed ends after the last char that has one
    internal static int rscpCGetUnicode2SingleByteTab(rscpCObj_t* pObj, byte* pnUc2SbTabBuf, int* pUc2SbTabUsed)
    {
        Encoding oEnc = getEncoding(pObj, "");
        byte* abOut = stackalloc byte[4];
        *pUc2SbTabUsed = 0;
        for (int n = 0; n < 65536; n++)
        {
            char c = (char)n;
            pnUc2SbTabBuf[n] = (byte)getValue(oEnc, &c, 1, abOut);
            if (pnUc2SbTabBuf[n] != '#')
            {
                *pUc2SbTabUsed = n + 1;
            }
        }
        return 0;
    }

    // A value for each char, '#' where none; for a high surrogate the number of its block of 1024
    // in pUc2DbTabBuf, indexed by the low surrogate's low ten bits. Block 0 is all '#'.
    internal static int rscpCGetUnicode2DoubleByteTab(rscpCObj_t* pObj, ushort* pnUc2ValueTab, ushort* pUc2DbTabBuf, int* pnUc2DbTabUsed)
    {
        Encoding oEnc = getEncoding(pObj, "");
        byte* abOut = stackalloc byte[4];
        char* acIn = stackalloc char[2];
        int nBlocks = 1;
        for (int n = 0; n < 1024; n++)
        {
            pUc2DbTabBuf[n] = '#';
        }
        for (int nCh = 0; nCh < 65536; nCh++)
        {
            acIn[0] = (char)nCh;
            if (nCh < 0xD800 || nCh > 0xDBFF)
            {
                pnUc2ValueTab[nCh] = (ushort)getValue(oEnc, acIn, 1, abOut);
                continue;
            }
            bool bUsed = false;
            ushort* pnBlock = pUc2DbTabBuf + nBlocks * 1024;
            for (int nLow = 0; nLow < 1024; nLow++)
            {
                acIn[1] = (char)(0xDC00 + nLow);
                pnBlock[nLow] = (ushort)getValue(oEnc, acIn, 2, abOut);
                bUsed |= (pnBlock[nLow] != '#');
            }
            pnUc2ValueTab[nCh] = (ushort)(bUsed ? nBlocks++ : 0);
        }
        *pnUc2DbTabUsed = nBlocks * 1024;
        return 0;
    }

    // Bytes that nInLen bytes at pbIn give, with '#' for what can't be converted
    internal static int rscpCGetOutLength(rscpCObj_t* pObj, byte* pbIn, int nInLen)
    {
        if (nInLen == 0)
        {
            return 0;
        }
        Encoding oEnc = getEncoding(pObj, "#");
        if (pObj->m_toCp == 0)
        {
            return oEnc.GetCharCount(pbIn, nInLen) * 2;
        }
        return oEnc.GetByteCount((char*)pbIn, nInLen / 2);
    }

    // Converts nInLen bytes at pbIn into at most nOutLen bytes at pbOut; *pnInDone and *pnOutDone
    // tell how many it took and gave. With bReplace what can't be converted becomes '#', else the
    // conversion stops before it with RSCP4N_NOCONV; where the output is full it stops with
    // RSCP4N_TOOLONG.
    internal static int rscpCConvert(rscpCObj_t* pObj, byte* pbIn, int nInLen, byte* pbOut, int nOutLen,
        int* pnInDone, int* pnOutDone, bool bReplace)
    {
        Encoding oEnc = getEncoding(pObj, bReplace ? "#" : null);
        bool bToUc = (pObj->m_toCp == 0);
        int nRet = 0, nInUsed = 0, nOutUsed = 0;
        bool bCompleted;
        *pnInDone = *pnOutDone = 0;
        if (nInLen == 0)
        {
            return 0;
        }
        // without replacement, a first pass finds where the input stops converting
        if (!bReplace)
        {
            try
            {
                if (bToUc)
                {
                    oEnc.GetCharCount(pbIn, nInLen);
                }
                else
                {
                    oEnc.GetByteCount((char*)pbIn, nInLen / 2);
                }
            }
            catch (DecoderFallbackException e)
            {
                nInLen = e.Index;
                nRet = SAPEncoding.RSCP4N_NOCONV;
            }
            catch (EncoderFallbackException e)
            {
                nInLen = e.Index * 2;
                nRet = SAPEncoding.RSCP4N_NOCONV;
            }
        }
        if (nInLen > 0 && nOutLen > 0)
        {
            try
            {
                if (bToUc)
                {
                    oEnc.GetDecoder().Convert(pbIn, nInLen, (char*)pbOut, nOutLen / 2, true,
                        out nInUsed, out nOutUsed, out bCompleted);
                    nOutUsed *= 2;
                }
                else
                {
                    oEnc.GetEncoder().Convert((char*)pbIn, nInLen / 2, pbOut, nOutLen, true,
                        out nInUsed, out nOutUsed, out bCompleted);
                    nInUsed *= 2;
                }
            }
            catch (ArgumentException)
            {
                // the output has no room for the first char
                nInUsed = nOutUsed = 0;
            }
        }
        *pnInDone = nInUsed;
        *pnOutDone = nOutUsed;
        return (nInUsed < nInLen) ? SAPEncoding.RSCP4N_TOOLONG : nRet;
    }

    // The C++ runtime's string assign: s gets nCount chars of t from nPos. A WString holds up to 7
    // chars inline, its size at byte 16 and its capacity at byte 20; a longer one keeps a 4-byte
    // pointer, which can't hold this process's addresses.
    internal static void xs(std.WString* s, std.WString* t, uint nPos, uint nCount)
    {
        uint nSize = *(uint*)((byte*)t + 16);
        if (*(uint*)((byte*)t + 20) >= 8)
        {
            throw new NotSupportedException("strings longer than 7 chars");
        }
        if (nPos > nSize)
        {
            throw new ArgumentOutOfRangeException("nPos");
        }
        uint nLen = Math.Min(nCount, nSize - nPos);
        for (uint n = 0; n < nLen; n++)
        {
            ((char*)s)[n] = ((char*)t)[nPos + n];
        }
        ((char*)s)[nLen] = '\0';
        *(uint*)((byte*)s + 16) = nLen;
    }

    // The C++ runtime's delete, of a 4-byte pointer that xs never hands out
    internal static void delete(int p)
    {
        if (p != 0)
        {
            throw new NotSupportedException("strings longer than 7 chars");
        }
    }
}
