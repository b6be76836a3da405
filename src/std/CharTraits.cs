/*
 * An empty value type marked with Microsoft.VisualC attributes as a native C++ class; its
 * MarshalCopy has an empty body and copies nothing.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
    [MiscellaneousBits(64), NativeCppClass, DebugInfoInPDB]
    internal struct CharTraits
    {
        [SpecialName]
        public static unsafe void MarshalCopy(CharTraits* s, CharTraits* t)
        {
        }
    }
}
