/*
 * Exercises the general path: 8100 maps to .NET code page 51932, which is neither in the lead-byte
 * list nor single-byte, so it gets no shortcut tables and conversions go through rscpCConvert. It
 * also checks unknown codepages and how bad input and full output are reported.
 */
using System;
using SAP.I18N.Rscp4n;
using Xunit;

public class GeneralConverterTests
{
    [Fact]
    public void CodepageWithoutShortcutConvertsThroughLibrary()
    {
        byte[] abEucJp = { 0xC6, 0xFC, 0xCB, 0xDC, 0xB8, 0xEC, 0x8E, 0xB1 };
        SAPEncoding oEnc = SAPEncoding.GetEncoding(8100, false);

        Assert.Equal(abEucJp, oEnc.GetBytes("日本語ｱ"));
        Assert.Equal("日本語ｱ", oEnc.GetString(abEucJp));
        var e = Assert.Throws<ConvertCCCDataException>(() => oEnc.GetBytes("€"));
        Assert.Equal(2048, e.GetError());
        // With replacement '€' encodes to '#', which decodes back as '#'.
        Assert.Equal("#", SAPEncoding.GetEncoding(8100, true).GetString(SAPEncoding.GetEncoding(8100, true).GetBytes("€")));
    }

    [Fact]
    public void UnknownCodepageRaisesInsteadOfConverting()
    {
        // 9999 isn't in the table, so no converter object is made, and this fails even with
        // replacement.
        Assert.Throws<ConvertCCCException>(() => SAPEncoding.GetEncoding(9999, false).GetBytes("a"));
        Assert.Throws<ConvertCCCException>(() => SAPEncoding.GetEncoding(9999, true).GetString(new byte[] { 0x41 }));
    }

    [Fact]
    public void BadBytesAreMarkedOrReportedAtTheirIndex()
    {
        byte[] abIn = { 0x41, 0xC6 };
        Assert.Equal(2, SAPEncoding.GetEncoding(8100, true).GetCharCount(abIn, 0, 2));
        Assert.Equal("A#", SAPEncoding.GetEncoding(8100, true).GetString(abIn));
        // 0xC6 has no byte after it, so the first pass stops at index 1 and only the 0x41 before
        // it is taken, giving m_nInDone 1.
        var e = Assert.Throws<ConvertCCCDataException>(() => SAPEncoding.GetEncoding(8100, false).GetString(abIn));
        Assert.Equal(2048, e.GetError());
        Assert.Equal(1, e.m_nInDone);

        e = Assert.Throws<ConvertCCCDataException>(
            () => SAPEncoding.GetEncoding(8100, false).GetBytes("日€本".ToCharArray(), 1, 2, new byte[10], 0));
        Assert.Equal(1, e.m_nInDone);
    }

    [Fact]
    public void FullOutputRaisesTooLong()
    {
        // Each char here takes two bytes, so three bytes of output hold only the first, and
        // m_nInDone is 1.
        var e = Assert.Throws<ConvertCCCDataException>(
            () => SAPEncoding.GetEncoding(8100, false).GetBytes("日本語".ToCharArray(), 0, 3, new byte[3], 0));
        Assert.Equal(32, e.GetError());
        Assert.Equal(1, e.m_nInDone);

        e = Assert.Throws<ConvertCCCDataException>(
            () => SAPEncoding.GetEncoding(8100, true).GetChars(new byte[] { 0x41, 0x42 }, 0, 2, new char[1], 1));
        Assert.Equal(32, e.GetError());
    }
}
