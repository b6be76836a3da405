/*
 * Encodes chars into bytes of one codepage through a ConvertCToX that ConvertCToXFactory picks
 * when the encoder is built. GetBytes that returns an array first asks outLength for the byte
 * count, allocates exactly that many bytes, then lets ConvertArr fill them from index 0.
 * GetByteCount is only the first pass. Ranges arrive as start and count and are passed on as start
 * and end index.
 */
using System;

namespace SAP.I18N.Rscp4n
{
    public class SAPEncoder : IDisposable
    {
        private ConvertCToX converter;
        private void ReleaseConverter()
        {
            if (converter != null)
            {
                converter.Dispose();
            }
        }

        public SAPEncoder(int toCP, bool ignoreErr)
        {
            this.converter = ConvertCToXFactory.createConvertCToX(toCP, ignoreErr);
        }

        /// <summary>
        /// An empty chars array, or a count of zero bytes, yields an empty array and ConvertArr is
        /// not called.
        /// </summary>
        public byte[] GetBytes(char[] chars, int charIndex, int charCount)
        {
            int outLength = 0;
            if (chars.Length > 0)
                outLength = this.converter.outLength(chars, charIndex, charIndex + charCount);
            byte[] outArray = new byte[outLength];
            if (chars.Length > 0)
            {
                int outArrayLength = outArray.Length;
                if (outArrayLength > 0)
                {
                    this.converter.ConvertArr(chars, charIndex, charIndex + charCount, outArray, 0, outArrayLength);
                }
            }
            return outArray;
        }

        /// <summary>
        /// Converts the whole array, from index 0 to chars.Length.
        /// </summary>
        public byte[] GetBytes(char[] chars)
        {
            byte[] outArray;
            int count = chars.Length;
            int outLength = 0;
            if (count > 0)
                outLength = this.converter.outLength(chars, 0, count);
            outArray = new byte[outLength];
            if (chars.Length > 0)
            {
                int outArrayLength = outArray.Length;
                if (outArrayLength > 0)
                {
                    this.converter.ConvertArr(chars, 0, count, outArray, 0, outArrayLength);
                }
            }
            return outArray;
        }

        /// <summary>
        /// Writes from byteIndex up to the end of bytes and returns the number of bytes written;
        /// when either array is empty nothing is converted and 0 is returned.
        /// </summary>
        public int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            int outCount = 0;
            if (chars.Length > 0)
            {
                int bytesLength = bytes.Length;
                if (bytesLength > 0)
                {
                    outCount = this.converter.ConvertArr(chars, charIndex, charIndex + charCount, bytes, byteIndex, bytesLength);
                }
            }
            return outCount;
        }

        /// <summary>
        /// Zero for an empty chars array; otherwise the converter's count for index up to index +
        /// count.
        /// </summary>
        public int GetByteCount(char[] chars, int index, int count)
        {
            int outLength = 0;
            if (chars.Length > 0)
                outLength = this.converter.outLength(chars, index, index + count);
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
