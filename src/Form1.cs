/*
 * Records meter packets read from a serial port into per-site lists and shows them in grids. A
 * thread-pool worker, ReadDevice, polls the run and changeCOM flags that UI handlers set. It
 * splits the incoming bytes into length-prefixed packets and passes each one to Interpret on the
 * UI thread through Invoke. Interpret updates or appends an entry in currSite, which is the list
 * stored in data for the selected site, and mirrors the change into gridSite. Save and Open write
 * and read data and excludeMeters as key=value lines, and loadSite rebuilds gridSite from
 * currSite, leaving out meters flagged true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace WMbusConcentratorLocation
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Lookup table for bytes2Hex, indexed by a nibble from 0 to 15, which gives uppercase
        /// digits.
        /// </summary>
        private static char[] HEX_NUMBERS = "0123456789ABCDEF".ToCharArray();

        /// <summary>
        /// Set on the UI thread and read by the ReadDevice worker; volatile makes each new value
        /// visible to the worker's loop without locking. The worker clears changeCOM once it has
        /// acted on it.
        /// </summary>
        private volatile bool changeCOM = false, run = false;
        /// <summary>
        /// Maps each site name to its meter list. Names are unique because buttonAddSite rejects a
        /// name already in listSites. Open replaces the whole dictionary.
        /// </summary>
        public Dictionary<string, List<Site>> data = new Dictionary<string, List<Site>>();
        /// <summary>
        /// The same list object as one entry in data, so Interpret's additions land in the stored
        /// session directly.
        /// </summary>
        private List<Site> currSite;
        /// <summary>
        /// Port name the worker opens when it sees changeCOM; it is written before changeCOM, so
        /// the worker reads the new name.
        /// </summary>
        private String comPort;
        /// <summary>
        /// Signatures that match gridRowAdd and gridRowUpdate, so those methods can be passed to
        /// Invoke.
        /// </summary>
        private delegate void gridRowAddCallback(Control c, String col1, int col2, string col3, int col4);
        private delegate void gridRowUpdateCallback(Control c, int row, int col2, string col3, int col4);
        /// <summary>
        /// Serial mapped to true when excluded. A serial that is missing counts as shown. Interpret
        /// adds every new serial as false, and Open merges the file's flags into this dictionary.
        /// </summary>
        public Dictionary<string, bool> excludeMeters = new Dictionary<string, bool>();

        private FormInEx formInEx;
        private FormBestLocations formBest;

        /// <summary>
        /// Set in Form1_Load; other forms read data and excludeMeters through it.
        /// </summary>
        public static Form1 global;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting CurrentCell to the new row raises SelectionChanged, so
        /// listSites_SelectionChanged loads the new, empty site into gridSite.
        /// </summary>
        private void buttonAddSite_Click(object sender, EventArgs e)
        {
            string site = textSite.Text;
            // Only an empty name is rejected; a name of spaces passes.
            if (site.Length == 0)
            {
                MessageBox.Show(this, "Please enter the location name", "Error");
                textSite.Focus();
                return;
            }
            foreach (DataGridViewRow row in listSites.Rows)
            {
                // string.Equals compares case-sensitively, so "North" and "north" are both
                // accepted.
                if (row.Cells[0].Value != null && row.Cells[0].Value.Equals(site))
                {
                    MessageBox.Show(this, "This site is already contained", "Error");
                    textSite.Focus();
                    return;
                }
            }
            // The same list object goes into data and into currSite, so packets recorded later are
            // kept for saving.
            data[site] = currSite = new List<Site>();
            listSites.Rows.Add(new object[] { site, 0 });
            textSite.Text = "";
            listSites.CurrentCell = listSites.Rows[listSites.Rows.Count - 1].Cells[0];
        }


        void Form1_Load(object sender, EventArgs e)
        {
            global = this;
            formInEx = new FormInEx();
            formBest = new FormBestLocations();

            // Ports are listed once, when the form loads.
            comPorts.Items.AddRange(SerialPort.GetPortNames());

            // Queued once for the life of the form; the worker idles until run is set.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ReadDevice));

            listSites.Columns[0].Width = 110;
            listSites.Columns[1].Width = 40;
        }

        public static string bytes2Hex(byte[] bytes)
        {
            // Two characters per byte, high nibble first; for example, { 0x2F, 0x0A } becomes
            // "2F0A".
            return bytes2Hex(bytes, 0, bytes.Length);
        }

        public static string bytes2Hex(byte[] bytes, int off, int len)
        {
            // len << 1 is len * 2; off + len must stay within bytes, or indexing throws.
            char[] c = new char[len << 1];
            int b;
            int j = 0;
            for (int i = 0; i < len; i++)
            {
                b = bytes[i + off];
                c[j++] = HEX_NUMBERS[b >> 4];
                c[j++] = HEX_NUMBERS[b & 15];
            }
            return new String(c);
        }

        /// <summary>
        /// Runs through Invoke; the selected site's Count cell shows the number of grid rows, which
        /// is the number of meters not excluded.
        /// </summary>
        void gridRowAdd(Control c, String col1, int col2, string col3, int col4)
        {
            gridSite.Rows.Add(new object[] { col1, col2, col3, col4 });
            listSites.SelectedRows[0].Cells[1].Value = gridSite.Rows.Count;
        }

        /// <summary>
        /// row is the grid index that Interpret computed, which skips excluded meters.
        /// </summary>
        void gridRowUpdate(Control c, int row, int col2, string col3, int col4)
        {
            gridSite.Rows[row].Cells[1].Value = col2;
            gridSite.Rows[row].Cells[2].Value = col3;
            gridSite.Rows[row].Cells[3].Value = col4;
            listSites.SelectedRows[0].Cells[1].Value = gridSite.Rows.Count;
        }

        /// <summary>
        /// Runs on the UI thread: ReadDevice hands each packet over through Invoke, so the lists are
        /// never changed while a menu or dialog reads them.
        /// </summary>
        void Interpret(byte[] packet, int len)
        {
            // Bytes 6, 5, 4, 3 are taken in that reverse order; for example, packet[3..6] = 78 56
            // 34 12 gives "12345678".
            string serial = 
                bytes2Hex(packet, 6, 1) + 
                bytes2Hex(packet, 5, 1) +
                bytes2Hex(packet, 4, 1) +
                bytes2Hex(packet, 3, 1);
            // Excluded meters are dropped before they are counted or timed.
            if (excludeMeters.ContainsKey(serial) && excludeMeters[serial])
                return;
            // The last byte of the packet is the signal value, from 0 to 255.
            int rssi = packet[len - 1];
            // Formatted in the current culture; it is stored and saved as text.
            string now = DateTime.Now.ToShortTimeString();

            // Until a site has been made current, packets are dropped.
            if (currSite != null)
            {
                // Linear search by serial; a serial appears at most once per site, because a new
                // one is appended only when the search fails.
                for (int i = 0; i < currSite.Count; i++)
                {
                    if (currSite[i].serial == serial)
                    {
                        currSite[i].count++;
                        currSite[i].time = now;
                        currSite[i].signal = rssi;
                        // loadSite leaves excluded meters out of the grid, so the meter's row is
                        // the number of shown meters listed before it.
                        int row = currSite.Take(i).Count(s => !excludeMeters.ContainsKey(s.serial) || !excludeMeters[s.serial]);
                        // Interpret already runs on the UI thread, so this Invoke runs
                        // gridRowUpdate directly.
                        Invoke(new gridRowUpdateCallback(gridRowUpdate), new object[] { gridSite, row, rssi, now, currSite[i].count });
                        return;
                    }
                }
                Site site = new Site();
                site.serial = serial;
                site.time = now;
                site.signal = rssi;
                site.count = 1;
                currSite.Add(site);
                Invoke(new gridRowAddCallback(gridRowAdd), new object[] { gridSite, site.serial, site.signal, site.time, site.count });
                // Recording the new serial as included puts it on the include line when the
                // session is saved.
                excludeMeters[serial] = false;
            }
        }

        /// <summary>
        /// Reads byte by byte in a two-state frame: in state 0 a byte is the packet length, and in
        /// state 1 bytes are stored until pos reaches that length. For example, 03 AA BB CC calls
        /// Interpret with AA BB CC and length 3. A length byte is at most 255, which fits the
        /// 256-byte buffer.
        /// </summary>
        private void ReadDevice(object stateInfo)
        {
            SerialPort port = null;
            Stream stream = null;
            int state = 0;
            int length = 0;
            byte[] packet = new byte[256];
            int pos = 0;

            while (true)
            {
                try
                {
                    if (!run)
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    // A port change takes effect only while run is set, so a port chosen while
                    // stopped opens on Start.
                    if (changeCOM)
                    {
                        changeCOM = false;
                        if (port != null)
                        {
                            // Closes the old port before opening the new one, so a port that is
                            // chosen again can be reopened. Its stream goes with it, so a new port
                            // that fails to open leaves the loop idle, not reading a closed stream.
                            port.Close();
                            stream = null;
                        }
                        // 19200 baud, no parity, 8 data bits, one stop bit.
                        port = new SerialPort(comPort, 19200, Parity.None, 8, StopBits.One);
                        port.Open();
                        stream = port.BaseStream;
                        // A read that waits longer than 100 ms throws, and the inner catch resets
                        // framing, so a pause inside a packet discards the partial packet.
                        stream.ReadTimeout = 100;
                    }
                    if (stream == null)
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    try
                    {
                        int b = stream.ReadByte();
                        // End of stream, as when the receiver is unplugged, drops the stream, so
                        // the loop idles until a port is chosen again.
                        if (b == -1)
                        {
                            stream = null;
                            continue;
                        }

                        switch (state)
                        {
                            case 0:
                                length = b;
                                state = 1;
                                break;
                            case 1:
                                packet[pos++] = (byte)b;
                                if (pos == length)
                                {
                                    state = 0;
                                    // Invoke blocks the worker until Interpret returns, so the
                                    // shared packet buffer is not overwritten while it is being
                                    // read.
                                    Invoke(new Action<byte[], int>(Interpret), new object[] { packet, length });
                                    length = 0;
                                    pos = 0;
                                }
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        // After a timeout or read error, the next byte is taken as a new length.
                        state = 0;
                        length = 0;
                        pos = 0;
                    }
                }
                catch (Exception e)
                {
                    // Only choosing a port fails here; the message says why it could not be opened.
                    BeginInvoke(new Action(() => MessageBox.Show(this, e.Message, "Error")));
                }
            }
        }

        /// <summary>
        /// Builds a new data dictionary from the file, shows every site in listSites, and loads the
        /// first one. A missing key or a number that does not parse throws.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog file = new OpenFileDialog();
            file.DefaultExt = "prp";
            file.Filter = "Property Files (*.prp)|*.prp";
            file.AddExtension = true;
            if (file.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // Sites are read into a new dictionary that replaces data only once the whole file has
            // been read, but excludeMeters is merged rather than cleared, so flags from the earlier
            // session remain.
            Dictionary<string, List<Site>> sites = new Dictionary<string, List<Site>>();
            Dictionary<string, string> properties = new Dictionary<string, string>();
            foreach (string s in File.ReadAllLines(file.FileName))
            {
                // Splits each line at its first '=', so "0.name=a=b" gives the key "0.name" and
                // the value "a=b". A repeated key makes Add throw.
                properties.Add(s.Split('=')[0], string.Join("=", s.Split('=').Skip(1).ToArray()));
            }
            int count = Int32.Parse(properties["siteCount"]);
            
            bool dontExist = false;
            // Both keys are needed. Without them, every loaded serial not already known is added
            // as included.
            if (properties.ContainsKey("exclude") && properties.ContainsKey("include"))
            {
                string[] ex = properties["exclude"].Split(',');
                string[] inc = properties["include"].Split(',');
                foreach (string s in ex)
                {
                    excludeMeters[s] = true;
                }
                // Include is applied after exclude, so a serial on both lines ends up included.
                foreach (string s in inc)
                {
                    excludeMeters[s] = false;
                }
            }
            else
            {
                dontExist = true;
            }


            for (int i = 0; i < count; i++)
            {
                // Keys are indexed from 0 to siteCount - 1, as saveToolStripMenuItem_Click writes
                // them.
                int meterCount = Int32.Parse(properties[i + ".meterCount"]);

                List<Site> list = new List<Site>();
                for (int j = 0; j < meterCount; j++)
                {
                    Site site = new Site();
                    site.serial = properties[i + "." + j + ".serial"];
                    site.signal = Int32.Parse(properties[i + "." + j + ".signal"]);
                    site.time = properties[i+"."+j+".time"];
                    site.count = Int32.Parse(properties[i + "." + j + ".count"]);
                    list.Add(site);
                    if (dontExist && !excludeMeters.ContainsKey(site.serial))
                    {
                        excludeMeters.Add(site.serial, false);
                    }
                }
                sites[properties[i + ".name"]] = list;
            }
            
            data = sites;
            listSites.Rows.Clear();
            foreach (KeyValuePair<string, List<Site>> p in data)
            {
                listSites.Rows.Add(new object[] { p.Key, p.Value.Count });
            }
            // Shows the first site; a file with siteCount=0 leaves no site to show.
            if (listSites.Rows.Count > 0)
                loadSite(listSites.Rows[0].Cells[0].Value.ToString());
        }

        /// <summary>
        /// With a name, makes that site's list current and moves listSites to its row. With null,
        /// it keeps currSite. The name must be a key in data. Either way, the grid is rebuilt from
        /// currSite without the excluded meters.
        /// </summary>
        public void loadSite(string site)
        {

            if (site != null)
            {
                currSite = data[site];

                foreach (DataGridViewRow row in listSites.Rows)
                {
                    // Mono raises SelectionChanged again for the cell that is already current.
                    if (row.Cells[0].Value.Equals(site) && listSites.CurrentCell != row.Cells[0])
                    {
                        listSites.CurrentCell = row.Cells[0];
                    }
                }
            }
            // Clearing before refilling keeps grid rows in step with the indices that Interpret
            // computes.
            gridSite.Rows.Clear();
            foreach (Site s in currSite)
            {
                if (!excludeMeters.ContainsKey(s.serial) || !excludeMeters[s.serial])
                    gridSite.Rows.Add(new object[] { s.serial, s.signal, s.time, s.count });
            }
        }

        /// <summary>
        /// Writes the layout that Open reads: siteCount, then each site's meterCount, name, and
        /// four keys per meter, then the exclude and include lists. For example, a site "A" with
        /// one meter gives "0.meterCount=1", "0.name=A", "0.0.serial=…".
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog file = new SaveFileDialog();
            file.DefaultExt = "prp";
            file.Filter = "Property Files (*.prp)|*.prp";
            file.AddExtension = true;
            if (file.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            StreamWriter writer = new StreamWriter(file.FileName);
            writer.WriteLine("siteCount=" + data.Count);
            int idx = 0;
            foreach (KeyValuePair<string, List<Site>> p in data)
            {
                List<Site> list = p.Value;
                writer.WriteLine(idx + ".meterCount=" + list.Count);
                writer.WriteLine(idx + ".name=" + p.Key);
                int j = 0;
                foreach (Site site in list)
                {
                    writer.WriteLine(idx + "." + j + ".serial=" + site.serial);
                    writer.WriteLine(idx + "." + j + ".signal=" + site.signal);
                    writer.WriteLine(idx + "." + j + ".time=" + site.time);
                    writer.WriteLine(idx + "." + j + ".count=" + site.count);
                    j++;
                }
                idx++;
            }

            // Each serial gets a leading comma, and the first comma is removed afterwards: ",a,b"
            // becomes "a,b".
            string ex = "", inc = "";
            foreach (KeyValuePair<string, bool> p in excludeMeters)
            {
                if (p.Value)
                {
                    ex += "," + p.Key;
                }
                else
                {
                    inc += "," + p.Key;
                }
            }
            if (ex.Length > 0) ex = ex.Substring(1);
            if (inc.Length > 0) inc = inc.Substring(1);

            writer.WriteLine("exclude=" + ex);
            writer.WriteLine("include=" + inc);

            // Closing flushes the buffered lines to the file.
            writer.Close();
        }

        private void comPorts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The name is stored before the flag, so the worker never opens a stale port name.
            comPort = comPorts.Text;
            changeCOM = true;
        }

        private void listSites_SelectionChanged(object sender, EventArgs e)
        {
            // Mono raises this with no selection when rows are cleared, and before a new row's
            // values are set.
            if (listSites.SelectedCells.Count == 0 || listSites.SelectedCells[0].Value == null)
                return;
            loadSite(listSites.SelectedCells[0].Value.ToString());
        }

        /// <summary>
        /// Only toggles run; stopping leaves the port open and keeps framing state, and starting
        /// again needs at least one site row.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            if (listSites.Rows.Count == 0) {
                MessageBox.Show(this, "Please add a site first", "Error");
                return;
            }
            run = !run;
            buttonStart.Text = run ? "Stop" : "Start";
        }

        private void buttonBestLocation_Click(object sender, EventArgs e)
        {
            // Both dialogs are created once in Form1_Load and reused each time.
            formBest.ShowIt();
        }

        private void buttonExcludedMeters_Click(object sender, EventArgs e)
        {
            formInEx.ShowIt();
        }
    }
}
