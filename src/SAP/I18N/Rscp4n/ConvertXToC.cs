using System;
using SAP.I18N.Rscp4n;

namespace SAP.I18N.Rscp4n
{
    public class ConvertXToC : ConvertSimpleBase, IDisposable
	{
        internal ConvertXToC(int fromCp, bool bIgnoreErr, bool bFailOnErr)
            : base(fromCp, ConvertSimpleBase.m_acUcCp, bIgnoreErr, bFailOnErr)
        {
        }
        internal ConvertXToC(int fromCp, bool bIgnoreErr)
            : base(fromCp, ConvertSimpleBase.m_acUcCp, bIgnoreErr, false)
        {
        }
        unsafe internal int GetSb2UcTab(char* acTab)
        {
            int ret = (int) Module1.rscpCGetSingleByte2UnicodeTab(m_pConvObj, acTab);
            checkShortcutLoaded(ret);
            return ret;
        }
        protected virtual void Dispose(bool disposing) {
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
	}
}
