/*
 * Exceptions for failed code page conversions that carry the numeric return code and, for data
 * errors, the input index where conversion stopped. The message text comes from initText, which
 * joins the action, the two code pages and extra detail into one string.
 * ConvertCCCDataException.init builds a longer detail message on top of initText and shows the
 * code pages as display names through ConvertSimpleBase.getCpDisplayText. The two factory methods
 * turn the raw input and output buffers of a char-to-byte or byte-to-char conversion into strings
 * before they call init.
 */
using System;

namespace SAP.I18N.Rscp4n
{
    public class ConvertCCCException : ConvertException
    {
        /// <summary>
        /// Return code given to the constructor and read back through GetError; it holds either a
        /// library result or one of the SAPEncoding codes.
        /// </summary>
        protected int m_nRet;

        public ConvertCCCException(String sAction, String sInCp, String sOutCp, int nRet, String sAddInfo
            ) : base(initText(sAction, sInCp, sOutCp, sAddInfo))
        {
            m_nRet  = nRet;
        }
        public ConvertCCCException(String message,int nRet)
            : base(message)
        {
            m_nRet = nRet;
        }
        protected ConvertCCCException()
        {
        }
        /// <summary>
        /// Joins the parts as sAction + " failed. InCp: " + sInCp + " OutCp: " + sOutCp + sAddInfo.
        /// Nothing separates the OutCp value from sAddInfo, so any spacing must be inside sAddInfo.
        /// For example, ("Read", "100", "200", " x") gives "Read failed. InCp: 100 OutCp: 200 x".
        /// </summary>
        protected static String initText(String sAction, String sInCp, String sOutCp, String sAddInfo)
        {
            const String sCpInfo = " failed. InCp: ";
            String sOutCpInfo = " OutCp: ";
            return sAction + sCpInfo + sInCp + sOutCpInfo + sOutCp + sAddInfo;
        }
        public int GetError()
        {
            return m_nRet;
        }
    }
    public class ConvertCCCDataException : ConvertCCCException
    {
        /// <summary>
        /// Input index at which conversion stopped, after the factory methods have clamped it to
        /// the input.
        /// </summary>
        public int m_nInDone;
        public ConvertCCCDataException(String message, int nRet, int nInDone)
            : base(message, nRet)
        {
            m_nInDone = nInDone;
        }
        private ConvertCCCDataException()
        {
        }
        /// <summary>
        /// Reports a char-to-byte failure. The whole input char array becomes the input text, and
        /// the whole output array is shown as decimal byte values run together.
        /// </summary>
        public static ConvertCCCDataException createErrorCToX(String sAction, 
            String acInCp, String acOutCp,
            int nRet, char[] cInData, byte[] bOutData, int nInDone)
        {
            String asInData = new String(cInData);
            String sFailedAt = "character ";

            // An index at or past the end is stepped down to the last character so that
            // asInData[nInDone] can be read; an index of 7 on 5 characters becomes 4.
            if (nInDone >= asInData.Length)
            {
                for (; nInDone >= asInData.Length; nInDone--)
                {
                }
            }
            sFailedAt += asInData[nInDone];
            // Starts at byte 0 and runs to the end of bOutData, so bytes beyond the written part
            // appear as well.
            String sOutData = StrUtil.buildByteString(bOutData, 0);
            return new ConvertCCCDataException(init(sAction, sFailedAt, acInCp, acOutCp, nRet, asInData, sOutData, nInDone), nRet, nInDone);
        }
        /// <summary>
        /// Byte-to-char counterpart. The failing byte is shown by its decimal value, for example
        /// "byte 129", and the input is shown as decimal bytes run together.
        /// </summary>
        public static ConvertCCCDataException createErrorXToC(String sAction,
            String acInCp, String acOutCp,
            int nRet, byte[] abIn, char[] acOut, int nInDone)
        {
            String sFailedAt = "byte ";

            // Clamps an index past the end to the last byte, as createErrorCToX does for
            // characters.
            if (nInDone >= abIn.Length)
            {
                nInDone = abIn.Length - 1;
            }
            sFailedAt += abIn[nInDone];
            String sInData = StrUtil.buildByteString(abIn, 0);
            String sOutData = new String(acOut);
            return new ConvertCCCDataException(init(sAction, sFailedAt, acInCp, acOutCp, nRet, sInData, sOutData, nInDone), nRet, nInDone);
        }
        /// <summary>
        /// Builds "Conversion of &lt;in&gt; from &lt;in cp&gt; into &lt;out cp&gt; failed at
        /// &lt;what&gt;.\nTechnical Information: &lt;action&gt;" and a second part with the input,
        /// the processed count and the output. Both parts then go through initText, so the code
        /// page names appear twice in the result.
        /// </summary>
        public static String init(String sAction,
            String sFailedAtText,
            String acInCp,
            String acOutCp,
            int nRet,
            String sInData,
            String sOutData,
            int nInDone)
        {
            String sInCpDisp = ConvertSimpleBase.getCpDisplayText(acInCp);
            String sOutCpDisp = ConvertSimpleBase.getCpDisplayText(acOutCp);
            String sInfo = sInData + " from " + sInCpDisp;
            String sTechPattern1 = "Conversion of ";
            sTechPattern1 = sTechPattern1 + sInfo;
            sTechPattern1 = sTechPattern1 + " into ";
            sTechPattern1 = sTechPattern1 + sOutCpDisp;
            sTechPattern1 = sTechPattern1 + " failed at ";
            sTechPattern1 = sTechPattern1 + sFailedAtText;
            sTechPattern1 = sTechPattern1 + ".\nTechnical Information: ";
            sTechPattern1 = sTechPattern1 + sAction;
            String sTechPattern2 = "In data: ";
            sTechPattern2 = sTechPattern2 + sInData;
            sTechPattern2 = sTechPattern2 + " processed ";
            sTechPattern2 = sTechPattern2 + nInDone;
            sTechPattern2 = sTechPattern2 + "\nOut data: ";
            sTechPattern2 = sTechPattern2 + sOutData;

            String sAddInfo = ConvertCCCException.initText(sTechPattern1, sInCpDisp, sOutCpDisp, sTechPattern2);
            return sAddInfo;
        }
    }
}
