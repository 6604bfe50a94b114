/*
 * Drives the main window directly: its title and icon at start, adding sites through textSite and
 * buttonAddSite, and changing the current site by moving listSites' current cell. A fed packet is
 * stored under whichever site is current, so the tests check which list in Form1.data grows.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WMbusConcentratorLocation.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartShowsTheMainWindowWithItsIcon()
        {
            using (Form1 form = Ui.Start())
            {
                Assert.True(form.Visible);
                Assert.Equal("WMbus Concentrator Location v3", form.Text);
                // The expected icon comes from Form1's own resources; only its size is compared,
                // since Icon instances do not compare by value.
                Icon icon = (Icon)new ComponentResourceManager(typeof(Form1)).GetObject("$this.Icon");
                Assert.Equal(icon.Size, form.Icon.Size);
            }
        }

        [Fact]
        public void AddSiteListsANewNameOnceAndRefusesEmptyAndRepeatedNames()
        {
            using (Form1 form = Ui.Start())
            {
                Ui.AddSite(form, "Roof");
                // A new site shows its name and a meter count of 0, becomes the selected row, and
                // the text box is emptied.
                Assert.Equal(new[] { new object[] { "Roof", 0 } }, Ui.Rows(form, "listSites"));
                Assert.True(Ui.Find<DataGridView>(form, "listSites").Rows[0].Selected);
                Assert.Equal("", Ui.Find<TextBox>(form, "textSite").Text);
                Ui.Feed(form, "00000001", 10);
                Assert.Single(form.data["Roof"]);

                // ErrorShownBy returns the text of the "Error" box. Neither an empty name nor a
                // repeated name adds a row.
                Assert.Equal("Please enter the location name", Ui.ErrorShownBy(() => Ui.AddSite(form, "")));
                Assert.Equal("This site is already contained", Ui.ErrorShownBy(() => Ui.AddSite(form, "Roof")));
                Assert.Single(Ui.Rows(form, "listSites"));
            }
        }

        [Fact]
        public void ChoosingASiteShowsItsMetersAndTakesItsPackets()
        {
            using (Form1 form = Ui.Start())
            {
                Ui.AddSite(form, "North");
                Ui.Feed(form, "00000001", 10);
                Ui.Feed(form, "00000002", 20);
                Ui.AddSite(form, "South");
                Ui.Feed(form, "00000003", 30);

                DataGridView sites = Ui.Find<DataGridView>(form, "listSites");
                // Moving the current cell to the first row makes North current: the grid shows its
                // meters, and the next packet takes North to 3 while South stays at 1.
                sites.CurrentCell = sites.Rows[0].Cells[0];
                Assert.Equal(new[] { "00000001", "00000002" }, Ui.Rows(form, "gridSite").Select(r => r[0]));
                Ui.Feed(form, "00000004", 40);
                Assert.Equal(3, form.data["North"].Count);
                Assert.Single(form.data["South"]);
            }
        }
    }
}
