/*
 * Looks up a two-letter language key in a fixed table to get a filter codepage and an optional
 * transliteration codepage, then prepares the converters for them. The constructor that takes a
 * language runs the parameterless constructor first, which fills the static table shared by all
 * instances. It then resolves the key with getLangFilter and, when an entry is found, calls
 * initCnv to create and keep the converters. When the key is not in the table, the filter and all
 * three converters stay null.
 */
using System;


namespace SAP.I18N.Rscp4n {

public class CheckCharsetOfString
{
	String m_lang = null;
	LangFilter m_langFilter = null;
	// cache some objects which would otherwise have to be created many times
	ConvertCToX m_filterCnv = null;
	ConvertCToX m_translitCnv = null;
	ConvertXToC m_translitbackCnv = null;

	/// <summary>
	/// Shared table of 40 entries, refilled each time the parameterless constructor runs, including
	/// when it runs through the language constructor.
	/// </summary>
	static LangFilter[] m_langFilters = null;


	/// <summary>
	/// Runs only after this() has filled the table, so the lookup sees every entry; for "de" the
	/// case-insensitive search stops at entry 3, with filter codepage 1106 and transliteration
	/// codepage 1157.
	/// </summary>
	internal CheckCharsetOfString( String lang ) : this()
	{
		m_lang = lang ;

		LangFilter filter = getLangFilter( lang )  ;
		m_langFilter = filter ;
		if ( filter != null ) {
			initCnv( filter );
		}
	}

	static CheckCharsetOfString()
	{
	}

	internal CheckCharsetOfString()
	{
		/* fill table: language (two-character), filter codepage, 
   		translit codepage (or 0) */
		m_langFilters = new LangFilter[ 40 ];
		m_langFilters[ 0]  = new LangFilter ( "EN" , 1101 , 1155);
		m_langFilters[ 1]  = new LangFilter ( "ID" , 1101 , 1155);
		m_langFilters[ 2]  = new LangFilter ( "MS" , 1101 , 1155);
		m_langFilters[ 3]  = new LangFilter ( "DE" , 1106 , 1157);
		m_langFilters[ 4]  = new LangFilter ( "AF" , 1100 , 0    );
		m_langFilters[ 5]  = new LangFilter ( "CA" , 1100 , 0    );
		m_langFilters[ 6]  = new LangFilter ( "DA" , 1100 , 0    );
		m_langFilters[ 7]  = new LangFilter ( "ES" , 1100 , 0    );
		m_langFilters[ 8]  = new LangFilter ( "FI" , 1100 , 0    );
		m_langFilters[ 9]  = new LangFilter ( "FR" , 1100 , 0    );
		m_langFilters[10]  = new LangFilter ( "IS" , 1100 , 0    );
		m_langFilters[11]  = new LangFilter ( "IT" , 1100 , 0    );
		m_langFilters[12]  = new LangFilter ( "NL" , 1100 , 0    );
		m_langFilters[13]  = new LangFilter ( "NO" , 1100 , 0    );
		m_langFilters[14]  = new LangFilter ( "PT" , 1100 , 0    );
		m_langFilters[15]  = new LangFilter ( "SV" , 1100 , 0    );
		m_langFilters[16]  = new LangFilter ( "CS" , 1401 , 0    );
		m_langFilters[17]  = new LangFilter ( "HR" , 1401 , 0    );
		m_langFilters[18]  = new LangFilter ( "HU" , 1401 , 0    );
		m_langFilters[19]  = new LangFilter ( "PL" , 1401 , 0    );
		m_langFilters[20]  = new LangFilter ( "RO" , 1401 , 0    );
		m_langFilters[21]  = new LangFilter ( "SH" , 1401 , 0    );
		m_langFilters[22]  = new LangFilter ( "SK" , 1401 , 0    );
		m_langFilters[23]  = new LangFilter ( "SL" , 1401 , 0    );
		m_langFilters[24]  = new LangFilter ( "BG" , 1500 , 0    );
		m_langFilters[25]  = new LangFilter ( "RU" , 1500 , 0    );
		m_langFilters[26]  = new LangFilter ( "SR" , 1500 , 0    );
		m_langFilters[27]  = new LangFilter ( "UK" , 1500 , 0    );
		m_langFilters[28]  = new LangFilter ( "TR" , 1610 , 0    );
		m_langFilters[29]  = new LangFilter ( "EL" , 1700 , 0    );
		m_langFilters[30]  = new LangFilter ( "HE" , 1800 , 0    );
		m_langFilters[31]  = new LangFilter ( "ET" , 1900 , 0    );
		m_langFilters[32]  = new LangFilter ( "LT" , 1900 , 0    );
		m_langFilters[33]  = new LangFilter ( "LV" , 1900 , 0    );
		m_langFilters[34]  = new LangFilter ( "JA" , 8000 , 0    );
		m_langFilters[35]  = new LangFilter ( "ZF" , 8300 , 0    );
		m_langFilters[36]  = new LangFilter ( "ZH" , 8400 , 0    );
		m_langFilters[37]  = new LangFilter ( "KO" , 8500 , 0    );
		m_langFilters[38]  = new LangFilter ( "TH" , 8600 , 0    );
		m_langFilters[39]  = new LangFilter ( "AR" , 8700 , 0    );
	}


	/// <summary>
	/// The filter converter comes from the factory with errors not ignored. The two transliteration
	/// converters are built directly, and only when the entry's transliteration codepage is
	/// non-zero; otherwise they keep their earlier value, which is null after construction.
	/// </summary>
	internal void initCnv(LangFilter filter) 
		{
		// convert the filter string from upper case unicode to filter codepage
		m_filterCnv = ConvertCToXFactory.createConvertCToX( filter.m_filterCp , false );
		int translitCp = filter.m_translitCp ;
		if ( translitCp != 0 ) {
			// convert the transliterated string from upper case unicode to transliteration codepage
			// if this conversion fails - the string cannot be transliterated - we switch off transliteration
			// by setting the ignoreErrors - flag
       	m_translitCnv = new ConvertCToX( translitCp , true );
			// convert the transliterated string from transliteration codepage to filter codepage
			// we know this is possible due to the combinations defined in the m_langFilters table
			m_translitbackCnv = new ConvertXToC( filter.m_filterCp , true );
			}
		}


	/// <summary>
	/// Linear search that returns the first matching entry, or null when none matches. An entry
	/// matches when its key has the same length as lang and every character agrees after
	/// ToUpperInvariant, compared from the last character back to the first; "Ru" first matches
	/// entry 25.
	/// </summary>
	internal LangFilter getLangFilter(String lang) 
		{
		   int i, j;
         bool found;
         int nChars;
         LangFilter lFilter = null;
      	 i=0;
		   if (0 < m_langFilters.Length ) 
      		{
      		do {
           	nChars = m_langFilters[i].m_lang.Length;
				// Keys of another length are skipped without comparing characters, so "ENG" never
				// matches "EN".
				found = (lang.Length == nChars);
           	if (found) 
				   {
                  j = nChars-1;
				      while(j+1 >0)
                  {
			             if ( Char.ToUpperInvariant(  m_langFilters[i].m_lang[j] ) != Char.ToUpperInvariant(  lang[j] )  )
					          found = false;
					       j--;
				      }
                  // Breaking here leaves i on the matching entry; without a match, i runs past the
                  // end with found false, so the index is never used.
                  if (found)
                     break;
					   }
            i++;
            } while (i < m_langFilters.Length);
	 				if ( found ) 
					  	{
	            	lFilter = m_langFilters[i] ;

	          	}
	   		}
	 	return lFilter ;
	}
}
}
