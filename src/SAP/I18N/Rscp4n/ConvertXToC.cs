/*
 * Converts bytes of a source code page into UTF-16 chars through a conversion object whose target
 * is m_acUcCp. The virtual outLength and ConvertArr pass the range to the native library and turn
 * its byte counts into char counts. ConvertSb2Uc and ConvertDb2Uc override both methods with table
 * lookups, and GetSb2UcTab and GetDb2UcTab fill those tables from this object.
 */
using System;
using SAP.I18N.Rscp4n;

namespace SAP.I18N.Rscp4n
{
    public class ConvertXToC : ConvertSimpleBase, IDisposable
	{
        // Shortcut types to Unicode, numbered as ConvertSimpleBase.RSCP_SB2UC and RSCP_DB2UC
        internal enum eShortCutType
        {
            SINGLE_BYTE_2_TO_2 = 1,
            DOUBLE_BYTE_2_TO_2 = 2
        }

        internal ConvertXToC(int fromCp, bool bIgnoreErr, bool bFailOnErr)
            : base(fromCp, ConvertSimpleBase.m_acUcCp, bIgnoreErr, bFailOnErr)
        {
        }
        internal ConvertXToC(int fromCp, bool bIgnoreErr)
            : base(fromCp, ConvertSimpleBase.m_acUcCp, bIgnoreErr, false)
        {
        }
        /// <summary>
        /// Fills the caller's buffer. checkShortcutLoaded throws on any nonzero result, so a return
        /// always means 0.
        /// </summary>
        unsafe internal int GetSb2UcTab(char* acTab)
        {
            int ret = (int) Module1.rscpCGetSingleByte2UnicodeTab(m_pConvObj, acTab);
            checkShortcutLoaded(ret);
            return ret;
        }
        unsafe internal int GetDb2UcTab(byte* pbLeadByte2LengthTab, char* pcLeadByte2ValueTab, int* pnDb2UcTab, char* pcBrokenDb2UcTab)
        {
            int nRet = Module1.rscpCGetDoubleByte2UnicodeTab(m_pConvObj, pbLeadByte2LengthTab, pcLeadByte2ValueTab, pnDb2UcTab, pcBrokenDb2UcTab);
            checkShortcutLoaded(nRet);
            return nRet;
        }

        // General conversion through the codepage library; the shortcut converters override both
        unsafe internal virtual int outLength(byte[] abIn, int nInBeginIndex, int nInEndIndex)
        {
            checkCnvObjInit();
            fixed (byte* pbIn = abIn)
            {
                // The library counts output bytes; halving gives chars, so 12 bytes mean 6 chars.
                return Module1.rscpCGetOutLength(m_pConvObj, pbIn + nInBeginIndex, nInEndIndex - nInBeginIndex) / 2;
            }
        }
        unsafe internal virtual int ConvertArr(byte[] abIn, int nInBeginIndex, int nInEndIndex, char[] acOut, int nOutBeginIndex, int nOutEndIndex)
        {
            int nRet, nInDone, nOutDone;
            checkCnvObjInit();
            fixed (byte* pbIn = abIn)
            fixed (char* pcOut = acOut)
            {
                // Output room is given in bytes, two per char.
                nRet = Module1.rscpCConvert(m_pConvObj, pbIn + nInBeginIndex, nInEndIndex - nInBeginIndex,
                    (byte*)(pcOut + nOutBeginIndex), (nOutEndIndex - nOutBeginIndex) * 2, &nInDone, &nOutDone, m_bIgnoreErr);
            }
            if (nRet != 0)
            {
                // nInDone is already in input bytes, so it is added to the start index directly.
                throw ConvertCCCDataException.createErrorXToC("ConvertXToC",
                    Convert.ToString(m_fromCp),
                    Convert.ToString(m_toCp),
                    nRet, abIn, acOut, nInBeginIndex + nInDone);
            }
            // Output bytes turned into the number of chars written.
            return nOutDone / 2;
        }
        protected virtual void Dispose(bool disposing) {
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
	}
}
