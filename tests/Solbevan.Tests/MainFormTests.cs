/*
 * Drives MainForm on the one UI thread of Ui and then checks what the program left in the working
 * folder and the registry: setting.xml, the day's log, rds.txt and the VRDS passwords. The
 * collection attribute gives every test the shared WorkingFolder, and the constructor empties it,
 * so each test sees a first start. Helpers read passwords through RegEditor, raise a LinkLabel's
 * click by reflection and write a settings file before the form starts. A modal dialog is answered
 * by a Ui.WhenShown handler registered before the call that opens it, because that call blocks
 * until the dialog closes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Solbevan.Util.Common;
using Solbevan.Virtual_RDS;
using Xunit;

namespace Solbevan.Tests {
    /// <summary>
    /// Tests in this collection share the WorkingFolder fixture and do not run in parallel, since
    /// the program works in the process-wide current directory.
    /// </summary>
    [Collection("Working folder")]
    public class MainFormTests {
        private readonly WorkingFolder folder;

        public MainFormTests(WorkingFolder folder) {
            this.folder = folder;
            // xUnit builds a new instance for each test, so this clears the folder and the stored
            // passwords before every test.
            folder.Clear();
        }

        internal static RegEditor Registry() {
            RegEditor editor = new RegEditor();
            // The same HKEY_LOCAL_MACHINE key whose VRDS values the fixture saves, clears and puts
            // back.
            editor.KeyName = @"HKEY_LOCAL_MACHINE\" + WorkingFolder.RegistryKey;
            return editor;
        }

        internal static string Password(string name) {
            return Registry().ReadRegistryForPsswrd(name);
        }

        internal static void Click(LinkLabel link) {
            // OnLinkClicked is not public, so it is invoked by reflection with the label's first
            // link, which raises the same LinkClicked event a user click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        internal static void WriteSettings(Action<VirtualRdsSettings> change) {
            VirtualRdsSettings s = new VirtualRdsSettings();
            // One source file is added before the change runs, so a change that adds another
            // leaves two.
            s.AddSourceFile();
            change(s);
            // Passes a null path; the tests that use this start MainForm afterwards and expect it
            // to pick up these settings.
            s.SaveToFile(null);
        }

        [Fact]
        public void FirstStartCreatesSettingsLogTextFileAndDefaultPassword() {
            Ui.Run(() => {
                MainForm form = new MainForm();
                form.Show();
                // Lets the form handle its queued start-up messages before it closes.
                Application.DoEvents();
                form.Close();
            });
            Assert.True(File.Exists(folder.File("setting.xml")));
            // The log sits in the LOG subfolder and is named after today's date in yyyyMMdd form.
            string log = File.ReadAllText(folder.File(Path.Combine("LOG", "Virtual RDS " + DateTime.Today.ToString("yyyyMMdd") + ".log")));
            Assert.Contains("Virtual RDS started: ", log);
            Assert.Equal("There is no text to scroll", File.ReadAllText(folder.File("rds.txt")).Trim());
            Assert.Equal("?????", Password("VRDS1"));
        }

        [Theory]
        [InlineData("setting.xml", "<broken")]
        [InlineData("LOG", "not a folder")]
        public void StartGoesOnAfterTellingOfAnUnreadableSettingsFileOrLogFolder(string name, string content) {
            // Writes either unparsable XML as setting.xml or a plain file named LOG where a folder
            // is expected.
            File.WriteAllText(folder.File(name), content);
            Ui.Run(() => {
                // Closes whichever modal form shows first, which here is the message about the
                // unreadable file, so start-up can go on.
                Ui.WhenShown<Form>(box => box.Close());
                MainForm form = new MainForm();
                form.Show();
                form.Close();
            });
            Assert.Equal("?????", Password("VRDS1"));
            Assert.Single(VirtualRdsSettings.Load(folder.File("setting.xml")).SourceFiles);
        }

        [Fact]
        public void CheckingPsnClearsRtAndClosingSavesTheOptions() {
            Ui.Run(() => {
                MainForm form = new MainForm();
                form.Show();
                CheckBox psn = Ui.Find<CheckBox>(form, "PSNcheck"), rt = Ui.Find<CheckBox>(form, "RTcheck");
                Assert.True(rt.Checked);
                psn.Checked = true;
                // Checking PSN clears RT, so the two options never stay checked together.
                Assert.False(rt.Checked);
                Ui.Find<ComboBox>(form, "SelRotation").SelectedItem = 3;
                Ui.Find<ComboBox>(form, "SelBaudRate").SelectedItem = 115200;
                form.Close();
            });
            VirtualRdsSettings saved = VirtualRdsSettings.Load(folder.File("setting.xml"));
            Assert.True(saved.Psn);
            Assert.False(saved.Rt);
            Assert.Equal(3, saved.Rotation);
            Assert.Equal(115200, saved.ComSettings.BaudRate);
        }

        [Fact]
        public void PasswordButtonStoresTheTypedPasswordForTheSelectedRds() {
            // Satellite is set first because RDSs_to_send keeps values above one only in satellite
            // mode; the extra source file gives two, one for each RDS.
            WriteSettings(s => { s.Satellite = true; s.RDSs_to_send = 2; s.AddSourceFile(); });
            Ui.Run(() => {
                using (MainForm form = new MainForm()) {
                    form.Show();
                    TextBox box = Ui.Find<TextBox>(form, "PasswrdEditBox");
                    Button save = Ui.Find<Button>(form, "SaveButt");
                    Ui.Find<ComboBox>(form, "SelRDSNr").SelectedItem = 2;
                    box.Text = "ab123";
                    save.PerformClick();
                    // The second click with an empty box leaves VRDS2 as "ab123", as the
                    // assertions below show.
                    box.Text = "";
                    save.PerformClick();
                }
            });
            Assert.Equal("ab123", Password("VRDS2"));
            Assert.Equal("?????", Password("VRDS1"));
        }

        [Fact]
        public void FileButtonChoosesTheTextFileOfTheSelectedRds() {
            string chosen = folder.File("news.txt");
            File.WriteAllText(chosen, "News");
            Ui.Run(() => {
                MainForm form = new MainForm();
                form.Show();
                // Fills the open-file dialog: the editable ComboBox, matched by exact type, takes
                // the path, and the Open button accepts it.
                Ui.WhenShown<Form>(dlg => {
                    Button open = null;
                    foreach (Control c in dlg.Controls) {
                        if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle != ComboBoxStyle.DropDownList) c.Text = chosen;
                        if (c is Button && c.Text == "Open") open = (Button)c;
                    }
                    open.PerformClick();
                });
                // PerformClick blocks until the dialog closes, which is why the handler above is
                // registered first.
                Ui.Find<Button>(form, "OpenFileButt").PerformClick();
                form.Close();
            });
            Assert.Equal(chosen, VirtualRdsSettings.Load(folder.File("setting.xml")).SourceFiles[0].Path);
        }

        [Fact]
        public void ConfigEditsTheSettingsSavesThemAndRebuildsTheRdsList() {
            int listed = 0;
            Ui.Run(() => {
                using (MainForm form = new MainForm()) {
                    form.Show();
                    Ui.WhenShown<SetupForm>(dlg => {
                        // Properties are set through TypeDescriptor, the way the grid itself
                        // would, so the settings' setters run; Satellite comes first or three RDSs
                        // would be refused.
                        PropertyGrid grid = (PropertyGrid)dlg.Controls[0];
                        PropertyDescriptorCollection props = TypeDescriptor.GetProperties(grid.SelectedObject);
                        props["Satellite"].SetValue(grid.SelectedObject, true);
                        props["RDSs_to_send"].SetValue(grid.SelectedObject, 3);
                        dlg.Close();
                    });
                    Click(Ui.Find<LinkLabel>(form, "SetupLinkLbl"));
                    // Read after the setup dialog has returned, once the RDS list has been
                    // rebuilt.
                    listed = Ui.Find<ComboBox>(form, "SelRDSNr").Items.Count;
                }
            });
            Assert.Equal(3, listed);
            Assert.Equal(3, VirtualRdsSettings.Load(folder.File("setting.xml")).RDSs_to_send);
        }

        [Fact]
        public void PathsDialogShowsTheSourceFilesAndSaveWritesAnEditedPath() {
            string other = folder.File("other.txt"), shown = null;
            Ui.Run(() => {
                using (MainForm form = new MainForm()) {
                    form.Show();
                    Ui.WhenShown<ListSetupDlg<SourceFile>>(dlg => {
                        DataGridView grid = Ui.Find<DataGridView>(dlg, "ItemList");
                        shown = (string)grid.Rows[0].Cells["PathColumn"].Value;
                        // Editing goes through the cell's editing control, and EndEdit commits the
                        // text to the row before Save is clicked.
                        grid.CurrentCell = grid.Rows[0].Cells["PathColumn"];
                        grid.BeginEdit(true);
                        grid.EditingControl.Text = other;
                        grid.EndEdit();
                        Ui.Find<Button>(dlg, "Save").PerformClick();
                    });
                    Click(Ui.Find<LinkLabel>(form, "ViewPathsLink"));
                }
            });
            // The path shown is the default source file created at first start.
            Assert.Equal(Constants.DefaultSourcePath, shown);
            Assert.Equal(other, VirtualRdsSettings.Load(folder.File("setting.xml")).SourceFiles[0].Path);
        }
    }
}
