/*
 * Chooses a converter from Unicode chars to a target codepage. UTF-16 big-endian, UTF-16
 * little-endian and UTF-8 each get a dedicated class. Any other codepage is probed for a table
 * shortcut; if that shortcut's table is loaded, or loads on its first try, the converter comes
 * from it, and otherwise a general ConvertCToX is built. Shortcuts are cached per codepage in a
 * static array, so later requests reuse tables that are already loaded.
 */
namespace SAP.I18N.Rscp4n {
public class ConvertCToXFactory 
    {
    /// <summary>
    /// Indexed by codepage number, so only codepages 0 to 9999 can be looked up here.
    /// </summary>
    static ShortcutBase[] ms_aShortcuts = new ShortcutBase[ 10000 ];

    /// <summary>
    /// Returns null for -1 and for codepages whose probe reports neither Unicode2Sb nor Unicode2Db;
    /// those are not cached, so they are probed again on every call.
    /// </summary>
    private static ShortcutBase getShortcut(int sCp) 
   		{
        ShortcutBase pcShCut = null;
        if (sCp != -1) 
        	{
            if (ms_aShortcuts[sCp] != null) 
          		{
                pcShCut = ms_aShortcuts[sCp];
           		} 
            else 
            {
                 ConvertCToX aConv = new ConvertCToX(sCp, true);
                 int iType = (int)aConv.GetShortcutType();
                 if (iType == ((int) Sctype.Unicode2Sb)) 
                 	{
                    ms_aShortcuts[sCp] = new ShortcutUc2Sb(sCp) ;
                    pcShCut = ms_aShortcuts[sCp];
                 	} 
                 else 
                 	{
                    if (iType == ((int) Sctype.Unicode2Db)) 
                    	{
                        ms_aShortcuts[sCp] = new ShortcutUc2Db(sCp) ;
                        pcShCut = ms_aShortcuts[sCp];
                    	}
                 }
            }
      }
      return pcShCut;
  }

    internal static ConvertCToX createConvertCToX(int toCp, bool bIgnoreErr, bool bFailOnErr) 
    	{
        if (toCp == ((int)Cps.UTF16BE) ) 
            {
            return new ConvertUc2BE(bIgnoreErr);
            } 
        else 
            {
            if (toCp == ((int)Cps.UTF16LE)) 
            	{
                return new ConvertUc2LE(bIgnoreErr);
                }
            else 
                {
                if (toCp == ((int)Cps.UTF8)) 
                    {
                    return new ConvertUc2Utf8(bIgnoreErr);
                    }
                else 
                    {
                    ShortcutBase aCsp = getShortcut(toCp);
                    if (aCsp != null) {
                        if (aCsp.isTabLoaded()) {
                            return (ConvertCToX) aCsp.createConverter(bIgnoreErr);
                        }
                        // isTabLoadTried keeps a failed load from being retried; after a failure,
                        // every request for this codepage falls through to the general converter.
                        if (!aCsp.isTabLoadTried() && aCsp.loadTab()) {
                            return (ConvertCToX) aCsp.createConverter(bIgnoreErr);
                        }
                    }
                    // bFailOnErr reaches only this general converter; the dedicated and shortcut
                    // converters are created without it.
                    return new ConvertCToX(toCp, bIgnoreErr, bFailOnErr);
                    }
              }
          }
    }

    // failOnErr defaults to false
    internal static ConvertCToX createConvertCToX(int sOutCp, bool bIgnoreErr) 
   		{
        return createConvertCToX(sOutCp, bIgnoreErr, false);
    }

	internal static ConvertCToX createConvertCToAscii(bool bIgnoreErr ) 
		{
        	ShortcutBase aCsp = getShortcut(1101);
        	if (aCsp != null) {
            		if (aCsp.isTabLoaded()) {
                	   return (ConvertCToX) aCsp.createConverter(bIgnoreErr);
            		}
            		if (!aCsp.isTabLoadTried() && aCsp.loadTab()) {
                	   return (ConvertCToX) aCsp.createConverter(bIgnoreErr);
            		  }
        	}
       	return new ConvertCToX(1101, bIgnoreErr , true );
	}
}
}
