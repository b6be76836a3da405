// ****************************************************************
// Container util class for string utility methods
// ****************************************************************
using System;

namespace SAP.I18N.Rscp4n
{
    public class StrUtil
    {
        /// <summary>
        /// Appends each byte's decimal value from byteIndex onward with no separator, so {1, 23, 4}
        /// gives "1234". A null array gives an empty string.
        /// </summary>
        public static String buildByteString(byte[] bData, int byteIndex)
        {
            String sData = "";
            if (bData != null)
            {
                for (int n = byteIndex; n < bData.Length; ++n)
                {
                    sData = sData + Convert.ToString(bData[n]);
                }
            }
            return sData;
        }
        /// <summary>
        /// Whole-array form, starting at index 0.
        /// </summary>
        public static String buildByteString(byte[] bData)
        {
            return buildByteString(bData, 0);
        }
    }
}
