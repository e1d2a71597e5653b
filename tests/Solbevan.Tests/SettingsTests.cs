/*
 * Checks the rules the VirtualRdsSettings setters keep, and that a saved file loads back with its
 * RDS count. More than one RDS is kept only in satellite mode and at most fifty; a refused count
 * or leaving satellite mode sets it back to one. Psn_Index and Number_Of_Psn_Msg always add up to
 * fifty, so setting one moves the other.
 */
using System.IO;
using Solbevan.Virtual_RDS;
using Xunit;

namespace Solbevan.Tests {
    public class SettingsTests {
        [Fact]
        public void SeveralRdsOnlyInSatelliteModeAndAtMostFifty() {
            VirtualRdsSettings s = new VirtualRdsSettings();
            s.RDSs_to_send = 3;
            // Outside satellite mode the three is refused and the count stays one.
            Assert.Equal(1, s.RDSs_to_send);
            s.Satellite = true;
            s.RDSs_to_send = 3;
            Assert.Equal(3, s.RDSs_to_send);
            s.RDSs_to_send = 51;
            Assert.Equal(1, s.RDSs_to_send);
            s.RDSs_to_send = 50;
            s.Satellite = false;
            Assert.Equal(1, s.RDSs_to_send);
        }

        [Fact]
        public void PsnIndexAndMessageCountKeepSummingToFifty() {
            VirtualRdsSettings s = new VirtualRdsSettings();
            s.Psn_Index = 20;
            // 50 − 20 leaves 30 messages.
            Assert.Equal(30, s.Number_Of_Psn_Msg);
            s.Number_Of_Psn_Msg = 15;
            Assert.Equal(35, s.Psn_Index);
            s.Number_Of_Psn_Msg = 41;
            s.Psn_Index = 9;
            // Both 41 messages and index 9 are refused, so the pair stays at 15 and 35.
            Assert.Equal(15, s.Number_Of_Psn_Msg);
            Assert.Equal(35, s.Psn_Index);
            s.Psn_Page = 7;
            Assert.Equal(7, s.Psn_Page);
            s.Psn_Page = 10;
            // Seven is kept as a page, while ten is replaced by zero.
            Assert.Equal(0, s.Psn_Page);
        }

        [Fact]
        public void SavedSettingsKeepTheRdsCountInSatelliteMode() {
            string file = Path.GetTempFileName();
            try {
                VirtualRdsSettings s = new VirtualRdsSettings();
                s.Satellite = true;
                s.RDSs_to_send = 4;
                s.AddSourceFile("second", "/tmp/b.txt");
                s.SaveToFile(file);
                VirtualRdsSettings loaded = VirtualRdsSettings.Load(file);
                Assert.Equal(4, loaded.RDSs_to_send);
                Assert.Equal("/tmp/b.txt", loaded.SourceFiles[0].Path);
            }
            finally {
                File.Delete(file);
            }
        }
    }
}
