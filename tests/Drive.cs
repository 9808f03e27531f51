using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Drives the forms as a user does: their handlers, and a timer that answers the dialogs they open.
    /// </summary>
    static class Drive
    {
        public static readonly string Dir = Path.GetDirectoryName(typeof(Drive).Assembly.Location);
        public static readonly string Track = Path.Combine(Dir, "data", "tam-n11.mp3");

        public static object Get(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Call(object o, string handler, object sender = null, EventArgs e = null)
        {
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { sender, e ?? EventArgs.Empty });
        }

        /// <summary>
        /// Ticks or unticks a check box as a click does (under Mono, setting Checked raises no CheckStateChanged).
        /// </summary>
        public static void Toggle(CheckBox box)
        {
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// A file in a fresh temporary folder.
        /// </summary>
        public static string TempFile(string name, byte[] content)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, name), content);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// Runs act while a timer closes each message box, keeping its text, and hands every other
        /// dialog that opens to onDialog, outside the timer's tick.
        /// </summary>
        public static List<string> Answering(Action act, Action<Form> onDialog = null)
        {
            var said = new List<string>();
            var before = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var open = Application.OpenForms.Cast<Form>().Except(before).ToList();
                var boxes = open.Where(f => f.GetType().Name == "MessageBoxForm").ToList();
                foreach (Form box in boxes)
                {
                    said.Add((string)Get(box, "msgbox_text"));
                    box.Close();
                }
                // A dialog is handed on only while no message box is up, as a user can click it only then.
                if (boxes.Count > 0)
                {
                    return;
                }
                foreach (Form dialog in open.Where(f => f.Visible))
                {
                    dialog.BeginInvoke((Action)(() =>
                    {
                        if (!dialog.IsDisposed && dialog.Visible && !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm"))
                        {
                            (onDialog ?? (d => d.Close()))(dialog);
                        }
                    }));
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                timer.Dispose();
            }
            return said;
        }
    }
}
