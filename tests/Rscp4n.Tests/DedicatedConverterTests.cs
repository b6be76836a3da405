/*
 * Checks the codepages with dedicated converters, 4102, 4103 and 4110, against .NET's own UTF-16
 * and UTF-8 encodings, and checks their error codes for bad input, the text of a failed
 * single-byte conversion and the console example's output.
 */
using System;
using System.IO;
using System.Text;
using SAP.I18N.Rscp4n;
using Xunit;

public class DedicatedConverterTests
{
    [Theory]
    [InlineData(4102)]
    [InlineData(4103)]
    public void Utf16EncodesAsDotNetAndRejectsOddByteCount(int nCp)
    {
        String sText = "Grüße €😀";
        // 4102 is compared with big-endian UTF-16 and 4103 with little-endian; the text holds a
        // surrogate pair, so both must carry it through unchanged.
        Encoding oNet = (nCp == 4102) ? Encoding.BigEndianUnicode : Encoding.Unicode;
        SAPEncoding oEnc = SAPEncoding.GetEncoding(nCp, false);

        byte[] abOut = oEnc.GetBytes(sText);
        Assert.Equal(oNet.GetBytes(sText), abOut);
        Assert.Equal(sText, oEnc.GetString(abOut));
        // Three bytes can't be whole UTF-16 units, so decoding throws with error 512.
        var e = Assert.Throws<ConvertCCCDataException>(() => oEnc.GetString(new byte[] { 0, 0x41, 0 }));
        Assert.Equal(512, e.GetError());
    }

    [Fact]
    public void Utf8EncodesAndDecodesAndMarksBadBytes()
    {
        byte[] abUtf8 = { 0x61, 0xC3, 0xA9, 0xE2, 0x82, 0xAC, 0xF0, 0x9F, 0x98, 0x80 };
        SAPEncoding oEnc = SAPEncoding.GetEncoding(4110, false);

        Assert.Equal(abUtf8, oEnc.GetBytes("aé€😀"));
        Assert.Equal("aé€😀", oEnc.GetString(abUtf8));
        Assert.Equal("#A", SAPEncoding.GetEncoding(4110, true).GetString(new byte[] { 0xC3, 0x41 }));
        // The four bad bytes from 0xF7 become a single '#', not one per byte.
        Assert.Equal("A#BC", SAPEncoding.GetEncoding(4110, true).GetString(new byte[] { 0x41, 0xF7, 0xBF, 0xBF, 0xBF, 0x42, 0x43 }));
        var e = Assert.Throws<ConvertCCCDataException>(() => oEnc.GetString(new byte[] { 0xC3, 0x41 }));
        Assert.Equal(2048, e.GetError());
    }

    [Fact]
    public void FailedConversionDescribesItself()
    {
        var e = Assert.Throws<ConvertCCCDataException>(() => SAPEncoding.GetEncoding(1101, false).GetBytes("é"));
        Assert.Contains("ConvertUc2Sb", e.GetText());
        Assert.Contains("from Unicode into Ascii failed at character é", e.GetText());
        // The exception's text equals what createErrorCToX builds from the same function,
        // codepages, error and char.
        Assert.Equal(ConvertCCCDataErrInfo.createErrorCToX("ConvertUc2Sb", "0", "1101", 2048, "é".ToCharArray(), new byte[1], 0).GetText(),
            e.GetText());

        // 0x41 converts; 0xE9, which the text gives as byte 233, has no char in 1101, which maps
        // to US-ASCII.
        e = Assert.Throws<ConvertCCCDataException>(() => SAPEncoding.GetEncoding(1101, false).GetString(new byte[] { 0x41, 0xE9 }));
        Assert.Contains("ConvertSb2Uc", e.GetText());
        Assert.Contains("from Ascii into Unicode failed at byte 233", e.GetText());
    }

    [Fact]
    public void ExamplePrintsBytesAndTextBack()
    {
        // Console output is restored in finally so a failing call can't leave it captured, and
        // '\r' is dropped so the expected lines match under either newline convention.
        TextWriter oOut = Console.Out;
        StringWriter oCapture = new StringWriter();
        Console.SetOut(oCapture);
        try
        {
            Assert.Equal(0, Program.Main(new[] { "1100", "Grüße" }));
        }
        finally
        {
            Console.SetOut(oOut);
        }
        Assert.Equal("47 72 FC DF 65\nGrüße\n", oCapture.ToString().Replace("\r", ""));
    }
}
