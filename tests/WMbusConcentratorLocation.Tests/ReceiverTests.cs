/*
 * Runs the serial reader end to end. Each test starts stubs/receiver.py as a child process bound
 * to a device path and writes "serial signal" lines to its standard input. It then pumps messages
 * until the main window's grids show the packets. Closing a child's input stands for unplugging
 * its receiver. The tests cover Start and Stop, a port that fails to open while another is read,
 * switching ports during reading, and Start with no site.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WMbusConcentratorLocation.Tests
{
    /// <summary>
    /// Reads frames from stubs/receiver.py through mono's SerialPort; the test run preloads
    /// stubs/modemlines.so (see the README), and linking the port in /dev needs root.
    /// </summary>
    public class ReceiverTests
    {
        /// <summary>
        /// Both tests bind the same paths, which works only because Ui's assembly attribute turns
        /// off parallel test runs.
        /// </summary>
        const string PortPath = "/dev/ttyUSB7", OtherPortPath = "/dev/ttyUSB8";

        static Process StartReceiver(string path)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary's directory until it finds the folder that holds
            // stubs/receiver.py.
            while (!File.Exists(Path.Combine(dir, "stubs", "receiver.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            // -u keeps Python's output unbuffered; the device path is the stub's only argument.
            ProcessStartInfo info = new ProcessStartInfo("python3", "-u " + Path.Combine(dir, "stubs", "receiver.py") + " " + path);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            Process receiver = Process.Start(info);
            // Waits until the stub has created the device path, so the form can select and open
            // it.
            Ui.WaitFor(() => File.Exists(path));
            return receiver;
        }

        static void Unplug(Process receiver)
        {
            // Closing input is the unplug signal; waiting for exit ensures the port is gone before
            // the test goes on.
            receiver.StandardInput.Close();
            receiver.WaitForExit();
        }

        [Fact]
        public void StartReadsEachMeterOnceAndStopEndsReading()
        {
            Process receiver = StartReceiver(PortPath);
            try
            {
                using (Form1 form = Ui.Start())
                {
                    // The port is chosen before Start, which is what Start reads from.
                    Ui.Find<ComboBox>(form, "comPorts").SelectedItem = PortPath;
                    Ui.AddSite(form, "Roof");
                    Button start = Ui.Find<Button>(form, "buttonStart");
                    start.PerformClick();
                    Assert.Equal("Stop", start.Text);

                    // Two lines in one write must still give two meters. A repeated 12345678 then
                    // raises its count in column 3 to 2 and its signal to 180.
                    receiver.StandardInput.Write("12345678 200\n00000042 99\n");
                    receiver.StandardInput.Flush();
                    Ui.WaitFor(() => Ui.Rows(form, "gridSite").Length == 2);
                    receiver.StandardInput.WriteLine("12345678 180");
                    receiver.StandardInput.Flush();
                    Ui.WaitFor(() => 2.Equals(Ui.Rows(form, "gridSite")[0][3]));

                    object[][] rows = Ui.Rows(form, "gridSite");
                    Assert.Equal(new object[] { "12345678", 180 }, rows[0].Take(2));
                    Assert.Equal(new object[] { "00000042", 99, 1 }, new[] { 0, 1, 3 }.Select(c => rows[1][c]));
                    // listSites' second column counts Roof's meters, 2.
                    Assert.Equal(2, Ui.Rows(form, "listSites")[0][1]);

                    // While the UI thread is busy, as in Save or Open, a packet waits for it and
                    // leaves the site's list alone.
                    receiver.StandardInput.WriteLine("00000099 50");
                    receiver.StandardInput.Flush();
                    // Sleeping blocks the UI thread without pumping, so the new packet cannot
                    // reach Roof's list yet; once WaitFor pumps, the third row appears.
                    System.Threading.Thread.Sleep(600);
                    Assert.Equal(2, form.data["Roof"].Count);
                    Ui.WaitFor(() => Ui.Rows(form, "gridSite").Length == 3);

                    // After Stop, a line written during 500 ms of pumping adds no row.
                    start.PerformClick();
                    Assert.Equal("Start", start.Text);
                    receiver.StandardInput.WriteLine("00000077 5");
                    receiver.StandardInput.Flush();
                    Stopwatch watch = Stopwatch.StartNew();
                    Ui.WaitFor(() => watch.ElapsedMilliseconds > 500);
                    Assert.Equal(3, Ui.Rows(form, "gridSite").Length);
                }
            }
            finally
            {
                // Unplugging in finally ends the stub even when an assertion fails.
                Unplug(receiver);
            }
        }

        [Fact]
        public void UnpluggedReceiversLeaveReadingIdleUntilAPortOpens()
        {
            Process receiver = StartReceiver(PortPath), other = StartReceiver(OtherPortPath);
            try
            {
                using (Form1 form = Ui.Start())
                {
                    ComboBox ports = Ui.Find<ComboBox>(form, "comPorts");
                    ports.SelectedItem = PortPath;
                    Ui.AddSite(form, "Roof");
                    Button start = Ui.Find<Button>(form, "buttonStart");
                    start.PerformClick();
                    receiver.StandardInput.WriteLine("12345678 200");
                    receiver.StandardInput.Flush();
                    Ui.WaitFor(() => Ui.Rows(form, "gridSite").Length == 1);
                    // The other receiver is unplugged, so its port fails to open while this one's
                    // stream is open.
                    Unplug(other);

                    // Selecting the unplugged port while reading must show an error; a second of
                    // pumping lets the box appear and be answered.
                    Stopwatch watch = Stopwatch.StartNew();
                    Assert.NotNull(Ui.ErrorShownBy(() =>
                    {
                        ports.SelectedItem = OtherPortPath;
                        Ui.WaitFor(() => watch.ElapsedMilliseconds > 1000);
                    }));
                    // Under 500 ms of CPU over an idle second shows that the reader waits after
                    // the failed open rather than retrying in a loop.
                    TimeSpan cpu = Process.GetCurrentProcess().TotalProcessorTime;
                    System.Threading.Thread.Sleep(1000);
                    Assert.True(Process.GetCurrentProcess().TotalProcessorTime - cpu < TimeSpan.FromMilliseconds(500), "reading spins");

                    // With the other stub back, switching to PortPath resumes reading there, and
                    // 12345678 reaches count 2.
                    other = StartReceiver(OtherPortPath);
                    ports.SelectedItem = PortPath;
                    receiver.StandardInput.WriteLine("12345678 180");
                    receiver.StandardInput.Flush();
                    Ui.WaitFor(() => 2.Equals(Ui.Rows(form, "gridSite")[0][3]));

                    // The receiver that is read is unplugged: its stream ends.
                    Unplug(receiver);
                    // After the read receiver's stream ends, selecting the other port picks up its
                    // packet as a second row.
                    ports.SelectedItem = OtherPortPath;
                    other.StandardInput.WriteLine("00000042 99");
                    other.StandardInput.Flush();
                    Ui.WaitFor(() => Ui.Rows(form, "gridSite").Length == 2);
                    // Stop before the form is disposed.
                    start.PerformClick();
                }
            }
            finally
            {
                Unplug(receiver);
                Unplug(other);
            }
        }

        [Fact]
        public void StartWithoutASiteShowsAnErrorAndDoesNotStart()
        {
            using (Form1 form = Ui.Start())
            {
                Button start = Ui.Find<Button>(form, "buttonStart");
                // With no site, Start shows an error and its text stays "Start", so reading never
                // began.
                Assert.Equal("Please add a site first", Ui.ErrorShownBy(start.PerformClick));
                Assert.Equal("Start", start.Text);
            }
        }
    }
}
