using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WMbusConcentratorLocation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WMbusConcentratorLocation.Tests
{
    /// <summary>
    /// Drives the program's windows from a test: finds controls by name, answers modal dialogs and
    /// hands packets to Form1 as the reader thread does.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Shows a new main window, which makes itself Form1.global on Load.
        /// </summary>
        public static Form1 Start()
        {
            Form1 form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static void AddSite(Form1 form, string name)
        {
            Find<TextBox>(form, "textSite").Text = name;
            Find<Button>(form, "buttonAddSite").PerformClick();
        }

        public static object[][] Rows(Form form, string grid)
        {
            return Find<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()).ToArray();
        }

        /// <summary>
        /// Runs answer on the open form titled title as soon as it shows, from a timer that ticks
        /// inside the modal loop of the call that follows.
        /// </summary>
        public static void WhenShown(string title, Action<Form> answer)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible);
                if (shown != null)
                {
                    timer.Dispose();
                    answer(shown);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the message box titled "Error" that action shows, and returns its text, which
        /// mono's message box keeps in its field msgbox_text.
        /// </summary>
        public static string ErrorShownBy(Action action)
        {
            string message = null;
            WhenShown("Error", box =>
            {
                message = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
            });
            action();
            return message;
        }

        /// <summary>
        /// Answers mono's file dialog: the file name box is the ComboBox with no text.
        /// </summary>
        public static void AnswerFileDialog(string title, string button, string path)
        {
            WhenShown(title, dialog =>
            {
                All<ComboBox>(dialog).First(c => c.Text == "").Text = path;
                All<Button>(dialog).First(b => b.Text == button).PerformClick();
            });
        }

        static T[] All<T>(Control parent) where T : Control
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All<T>(c))).OfType<T>().ToArray();
        }

        /// <summary>
        /// Hands Interpret one receiver frame body for serial (eight BCD digits) and signal.
        /// </summary>
        public static void Feed(Form1 form, string serial, int signal)
        {
            byte[] packet = { 0x44, 0x2d, 0x2c, 0, 0, 0, 0, 0x01, 0x07, 0x7a, (byte)signal };
            for (int i = 0; i < 4; i++)
                packet[3 + i] = Convert.ToByte(serial.Substring(6 - 2 * i, 2), 16);
            typeof(Form1).GetMethod("Interpret", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { packet, packet.Length });
        }

        /// <summary>
        /// Pumps the UI thread's messages until done holds, or fails after ten seconds.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
