/*
 * A 28-byte sequential value type marked as a native C++ class, with marshalling hooks that work
 * on it through raw byte offsets. MarshalCopy puts s in a fixed starting state, with 7 at offset
 * 20, 0 at offset 16 and a zero first short, and then calls Module1.xs with both pointers.
 * MarshalDestroy passes the int at offset 0 to Module1.delete when offset 20 holds 8 or more, and
 * then restores that same state.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;
using std;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size=28, CharSet=CharSet.Ansi), NativeCppClass, DebugInfoInPDB, 
    MiscellaneousBits(64), UnsafeValueType]
    internal struct WString
    {
        [SpecialName]
        public static unsafe void MarshalCopy(WString* s, WString* t)
        {
            *(int*) ((byte*) s + 20) = 7;
            *(int*) ((byte*) s + 16) = 0;
            *(short*) s = 0;

            Module1.xs(s, t, 0u, uint.MaxValue);
        }

        [SpecialName]
        public static unsafe void MarshalDestroy(WString* s)
        {
            // The check and the read of the int at offset 0 must come before the reset, which
            // overwrites offset 20 and the first two bytes of that int.
            if (8u <= (uint) *(int*) ((byte*) s + 20))
            {
                Module1.delete(*(int*) s);
            }
            *(int*) ((byte*) s + 20) = 7;
            *(int*) ((byte*) s + 16) = 0;
            *(short*) s = 0;
        }
    }
}
