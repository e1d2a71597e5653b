using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Solbevan.Tests {
    /// <summary>
    /// The program keeps its files in the current directory, which is process-wide: the tests that
    /// start the program share one working folder and run one after the other.
    /// </summary>
    [CollectionDefinition("Working folder")]
    public class WorkingFolderCollection : ICollectionFixture<WorkingFolder> {
    }

    public class WorkingFolder : IDisposable {
        public const string RegistryKey = @"Software\V2.0_VRDS";
        private readonly string previous = Directory.GetCurrentDirectory();
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "vrds-" + Guid.NewGuid().ToString("N"));

        private readonly Dictionary<string, object> stored = new Dictionary<string, object>();

        /// <summary>
        /// The passwords already stored on this machine are put back when the tests end.
        /// </summary>
        public WorkingFolder() {
            Directory.CreateDirectory(Path);
            Directory.SetCurrentDirectory(Path);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryKey)) {
                foreach (string name in key.GetValueNames()) {
                    if (name.StartsWith("VRDS")) stored[name] = key.GetValue(name);
                }
            }
        }

        /// <summary>
        /// Empties the folder and removes the stored passwords, as before a first start.
        /// </summary>
        public void Clear() {
            foreach (string dir in Directory.GetDirectories(Path)) Directory.Delete(dir, true);
            foreach (string file in Directory.GetFiles(Path)) System.IO.File.Delete(file);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryKey)) {
                foreach (string name in key.GetValueNames()) {
                    if (name.StartsWith("VRDS")) key.DeleteValue(name);
                }
            }
        }

        public string File(string name) {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose() {
            Directory.SetCurrentDirectory(previous);
            Clear();
            Directory.Delete(Path, true);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryKey)) {
                foreach (KeyValuePair<string, object> value in stored) key.SetValue(value.Key, value.Value);
            }
        }
    }

    /// <summary>
    /// Runs test code on one thread that owns every form, as the program has one UI thread.
    /// </summary>
    public static class Ui {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui() {
            Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action) {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            work.Add(() => {
                try { action(); } catch (Exception e) { error = e; } finally { done.Set(); }
            });
            Assert.True(done.WaitOne(120000), "the UI thread did not finish");
            if (error != null) throw new Exception("on the UI thread", error);
        }

        /// <summary>
        /// Pumps the UI thread's messages until the condition holds or the time runs out.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000) {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition()) {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static T Find<T>(Control parent, string name) where T : Control {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Acts on the modal dialog of type T once it shows, while it blocks the caller.
        /// </summary>
        public static void WhenShown<T>(Action<T> act) where T : Form {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate {
                foreach (Form f in Application.OpenForms) {
                    if (f is T && f.Modal) {
                        timer.Stop();
                        timer.Dispose();
                        act((T)f);
                        return;
                    }
                }
            };
            timer.Start();
        }
    }
}
