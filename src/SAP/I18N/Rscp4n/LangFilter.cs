/*
 * One row of the language table: a language key, its filter codepage and a transliteration
 * codepage, where 0 means none.
 */
using System;


namespace SAP.I18N.Rscp4n {

public class LangFilter
{
	internal String m_lang;
	internal int m_filterCp;
	internal int m_translitCp;

	internal LangFilter( String lang, int filterCp, int translitCp )
	{
		m_lang =  lang ;
		m_filterCp = filterCp;
		m_translitCp = translitCp; 
	}

}
}
