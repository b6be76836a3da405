/*
 * Stand-in for two .NET Framework attributes of Microsoft.VisualC that net10.0 lacks. std/*.cs
 * carry them from the C++ compiler; nothing reads them.
 */
using System;

namespace Microsoft.VisualC
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class MiscellaneousBitsAttribute : Attribute
    {
        internal readonly int m_nBits;

        public MiscellaneousBitsAttribute(int nBits)
        {
            m_nBits = nBits;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal sealed class DebugInfoInPDBAttribute : Attribute
    {
    }
}
