/*
 * Base for table-based shortcut providers. It stores a code page and two flags that record whether
 * loading the table was tried and whether it succeeded; both start false and change only through
 * their setters. Subclasses supply loadTab and createConverter, which receives bIgnoreErr.
 */
namespace SAP.I18N.Rscp4n
{
    public abstract class ShortcutBase
    {
        private int m_sCp;
        private bool m_bTabLoaded;
        private bool m_bTabLoadTried;

        internal abstract bool loadTab();
        internal abstract ConvertSimpleBase createConverter(bool bIgnoreErr);
        internal ShortcutBase(int cp)
        {
            m_sCp = cp;
            m_bTabLoaded = false;
            m_bTabLoadTried = false;
        }
        internal int getCodepage()
        {
            return m_sCp;
        }
        internal bool isTabLoaded()
        {
            return m_bTabLoaded;
        }
        internal void setTabLoaded(bool isTabLoaded)
        {
            m_bTabLoaded = isTabLoaded;
        }
        internal bool isTabLoadTried()
        {
            return m_bTabLoadTried;
        }
        internal void setTabLoadTried(bool isTabLoadTried)
        {
            m_bTabLoadTried = isTabLoadTried;
        }
    }
}
