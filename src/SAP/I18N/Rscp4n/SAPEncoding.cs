/*
 * Exposes one codepage as a System.Text.Encoding. The constructor builds an SAPEncoder and an
 * SAPDecoder for the same codepage and error mode. Every encoding override then forwards to the
 * encoder and every decoding override to the decoder. String inputs are first copied to char
 * arrays. Instances come only from the static GetEncoding, which builds a new pair of converters
 * each time.
 */
using System;
using System.Text;
using System.Security;

namespace SAP.I18N.Rscp4n
{
    public class SAPEncoding : System.Text.Encoding
    {
        protected static string CP_LE = "4103";
        protected static string CP_BE = "4102";

        private int codepage;

        /// <summary>
        /// Error codes as single-bit values; ConvertUtf82Uc raises 2048 (RSCP4N_NOCONV) for bytes
        /// it cannot decode and 32 (RSCP4N_TOOLONG) when the output is too small.
        /// </summary>
        public static int RSCP4N_INTERN = 1;
        public static int RSCP4N_IO = 8;
        public static int RSCP4N_INVAL = 16;
        public static int RSCP4N_TOOLONG = 32;
        public static int RSCP4N_CALL = 64;
        public static int RSCP4N_NOOBJ = 128;
        public static int RSCP4N_BUSY = 256;
        public static int RSCP4N_UNIQ = 512;
        public static int RSCP4N_NOCONV = 2048;
        public static int RSCP4N_BADO = 4096;
        public static int RSCP4N_ODATA = 8192;
        public static int RSCP4N_ROLLBACK = 16384;

        /// <summary>
        /// Built once in the constructor and shared by all calls on this instance.
        /// </summary>
        SAPEncoder encoder;
        SAPDecoder decoder;

        /// <summary>
        /// ignoreErr chooses between '#' substitution and conversion errors, for both directions
        /// alike.
        /// </summary>
        private SAPEncoding(int encoding, bool ignoreErr)
        {
            codepage = encoding;
            encoder = new SAPEncoder(encoding, ignoreErr);
            decoder = new SAPDecoder(encoding, ignoreErr);
        }

        public SAPEncoder GetSAPEncoder()
        {
            return this.encoder;
        }
        public SAPDecoder GetSAPDecoder()
        {
            return this.decoder;
        }

        /// <summary>
        /// Creates a new instance, and so new converters, on every call.
        /// </summary>
        public static SAPEncoding GetEncoding(int codepage, bool ignoreErr) {
		    return new SAPEncoding(codepage, ignoreErr);
        }

        /// <summary>
        /// The whole string is copied to a char array, and charIndex and charCount index into that
        /// copy.
        /// </summary>
        public override int GetBytes(string input, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            char[] input_arr = input.ToCharArray();
            return encoder.GetBytes(input_arr, charIndex, charCount, bytes, byteIndex);
        }

        public override byte[] GetBytes(char[] chars, int charIndex, int charCount)
        {
            return encoder.GetBytes(chars, charIndex, charCount);
        }

        public override byte[] GetBytes(string input)
        {
            char[] input_arr = input.ToCharArray();
            return encoder.GetBytes(input_arr);
        }

        public override byte[] GetBytes(char[] chars)
        {
            return encoder.GetBytes(chars);
        }

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            return encoder.GetBytes(chars, charIndex, charCount, bytes, byteIndex);
        }

        public override int GetByteCount(char[] chars, int index, int count)
        {
            return encoder.GetByteCount(chars, index, count);
        }

        public override char[] GetChars(byte[] bytes)
        {
            return this.GetSAPDecoder().GetChars(bytes);
        }

        /// <summary>
        /// Returns the chars written, which start at charIndex and may run to the end of chars.
        /// </summary>
        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            return decoder.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
        }

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return decoder.GetCharCount(bytes, index, count);
        }
        
        /// <summary>
        /// Decodes into an exactly sized char array, then builds the string from it.
        /// </summary>
        public override string GetString(byte[] bytes, int index, int count)
        {
            return new string(decoder.GetChars(bytes, index, count));
        }

        public override string GetString(byte[] bytes)
        {
            return new string(decoder.GetChars(bytes));
        }

        public int getCodepage()
        {
            return this.codepage;
        }

        /// <summary>
        /// Both maximum-count methods throw NotSupportedException, so buffers have to be sized with
        /// GetByteCount or GetCharCount for the actual input.
        /// </summary>
        public override int GetMaxByteCount(int charCount)
        {
            throw new NotSupportedException();
        }

        public override int GetMaxCharCount(int byteCount)
        {
            throw new NotSupportedException();
        }
       
    }
}
