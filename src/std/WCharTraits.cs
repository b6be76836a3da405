/*
 * Wide-character counterpart of CharTraits: a value type marked as a native C++ class whose
 * MarshalCopy has an empty body and copies nothing.
 */
using System.Runtime.CompilerServices;
using System.Security.Permissions;  
using Microsoft.VisualC;
using std;

namespace std
{
    [MiscellaneousBits(64), NativeCppClass, DebugInfoInPDB]
    internal struct WCharTraits
    {
        [SpecialName]
        public static unsafe void MarshalCopy(WCharTraits* s, WCharTraits* t)
        {
        }
    }
    
}
