/*
 * Drives MainForm through its Connect button against a DeviceLine in the shared working folder and
 * checks the frames the application sends, with frame[1] the code and frame[2] the pointer. The
 * tests cover the login, forty scrolling station-name pages, the radiotext, a NACK to the
 * password, satellite mode with a password per device, a device with no password, a source file
 * deleted mid-send, and the serial link used directly. Tests in the Working folder collection
 * share one WorkingFolder and don't run in parallel with each other; the constructor empties it so
 * each test starts clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Solbevan.Util.DeviceLink;
using Solbevan.Virtual_RDS;
using Solbevan.Virtual_RDS.Properties;
using Xunit;

namespace Solbevan.Tests {
    [Collection("Working folder")]
    public class ConnectTests {
        const byte PassCode = 0x08, PsnPageCode = 0x1C, RtCode = 0x07;
        private readonly WorkingFolder folder;

        public ConnectTests(WorkingFolder folder) {
            this.folder = folder;
            folder.Clear();
        }

        [Fact]
        public void LocalModeLogsInThenSendsPagesAndRadiotextEachAcknowledged() {
            using (DeviceLine line = new DeviceLine(folder.Path)) {
                Ui.Run(() => {
                    MainForm form = new MainForm();
                    form.Show();
                    // Written before the first Connect click, so the pages and radiotext below
                    // carry this text.
                    File.WriteAllText(folder.File("rds.txt"), "Hello radio listeners");
                    Button connect = Ui.Find<Button>(form, "ConnectButt");
                    ComboBox port = Ui.Find<ComboBox>(form, "SelComPort");
                    connect.PerformClick();
                    byte[] login = line.Next();
                    Assert.Equal(PassCode, login[1]);
                    // No password is stored here, and the login carries ?????, the same data the
                    // no-password satellite test sees.
                    Assert.Equal("?????", DeviceLine.Data(login));
                    Assert.False(port.Enabled);

                    Assert.Equal(PassCode, line.Next()[1]);
                    List<string> pages = new List<string>();
                    // Forty page frames follow, with pointers 10 to 49. Each data part has three
                    // characters before the eight shown, and each page moves the text on by one
                    // character.
                    for (int i = 0; i < 40; i++) {
                        byte[] page = line.Next();
                        Assert.Equal(PsnPageCode, page[1]);
                        Assert.Equal(10 + i, page[2]);
                        pages.Add(DeviceLine.Data(page).Substring(3));
                    }
                    // For "Hello radio listeners", pages 0 to 2 are characters 0-7, 1-8 and 2-9:
                    // "Hello ra", "ello rad" and "llo radi".
                    Assert.Equal(new[] { "Hello ra", "ello rad", "llo radi" }, pages.GetRange(0, 3));
                    byte[] rt = line.Next();
                    Assert.Equal(RtCode, rt[1]);
                    // Radiotext uses pointer 4 and two characters, here 40, before the text, which
                    // is padded with spaces, hence TrimEnd.
                    Assert.Equal(4, rt[2]);
                    Assert.Equal("40Hello radio listeners", DeviceLine.Data(rt).TrimEnd());
                    Assert.True(Ui.WaitFor(() => Ui.Find<TextBox>(form, "Texttoscroll").Text
                        .StartsWith(Resources.Scroll_msg + "Hello radio listeners")));

                    // The second click disconnects and unlocks the port list. Drain empties the
                    // line, so the next frame read after reconnecting is the new login.
                    connect.PerformClick();
                    Assert.True(port.Enabled);
                    line.Drain();
                    connect.PerformClick();
                    Assert.Equal(PassCode, line.Next()[1]);
                    Assert.False(port.Enabled);
                    connect.PerformClick();
                    form.Close();
                });
            }
        }

        [Fact]
        public void NackToThePasswordIsLoggedAndNeverConnects() {
            using (DeviceLine line = new DeviceLine(folder.Path)) {
                // Answer decides the byte sent back to each frame: NACK to a password frame, ACK
                // to the rest.
                line.Answer = frame => frame[1] == PassCode ? DeviceLine.NACK : DeviceLine.ACK;
                // Starts true, so the assertion only passes if the port list was seen enabled
                // after the click.
                bool connected = true;
                Ui.Run(() => {
                    using (MainForm form = new MainForm()) {
                        form.Show();
                        Ui.Find<Button>(form, "ConnectButt").PerformClick();
                        connected = !Ui.Find<ComboBox>(form, "SelComPort").Enabled;
                    }
                });
                Assert.False(connected);
                // The first file in the LOG folder must hold the connection failure message
                // directly followed by the NACK message.
                string log = File.ReadAllText(Directory.GetFiles(folder.File("LOG"))[0]);
                Assert.Contains(Resources.ConnectionFail_msg + Resources.NACKreceived_msg, log);
            }
        }

        [Fact]
        public void SatelliteModeSendsEachPacketAfterItsOwnDevicesPassword() {
            File.WriteAllText(folder.File("one.txt"), "First station");
            File.WriteAllText(folder.File("two.txt"), "Second station");
            MainFormTests.WriteSettings(s => {
                s.Satellite = true;
                s.RDSs_to_send = 2;
                s.SourceFiles[0].Path = folder.File("one.txt");
                s.AddSourceFile("two", folder.File("two.txt"));
            });
            MainFormTests.Registry().WriteRegistryForPsswrd("VRDS1", "pass1");
            MainFormTests.Registry().WriteRegistryForPsswrd("VRDS2", "pass2");
            using (DeviceLine line = new DeviceLine(folder.Path)) {
                Ui.Run(() => {
                    MainForm form = new MainForm();
                    form.Show();
                    Button connect = Ui.Find<Button>(form, "ConnectButt");
                    connect.PerformClick();
                    // After this first login, each device's page is preceded by its own password,
                    // and every round moves the text one character, so "First st" is followed by
                    // "irst sta".
                    Assert.Equal("pass1", DeviceLine.Data(line.Next()));
                    string[] expected = { "pass1", "First st", "pass2", "Second s", "pass1", "irst sta", "pass2", "econd st" };
                    foreach (string e in expected) {
                        byte[] frame = line.Next();
                        string data = DeviceLine.Data(frame);
                        Assert.Equal(e, frame[1] == PassCode ? data : data.Substring(3));
                    }
                    byte[] f;
                    // Page frames are skipped up to the first radiotext, which belongs to device
                    // 1; device 2's password and radiotext follow it directly.
                    do { f = line.Next(); } while (f[1] != RtCode);
                    Assert.Equal("40First station", DeviceLine.Data(f).TrimEnd());
                    Assert.Equal("pass2", DeviceLine.Data(line.Next()));
                    Assert.Equal("40Second station", DeviceLine.Data(line.Next()).TrimEnd());
                    connect.PerformClick();
                    form.Close();
                });
            }
        }

        [Fact]
        public void SatelliteDeviceWithNoStoredPasswordIsLoggedAndSkipped() {
            File.WriteAllText(folder.File("one.txt"), "First station");
            MainFormTests.WriteSettings(s => {
                s.Satellite = true;
                s.SourceFiles[0].Path = folder.File("one.txt");
                s.AddSourceFile("two", folder.File("one.txt"));
            });
            using (DeviceLine line = new DeviceLine(folder.Path)) {
                Ui.Run(() => {
                    using (MainForm form = new MainForm()) {
                        form.Show();
                        // As CONFIG does after the start stored a password for RDS 1 alone.
                        ((IMainForm)form).Setting.RDSs_to_send = 2;
                        Ui.Find<Button>(form, "ConnectButt").PerformClick();
                        // The first frame is skipped; after it every password frame carries ?????,
                        // and the log must report both the unread password and the failed
                        // connection.
                        line.Next();
                        foreach (string e in new[] { "?????", "First st", "?????", "irst sta" }) {
                            byte[] frame = line.Next();
                            Assert.Equal(e, frame[1] == PassCode ? DeviceLine.Data(frame) : DeviceLine.Data(frame).Substring(3));
                        }
                        Ui.Find<Button>(form, "ConnectButt").PerformClick();
                    }
                });
                string log = File.ReadAllText(Directory.GetFiles(folder.File("LOG"))[0]);
                Assert.Contains(Resources.PasswordNotRead_msg, log);
                Assert.Contains(Resources.ConnectionFail_msg, log);
            }
        }

        [Fact]
        public void SourceFileLostWhileSendingIsReportedAndDisconnects() {
            using (DeviceLine line = new DeviceLine(folder.Path)) {
                Ui.Run(() => {
                    using (MainForm form = new MainForm()) {
                        form.Show();
                        ((IMainForm)form).Setting.Read_Interval = 0;
                        ComboBox port = Ui.Find<ComboBox>(form, "SelComPort");
                        Ui.Find<Button>(form, "ConnectButt").PerformClick();
                        line.Next();
                        line.Next();
                        // The source file is removed after the first two frames. The dialog that
                        // reports it is closed on its own thread, and the re-enabled port list
                        // shows that the link was dropped.
                        File.Delete(folder.File("rds.txt"));
                        Ui.WhenShown<Form>(box => box.Invoke((MethodInvoker)box.Close));
                        Assert.True(Ui.WaitFor(() => port.Enabled));
                    }
                });
                Assert.Contains(Resources.RdsFileNotRead_1_msg, File.ReadAllText(Directory.GetFiles(folder.File("LOG"))[0]));
            }
        }

        [Fact]
        public void SerialLinkReceivesTextAndBinaryData() {
            using (DeviceLine line = new DeviceLine(folder.Path)) {
                SerialPortParameters p = new SerialPortParameters();
                ReceivedDataEventArgs got = null;
                ManualResetEvent arrived = new ManualResetEvent(false);
                ReceivedEventHandler keep = delegate(object sender, ReceivedDataEventArgs e) { got = e; arrived.Set(); };

                IDeviceLink link = LinkFactory.CreateLink(p);
                link.Received += keep;
                link.Open();
                // Sends bytes 7 to 12: STX, the password code, pointer 0, 'A', ETX and the
                // checksum 0x48, which is 02^08^00^41^03. The line decodes the data as "A".
                link.Send(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0x02, PassCode, 0, 0x41, 0x03, 0x48 }, 7, 6);
                Assert.Equal("A", DeviceLine.Data(line.Next()));
                // Offset 2 plus count 3 overruns the four-byte buffer.
                Assert.Throws<ArgumentException>(() => link.Send(new byte[4], 2, 3));
                Assert.True(arrived.WaitOne(5000));
                // The ACK byte 0x06 that the line sent back arrives as text.
                Assert.Equal("\u0006", got.Data);
                arrived.Reset();
                // 0xE9 must come back as é, so this byte is not lost to 7-bit ASCII decoding.
                line.Write(0x41, 0xE9);
                Assert.True(arrived.WaitOne(5000));
                Assert.Equal("A\u00e9", got.Data);
                link.Close();
                link.Open();
                link.Close();
                Assert.Throws<InvalidOperationException>(() => link.Send("x"));

                // With ReadBinaryData set, the event carries no text; the bytes come through
                // RecivedData instead.
                p.ReadBinaryData = true;
                link = LinkFactory.CreateLink(p);
                link.Received += keep;
                arrived.Reset();
                link.Open();
                line.Write(1, 2, 3);
                Assert.True(arrived.WaitOne(5000));
                Assert.Null(got.Data);
                Assert.Equal(3, got.RecivedData.BytesToRead);
                Assert.Equal(new byte[] { 1, 2, 3 }, new List<byte>(got.RecivedData.DataBuf).GetRange(0, 3));
                link.Close();
            }
        }
    }
}
