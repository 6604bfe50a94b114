/*
 * Checks the Excluded Meters dialog against Form1.excludeMeters and the site grid. SetExcluded
 * flips one box from a timer inside the dialog's modal loop. The ItemCheck handler then writes the
 * flag and reloads gridSite before the button click returns, so each test can read the grid
 * straight afterwards.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WMbusConcentratorLocation.Tests
{
    public class ExcludedMetersTests
    {
        /// <summary>
        /// Ticks or clears serial's box in the Excluded Meters dialog as the button opens it, and
        /// returns whether the box was ticked when the dialog opened.
        /// </summary>
        static bool SetExcluded(Form1 form, string serial, bool excluded)
        {
            bool wasTicked = false;
            Ui.WhenShown("Excluded Meters", dialog =>
            {
                CheckedListBox meters = Ui.Find<CheckedListBox>(dialog, "checkedMeters");
                // The dialog lists excludeMeters' keys, so the serial must already have been fed
                // for IndexOf to find it.
                int index = meters.Items.IndexOf(serial);
                wasTicked = meters.GetItemChecked(index);
                meters.SetItemChecked(index, excluded);
                dialog.Close();
            });
            Ui.Find<Button>(form, "buttonExcludedMeters").PerformClick();
            return wasTicked;
        }

        static object[] Serials(Form1 form)
        {
            return Ui.Rows(form, "gridSite").Select(r => r[0]).ToArray();
        }

        [Fact]
        public void AnExcludedMeterLeavesTheGridAndItsPacketsAreDropped()
        {
            using (Form1 form = Ui.Start())
            {
                Ui.AddSite(form, "Roof");
                Ui.Feed(form, "00000001", 10);
                Ui.Feed(form, "00000002", 20);
                Ui.Feed(form, "00000003", 30);

                // False shows the box opened clear; ticking it removes 00000001 from the grid and
                // leaves the other two in order.
                Assert.False(SetExcluded(form, "00000001", true));
                Assert.Equal(new object[] { "00000002", "00000003" }, Serials(form));

                // Roof's first entry, 00000001, stays at count 1, so its packet is dropped rather
                // than counted. 00000002 shows signal 22 and count 2 in column 3, and 00000003
                // stays at 1.
                Ui.Feed(form, "00000001", 11);
                Ui.Feed(form, "00000002", 22);
                Assert.Equal(1, form.data["Roof"][0].count);
                Assert.Equal(new object[] { "00000002", 22, 2 }, new[] { 0, 1, 3 }.Select(c => Ui.Rows(form, "gridSite")[0][c]));
                Assert.Equal(1, Ui.Rows(form, "gridSite")[1][3]);
            }
        }

        [Fact]
        public void IncludingAMeterAgainBringsItBack()
        {
            using (Form1 form = Ui.Start())
            {
                Ui.AddSite(form, "Roof");
                Ui.Feed(form, "00000001", 10);
                Ui.Feed(form, "00000002", 20);
                // Setting the flag directly skips the dialog's handler, so loadSite(null) is what
                // hides the meter here.
                form.excludeMeters["00000001"] = true;
                form.loadSite(null);

                // True shows the dialog read the flag when it filled the list; clearing it returns
                // 00000001 to its place ahead of 00000002.
                Assert.True(SetExcluded(form, "00000001", false));
                Assert.Equal(new object[] { "00000001", "00000002" }, Serials(form));
            }
        }
    }
}
