/*
 * Round-trips sites through the File menu's Save and Open items, answering mono's file dialog by
 * timer with a path under the temp directory. One form writes the file and is disposed, then a
 * fresh form with a site of its own opens it. The second test opens a truncated file and checks
 * that the thrown exception leaves the sites in memory as they were.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WMbusConcentratorLocation.Tests
{
    public class PropertyFileTests
    {
        /// <summary>
        /// The answer is armed before the click, because the menu item blocks in the file dialog.
        /// </summary>
        static void Menu(Form1 form, string item, string title, string button, string path)
        {
            Ui.AnswerFileDialog(title, button, path);
            ToolStripMenuItem file = (ToolStripMenuItem)Ui.Find<MenuStrip>(form, "menuStrip1").Items["fileToolStripMenuItem"];
            file.DropDownItems[item].PerformClick();
        }

        [Fact]
        public void SaveThenOpenIntoAListedSiteBringsBackSitesMetersAndFlags()
        {
            string path = Path.Combine(Path.GetTempPath(), "roundtrip.prp");
            // Start from no file, so the lines read afterwards come from this save alone.
            File.Delete(path);
            using (Form1 form = Ui.Start())
            {
                Ui.AddSite(form, "North");
                Ui.Feed(form, "00000001", 10);
                Ui.Feed(form, "00000002", 20);
                Ui.Feed(form, "00000002", 21);
                Ui.AddSite(form, "South");
                Ui.Feed(form, "00000003", 30);
                Ui.Feed(form, "00000004", 40);
                form.excludeMeters["00000001"] = true;
                Menu(form, "saveToolStripMenuItem", "Save As", "Save", path);
            }
            // Site 0's meter 1 is 00000002, fed twice, hence count 2; the exclusion is written as
            // its own line.
            Assert.Contains("0.1.count=2", File.ReadAllLines(path));
            Assert.Contains("exclude=00000001", File.ReadAllLines(path));

            using (Form1 form = Ui.Start())
            {
                // Old is listed before opening, yet afterwards only North and South appear, so
                // opening replaces the sites in memory.
                Ui.AddSite(form, "Old");
                Menu(form, "openToolStripMenuItem", "Open", "Open", path);

                Assert.Equal(new[] { new object[] { "North", 2 }, new object[] { "South", 2 } }, Ui.Rows(form, "listSites"));
                // The grid shows North with the excluded 00000001 hidden, leaving 00000002 with
                // its last signal, 21.
                Assert.Equal(new object[] { "00000002", 21 }, Ui.Rows(form, "gridSite").Single().Take(2));
                Assert.Equal(new[] { "00000003", "00000004" }, form.data["South"].Select(s => s.serial));
                // Each serial read back has a flag, and only the one excluded before saving is
                // true.
                Assert.Equal(new[] { true, false, false, false }, new[] { "00000001", "00000002", "00000003", "00000004" }.Select(s => form.excludeMeters[s]));
                Assert.Equal(2, form.data["North"][1].count);
            }
        }

        [Fact]
        public void OpeningAnIncompleteFileKeepsTheSitesInMemory()
        {
            string path = Path.Combine(Path.GetTempPath(), "incomplete.prp");
            // The file promises one meter for the site but ends after its name.
            File.WriteAllLines(path, new[] { "siteCount=1", "0.meterCount=1", "0.name=Cut" });
            using (Form1 form = Ui.Start())
            {
                Ui.AddSite(form, "Old");
                Ui.Feed(form, "00000001", 10);
                // The failure surfaces through PerformClick. Old still takes the next packet, so
                // reading the bad file replaced nothing.
                Assert.ThrowsAny<System.Exception>(() => Menu(form, "openToolStripMenuItem", "Open", "Open", path));
                Ui.Feed(form, "00000002", 20);
                Assert.Equal(new[] { "00000001", "00000002" }, form.data["Old"].Select(s => s.serial));
            }
        }
    }
}
