using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests {
    /// <summary>
    /// The program's tests share one thread of windows and a fresh configuration folder
    /// (solvivo.xml and the user settings), and the DMS stand-in.
    /// </summary>
    public class ProgramFixture : DmsFixture {
        public ProgramFixture() {
            string home = Path.Combine(Path.GetTempPath(), "pelrolix-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, "data"));
        }

        /// <summary>
        /// Runs the action and closes each message box it opens, returning their texts.
        /// </summary>
        public static List<string> Boxes(Action action) {
            List<string> boxes = new List<string>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) {
                    boxes.Add(box.Text + "|" + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            try {
                action();
            } finally {
                timer.Dispose();
            }
            return boxes;
        }

        /// <summary>
        /// Runs open, drives the first visible window of type T that it shows (drive must close a
        /// modal one) and closes each message box, returning their texts.
        /// </summary>
        public static List<string> Drive<T>(Action open, Action<T> drive) where T : Form {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                drive(form);
            };
            timer.Start();
            try {
                return Boxes(() => {
                    open();
                    while (timer.Enabled)
                        Application.DoEvents();
                });
            } finally {
                timer.Dispose();
            }
        }

        public static T Field<T>(object o, string name) {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Click(object form, string button) {
            Field<Button>(form, button).PerformClick();
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> {
    }
}
