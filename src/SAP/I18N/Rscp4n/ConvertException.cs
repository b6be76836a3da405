/*
 * Base exception for conversion errors; it also keeps the message in m_sText for GetText, and the
 * parameterless constructor leaves m_sText null.
 */
using System;

namespace SAP.I18N.Rscp4n
{
    public class ConvertException : ApplicationException
	{
        protected String m_sText;
        public  ConvertException(String sText) : base(sText)
        {
            m_sText = sText;
        }
        public ConvertException()
        {
        }
        public String GetText()
        {
            return m_sText;
        }
	}
}
