/*
 * Checks that CheckCharsetOfString finds a language filter by name and gives null for an unknown
 * one, and that CheckInfo gives position 0 for a plain ConvertCCCException but the data
 * exception's own position.
 */
using System;
using SAP.I18N.Rscp4n;
using Xunit;

public class CheckTests
{
    [Fact]
    public void CharsetCheckerFindsLanguageFilterOnFirstUse()
    {
        CheckCharsetOfString oCheck = new CheckCharsetOfString("ru");
        Assert.Equal(1500, oCheck.getLangFilter("RU").m_filterCp);
        Assert.Null(oCheck.getLangFilter("XX"));
    }

    [Fact]
    public void CheckInfoTakesExceptionWithoutDataPosition()
    {
        CheckInfo oInfo = new CheckInfo(false, new ConvertCCCException("no converter", 128), "");
        Assert.Equal(0, oInfo.getWrongPos());
        Assert.Equal("no converter", oInfo.getErrText());
        Assert.Equal(3, new CheckInfo(false, new ConvertCCCDataException("bad byte", 2048, 3), "").getWrongPos());
    }
}
