/*
 * Exception base for conversion errors that keeps its message in m_sText, which GetText returns;
 * it is null after the parameterless constructor.
 */
using System;


namespace SAP.I18N.Rscp4n 
{
	public class ConvertErrInfo:System.Exception
	{
		protected String m_sText;

		public ConvertErrInfo(String sText):base(sText)
		{
			m_sText = sText ;
		}

		public ConvertErrInfo()
		{
		}


		public String GetText()
		{
		   	return m_sText;
		}
	}
}
