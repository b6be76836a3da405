/*
 * Holds the state and checks shared by the converter classes: the source and target code pages,
 * the error mode, and a pointer to a conversion object from the native code page library. The
 * constructor creates that object, and bFailOnErr decides whether a failure throws there. If it
 * doesn't throw, checkCnvObjInit throws later when a general conversion is attempted.
 * getCpDisplayText turns code page strings into the names used in exception messages.
 */
using System;
using SAP.I18N.Rscp4n;

namespace SAP.I18N.Rscp4n
{
    public class ConvertSimpleBase
    {
        /// <summary>
        /// Code page number for Unicode: ConvertCToX uses it as its source, ConvertXToC as its
        /// target, and getCpDisplayText compares against its string form.
        /// </summary>
        protected static int m_acUcCp=0;
        /// <summary>
        /// False when rscpCNew returned null; checkCnvObjInit throws in that case.
        /// </summary>
        protected bool m_bCnvObjInit;
        protected unsafe rscpCObj_t* m_pConvObj;
        protected int m_fromCp;
        protected int m_toCp;
        protected bool m_bIgnoreErr;
        public static int REPL_CHAR = (int)'#';
        /// <summary>
        /// Named values for the bIgnoreErr and bFailOnErr arguments.
        /// </summary>
        internal static bool CNV_ERR_IGNORE = true, 
            CNV_ERR_ABORT = false,
            INIT_ERR_IGNORE = false, 
            INIT_ERR_ABORT = true;
        /// <summary>
        /// Shortcut kinds; the enum in ConvertXToC uses the same numbers for its two members.
        /// </summary>
        internal static int RSCP_NO_SHORT_CNV = 0;
        internal static int RSCP_SB2UC = 1;
        internal static int RSCP_DB2UC = 2;
        internal static int RSCP_UC2SB = 3;
        internal static int RSCP_UC2DB = 4;
        /// <summary>
        /// Throws a ConvertCCCException when a table fetch from the library returns nonzero,
        /// carrying both code pages and the code.
        /// </summary>
        unsafe protected void checkShortcutLoaded(int nRet)
        {
            if (nRet != 0)
            {
                String sMsg = "Failed to load conversion shortcut. Error code: " + nRet;
                throw new ConvertCCCException("ConvertSimpleBase::checkShortcutLoaded",
                    Convert.ToString(m_fromCp),
                    Convert.ToString(m_toCp),                                               
                    nRet, sMsg);
            }

        }
        /// <summary>
        /// The shortcut subclasses return true; they convert from their own tables rather than
        /// through the conversion object.
        /// </summary>
        protected virtual bool isShortcut()
        {
            return false;
        }

        internal ConvertSimpleBase() {
        }

        /// <summary>
        /// nRet receives the library's error code, which reaches an exception only when bFailOnErr
        /// is set.
        /// </summary>
        internal unsafe ConvertSimpleBase(int fromCp, int toCp, bool bIgnoreErr, bool bFailOnErr)
        {
            int nRet = 0;
            m_fromCp = fromCp;
            m_toCp = toCp;
            m_bIgnoreErr = bIgnoreErr;
            m_pConvObj = Module1.rscpCNew(fromCp, toCp, &nRet);
            m_bCnvObjInit = (m_pConvObj != null);
            if (!m_bCnvObjInit && bFailOnErr)
            {
                throw new ConvertCCCException("ConvertSimpleBase::ConvertSimpleBase",
                    Convert.ToString(m_fromCp),
                    Convert.ToString(m_toCp),
                    nRet, " Failed to create conversion object. Error code: " + nRet);
            }
        }

        // A converter whose conversion object could not be created can't convert
        protected void checkCnvObjInit()
        {
            if (!m_bCnvObjInit)
            {
                throw new ConvertCCCException("ConvertSimpleBase::checkCnvObjInit",
                    Convert.ToString(m_fromCp),
                    Convert.ToString(m_toCp),
                    SAPEncoding.RSCP4N_NOOBJ, " No conversion object.");
            }
        }

        internal unsafe rscpShortCutType_t GetShortcutType() {
            return Module1.rscpCGetShortCutType(m_pConvObj);
        }

        /// <summary>
        /// Compares the decimal string of a code page, as the exception builders pass it. The
        /// string of m_acUcCp gives "Unicode", "1101" gives "Ascii", and any other value, such as
        /// "4103", gives "code page 4103".
        /// </summary>
        internal static String getCpDisplayText(String sInCp)
        {
            String uc = Convert.ToString(m_acUcCp);
            if (sInCp.Equals(uc))
            {
                return "Unicode";
            }
            else if (sInCp.Equals("1101"))
            {
                return "Ascii";
            }
            return "code page " + sInCp;
        }
        internal int getFromCp()
        {
            return m_fromCp;
        }
        internal int getToCp()
        {
            return m_toCp;
        }
    }
}
