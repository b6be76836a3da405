/*
 * Picks the ConvertXToC for a source codepage. UCS-2 big- and little-endian and UTF-8 get
 * dedicated classes. Other codepages first try a shortcut object cached per codepage, whose
 * table-based converter is used once its table is loaded. Otherwise a general ConvertXToC is
 * built.
 */
namespace SAP.I18N.Rscp4n
{
    // Factory for class ConvertXToC

    class ConvertXToCFactory
    {
        /// <summary>
        /// Indexed by codepage number, so getShortcut only works for codepages 0 to 9999; an entry
        /// stays null when the codepage's shortcut type has no shortcut class, so such codepages
        /// are probed again on every call.
        /// </summary>
        static ShortcutBase[] ms_aShortcuts = new ShortcutBase[10000];

        static ShortcutBase getShortcut(int sCp)
        {
            ShortcutBase pcShCut = null;

	        // -1 yields null without touching the cache.
	        if (sCp != (-1))
	        {
                if (ms_aShortcuts[sCp] != null) // shortcut for this codepage was already created
                    pcShCut = ms_aShortcuts[sCp];

                else
		        {
                    // A temporary ConvertXToC, built with bIgnoreErr true, is only asked for its
                    // shortcut type; just the two 2-to-2 types get a shortcut object.
                    ConvertXToC.eShortCutType eShCutType = (new ConvertXToC(sCp, true)).GetShortcutType();
                    switch (eShCutType)
                    {
                        case ConvertXToC.eShortCutType.SINGLE_BYTE_2_TO_2:
                            ms_aShortcuts[sCp] = new ShortcutSb2Uc(sCp);
                            pcShCut = ms_aShortcuts[sCp];
                            break;
                        case ConvertXToC.eShortCutType.DOUBLE_BYTE_2_TO_2:
                            ms_aShortcuts[sCp] = new ShortcutDb2Uc(sCp);
                            pcShCut = ms_aShortcuts[sCp];
                            break;
                        default:
                            break;
                    }
		        }
	        }

	        return pcShCut;
        }
    
        /// <summary>
        /// bFailOnErr reaches only the general ConvertXToC built at the end; the dedicated and
        /// shortcut converters get bIgnoreErr alone.
        /// </summary>
        internal static ConvertXToC createConvertXToC(int fromCp, bool bIgnoreErr, bool bFailOnErr)
        {
            if ((UConverter)fromCp == UConverter.UCS2_BE)
            {
                return new ConvertBE2Uc(bIgnoreErr);
            }

            if ((UConverter)fromCp == UConverter.UCS2_LE)
            {
                return new ConvertLE2Uc(bIgnoreErr);
            }

            if ((UConverter)fromCp == UConverter.UTF8)
            {
                return new ConvertUtf82Uc(bIgnoreErr);
            }

            ShortcutBase pcShCut = getShortcut(fromCp);
            if (pcShCut != null)
            {
                // loadTab is called only while isTabLoadTried reports false; when it returns
                // false, or a load was already tried without a loaded table, the general converter
                // is built instead.
                if (pcShCut.isTabLoaded())
                    // we got a table in a shortcut class
                    return (ConvertXToC)pcShCut.createConverter(bIgnoreErr);

                else if ((pcShCut.isTabLoadTried() == false) && (pcShCut.loadTab()))
                    // we got a table in a shortcut class
                    return (ConvertXToC)pcShCut.createConverter(bIgnoreErr);

            }
            // table could not be loaded in shortcut, use a normal converter 
            return new ConvertXToC(fromCp, bIgnoreErr, bFailOnErr);
        }

        /// <summary>
        /// Same as the three-argument overload with bFailOnErr false.
        /// </summary>
        internal static ConvertXToC createConvertXToC(int sInCp, bool bIgnoreErr)
        {
            return createConvertXToC(sInCp, bIgnoreErr, false);
        }
    }    
}
