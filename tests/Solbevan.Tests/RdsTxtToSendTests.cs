/*
 * Writes text to a temporary file and reads it through RdsTxtToSend set to five PSN pages, then
 * checks the two forms the text can take. A line starting with "$" is split at its commas into
 * station name pages, padded with empty strings to five; any other text is cut at its first comma,
 * turns scrolling on and becomes eight-character windows moving one character at a time.
 */
using System.IO;
using Solbevan.Virtual_RDS;
using Xunit;

namespace Solbevan.Tests {
    public class RdsTxtToSendTests {
        static RdsTxtToSend Read(string text) {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            RdsTxtToSend r = new RdsTxtToSend();
            r.NrOfPsnMessage = 5;
            r.FilePath = file;
            r.ReadTxtAndCreateStringToSend();
            return r;
        }

        [Fact]
        public void DollarFileGivesStationNamePages() {
            RdsTxtToSend r = Read("$,RADIO,ONE\r\n");
            Assert.False(r.ScrollEngaged);
            // "$,RADIO,ONE" has two fields after the dollar sign, so two pages are filled and
            // three stay empty.
            Assert.Equal(new[] { "RADIO", "ONE", "", "", "" }, r.PsnList);
            Assert.Equal(2, r.NrOfFields);
            Assert.True(r.Change);
            // Reading the same content again leaves Change false; only a changed file sets it.
            r.ReadTxtAndCreateStringToSend();
            Assert.False(r.Change);
            File.WriteAllText(r.FilePath, "$,RADIO");
            r.ReadTxtAndCreateStringToSend();
            Assert.True(r.Change);
            File.WriteAllText(r.FilePath, "$");
            r.ReadTxtAndCreateStringToSend();
            Assert.Equal(new[] { "", "", "", "", "" }, r.PsnList);
            Assert.Equal(0, r.NrOfFields);
            File.Delete(r.FilePath);
        }

        [Fact]
        public void OtherTextScrollsUpToTheFirstCommaInEightCharacterWindows() {
            RdsTxtToSend r = Read("ABCDEFGHIJ,rest");
            Assert.True(r.ScrollEngaged);
            Assert.Equal("ABCDEFGHIJ", r.InputFileText);
            Assert.True(r.Change);
            r.MakePsn();
            // Ten characters give 10 − 8 + 1 = 3 windows, and the two remaining pages stay empty.
            Assert.Equal(new[] { "ABCDEFGH", "BCDEFGHI", "CDEFGHIJ", "", "" }, r.PsnList);
            File.WriteAllText(r.FilePath, new string('x', 41));
            r.ReadTxtAndCreateStringToSend();
            r.MakePsn();
            // Forty-one characters give 34 windows, more than the five pages, so every page is
            // filled.
            Assert.All(r.PsnList, page => Assert.Equal("xxxxxxxx", page));
            File.Delete(r.FilePath);
        }
    }
}
