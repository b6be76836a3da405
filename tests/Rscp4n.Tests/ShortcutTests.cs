/*
 * Checks the table shortcuts: 1100 and 1500 map to single-byte .NET code pages and get byte
 * tables, while 8000, 8300, 8400 and 8500 map to lead-byte code pages and get double-byte tables.
 * Results are compared with .NET's own encodings or with known bytes, and the tests cover
 * replacement with '#', error 2048 for unconvertible input and 32 for full output.
 */
using System;
using System.Text;
using SAP.I18N.Rscp4n;
using Xunit;

public class ShortcutTests
{
    static ShortcutTests()
    {
        // The tests call Encoding.GetEncoding with code pages that .NET only has through this
        // provider, and can't count on Module1's static constructor having run first.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    [Fact]
    public void SingleByteCodepagesUseTables()
    {
        SAPEncoding oEnc = SAPEncoding.GetEncoding(1100, false);
        Assert.Equal(new byte[] { 0x47, 0x72, 0xFC, 0xDF, 0x65 }, oEnc.GetBytes("Grüße"));
        Assert.Equal("Grüße", oEnc.GetString(new byte[] { 0x47, 0x72, 0xFC, 0xDF, 0x65 }));

        byte[] abCyr = SAPEncoding.GetEncoding(1500, false).GetBytes("Привет");
        Assert.Equal(Encoding.GetEncoding(28595).GetBytes("Привет"), abCyr);
        Assert.Equal("Привет", SAPEncoding.GetEncoding(1500, false).GetString(abCyr));

        Assert.Equal(2048, Assert.Throws<ConvertCCCDataException>(() => SAPEncoding.GetEncoding(1101, false).GetBytes("é")).GetError());
        // With replacement the unconvertible char becomes 0x23, '#'.
        Assert.Equal(new byte[] { 0x23 }, SAPEncoding.GetEncoding(1101, true).GetBytes("é"));
        Assert.Equal(2048, Assert.Throws<ConvertCCCDataException>(() => SAPEncoding.GetEncoding(1101, false).GetString(new byte[] { 0xE9 })).GetError());
        Assert.Equal("#", SAPEncoding.GetEncoding(1101, true).GetString(new byte[] { 0xE9 }));
    }

    [Theory]
    [InlineData(8400, 936, "中文")]
    [InlineData(8500, 949, "한국어")]
    [InlineData(8300, 950, "中文")]
    public void DoubleByteCodepagesMatchDotNet(int nCp, int nNetCp, String sText)
    {
        byte[] abOut = SAPEncoding.GetEncoding(nCp, false).GetBytes(sText);
        Assert.Equal(Encoding.GetEncoding(nNetCp).GetBytes(sText), abOut);
        Assert.Equal(sText, SAPEncoding.GetEncoding(nCp, false).GetString(abOut));
    }

    [Fact]
    public void ShiftJisUsesTablesAndMarksBrokenInput()
    {
        byte[] abSjis = { 0x93, 0xFA, 0x96, 0x7B, 0x8C, 0xEA, 0xB1, 0x41 };
        SAPEncoding oEnc = SAPEncoding.GetEncoding(8000, false);
        Assert.Equal(abSjis, oEnc.GetBytes("日本語ｱA"));
        Assert.Equal("日本語ｱA", oEnc.GetString(abSjis));

        Assert.Equal(2048, Assert.Throws<ConvertCCCDataException>(() => oEnc.GetBytes("€")).GetError());
        Assert.Equal(new byte[] { 0x23 }, SAPEncoding.GetEncoding(8000, true).GetBytes("€"));
        // A lead byte with nothing after it gives '#' even though this encoding has no replacement
        // and throws on unconvertible chars.
        Assert.Equal("#", oEnc.GetString(new byte[] { 0x93 }));
        // a lead byte whose trail byte doesn't pair: '#', then the trail byte alone
        Assert.Equal("# A", oEnc.GetString(new byte[] { 0x93, 0x20, 0x41 }));
    }

    [Fact]
    public void SurrogatePairWithoutDoubleByteIsMarked()
    {
        // The surrogate pair has no Shift-JIS bytes, so the table gives a single '#' byte for its
        // two chars.
        Assert.Equal(new byte[] { 0x61, 0x23 }, SAPEncoding.GetEncoding(8000, true).GetBytes("a😀"));
        var e = Assert.Throws<ConvertCCCDataException>(() => SAPEncoding.GetEncoding(8000, false).GetBytes("a😀"));
        Assert.Equal(2048, e.GetError());
    }

    [Fact]
    public void TablesRaiseTooLongWhenOutputIsFull()
    {
        var e = Assert.Throws<ConvertCCCDataException>(
            () => SAPEncoding.GetEncoding(1100, false).GetChars(new byte[] { 0x41, 0x42 }, 0, 2, new char[1], 0));
        Assert.Equal(32, e.GetError());
        e = Assert.Throws<ConvertCCCDataException>(
            () => SAPEncoding.GetEncoding(8000, false).GetBytes("日本".ToCharArray(), 0, 2, new byte[3], 0));
        Assert.Equal(32, e.GetError());
    }
}
