/*
 * Converts UTF-16 char arrays into bytes of a target code page through a conversion object that
 * ConvertSimpleBase creates with m_acUcCp as the source. The virtual outLength and ConvertArr hand
 * the range to the native library as bytes, two per char. The shortcut subclasses override both
 * methods to use tables instead, and GetUc2SbTab and GetUc2DbTab fill those tables from the same
 * object. Dispose(bool) is empty here, so Dispose only calls it and suppresses finalization.
 */
using System;
using SAP.I18N.Rscp4n;

namespace SAP.I18N.Rscp4n
{
    public class ConvertCToX : ConvertSimpleBase, IDisposable
	{
        /// <summary>
        /// bFailOnErr decides whether a failed object creation throws; the two-argument form passes
        /// false.
        /// </summary>
        internal ConvertCToX(int toCp, bool bIgnoreErr, bool bFailOnErr)
            : base(ConvertSimpleBase.m_acUcCp, toCp, bIgnoreErr, bFailOnErr)
        {
        }
        internal ConvertCToX(int toCp, bool bIgnoreErr)
            : base(ConvertSimpleBase.m_acUcCp, toCp, bIgnoreErr, false)
        {
        }

        protected ConvertCToX()
        {

        }
        /// <summary>
        /// Has the library fill the caller's buffer with the single-byte table. checkShortcutLoaded
        /// throws on any nonzero result, so this method returns only when the result was 0.
        /// </summary>
        unsafe internal int GetUc2SbTab(byte* pnUc2SbTabBuf, int* pUc2SbTabUsed)
        {
            int ret = (int)Module1.rscpCGetUnicode2SingleByteTab(m_pConvObj, pnUc2SbTabBuf, pUc2SbTabUsed);
            checkShortcutLoaded(ret);
            return ret;
        }
        unsafe internal int GetUc2DbTab(ushort* pnUc2ValueTab, ushort* pUc2DbTabBuf, int* pnUc2DbTabUsed)
        {
            int nRet = (int)Module1.rscpCGetUnicode2DoubleByteTab(m_pConvObj, pnUc2ValueTab, pUc2DbTabBuf,pnUc2DbTabUsed);
            checkShortcutLoaded(nRet);
            return nRet;
        }

        // General conversion through the codepage library; the shortcut converters override both
        unsafe internal virtual int outLength(char[] acIn, int nInBeginIndex, int nInEndIndex)
        {
            checkCnvObjInit();
            fixed (char* pcIn = acIn)
            {
                // The length goes to the library in bytes: 10 chars starting at index 3 pass 20
                // bytes starting at char 3. The result is returned as the library gives it,
                // counted in output bytes.
                return Module1.rscpCGetOutLength(m_pConvObj, (byte*)(pcIn + nInBeginIndex), (nInEndIndex - nInBeginIndex) * 2);
            }
        }
        unsafe internal virtual int ConvertArr(char[] acIn, int nInBeginIndex, int nInEndIndex, byte[] abOut, int nOutBeginIndex, int nOutEndIndex)
        {
            int nRet, nInDone, nOutDone;
            checkCnvObjInit();
            fixed (char* pcIn = acIn)
            fixed (byte* pbOut = abOut)
            {
                nRet = Module1.rscpCConvert(m_pConvObj, (byte*)(pcIn + nInBeginIndex), (nInEndIndex - nInBeginIndex) * 2,
                    pbOut + nOutBeginIndex, nOutEndIndex - nOutBeginIndex, &nInDone, &nOutDone, m_bIgnoreErr);
            }
            if (nRet != 0)
            {
                // nInDone counts input bytes, so halving it gives chars; 6 bytes done from index 3
                // reports index 6.
                throw ConvertCCCDataException.createErrorCToX("ConvertCToX",
                    Convert.ToString(m_fromCp),
                    Convert.ToString(m_toCp),
                    nRet, acIn, abOut, nInBeginIndex + nInDone / 2);
            }
            // Number of output bytes written.
            return nOutDone;
        }

        protected virtual void Dispose(bool disposing) {
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
	}
}
