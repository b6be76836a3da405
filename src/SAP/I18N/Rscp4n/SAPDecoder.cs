/*
 * Decodes bytes of one codepage into chars through a ConvertXToC that ConvertXToCFactory picks
 * when the decoder is built. The array-returning methods make two passes: outLength gives the char
 * count, an array of exactly that size is allocated, and ConvertArr fills it from index 0.
 * GetCharCount returns just the first pass. Ranges arrive as start and count and are passed on as
 * start and end index.
 */
using System;

namespace SAP.I18N.Rscp4n
{
    public class SAPDecoder : IDisposable
    {
        private ConvertXToC converter;
        private void ReleaseConverter()
        {
            if (converter != null)
            {
                converter.Dispose();
            }
        }

        public SAPDecoder(int fromCP, bool ignoreErr)
        {
            this.converter = ConvertXToCFactory.createConvertXToC(fromCP, ignoreErr);
        }

        /// <summary>
        /// When bytes has length zero, outLength is skipped and an empty array comes back.
        /// </summary>
        public char[] GetChars(byte[] bytes, int byteIndex, int byteCount)
        {
            int outLength = 0;

            if (bytes.Length > 0)
                outLength = this.converter.outLength(bytes, byteIndex,  byteIndex + byteCount);

            char[] charArray = new char[outLength];

            if (bytes != null && charArray != null)
                this.converter.ConvertArr(bytes, byteIndex,  byteIndex + byteCount, charArray, 0, charArray.Length);

            return charArray;

        }
        public char[] GetChars(byte[] bytes)
        {
            int count = bytes.Length;
            int outLength = 0;

            if (count > 0)
                outLength = this.converter.outLength(bytes, 0, count);

            char[] charArray = new char[outLength];

            if (bytes != null && charArray != null)
                this.converter.ConvertArr(bytes, 0, count, charArray, 0, charArray.Length);

            return charArray;

        }

        /// <summary>
        /// Writes from charIndex up to the end of chars and returns the number of chars written,
        /// not the end position; with the UTF-8 converter a chars array too small for the input
        /// raises the error coded 32, so GetCharCount can size it first.
        /// </summary>
        public int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            int charCount = 0;
            if (bytes != null && chars != null)
                charCount = this.converter.ConvertArr(bytes, byteIndex,  byteIndex + byteCount, chars, charIndex, chars.Length);
            return charCount;

        }

        /// <summary>
        /// Zero for an empty bytes array; otherwise the converter's count for index up to index +
        /// count.
        /// </summary>
        public int GetCharCount(byte[] bytes, int index, int count)
        {
            int outLength = 0;

            if (bytes.Length > 0)
                outLength = this.converter.outLength(bytes, index, index + count);

            return outLength;
        }

        /// <summary>
        /// Disposes the converter only on an explicit Dispose call, not from a finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (converter != null)
                {
                    converter.Dispose();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
