/*
 * Checks the Best Locations ranking after packets are fed into three sites and one meter is
 * excluded, and reads the dialog twice. ShownRanking arms a timer through Ui.WhenShown, clicks the
 * button, and lets the timer copy dataGridBest's rows and close the dialog from inside its modal
 * loop.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WMbusConcentratorLocation.Tests
{
    public class BestLocationsTests
    {
        static object[][] ShownRanking(Form1 form)
        {
            object[][] rows = null;
            // Armed before the click, because PerformClick does not return until the dialog is
            // closed.
            Ui.WhenShown("Best Locations", dialog =>
            {
                rows = Ui.Rows(dialog, "dataGridBest");
                dialog.Close();
            });
            Ui.Find<Button>(form, "buttonBestLocation").PerformClick();
            return rows;
        }

        [Fact]
        public void ListsSitesByVisibleMetersAfreshEachTime()
        {
            using (Form1 form = Ui.Start())
            {
                Ui.AddSite(form, "A");
                Ui.Feed(form, "00000001", 10);
                Ui.AddSite(form, "B");
                Ui.Feed(form, "00000001", 10);
                Ui.Feed(form, "00000002", 10);
                Ui.Feed(form, "00000003", 10);
                Ui.AddSite(form, "C");
                Ui.Feed(form, "00000002", 10);
                // With 00000001 excluded, A counts 0, B counts 2 and C counts 1, so the rows run
                // by visible meters, highest first.
                form.excludeMeters["00000001"] = true;

                Assert.Equal(new[] { new object[] { "B", 2 }, new object[] { "C", 1 }, new object[] { "A", 0 } }, ShownRanking(form));
                // These packets go to C, the site added last, which lifts it to 3; the second call
                // shows the ranking is built again rather than kept.
                Ui.Feed(form, "00000004", 10);
                Ui.Feed(form, "00000005", 10);
                Assert.Equal(new[] { new object[] { "C", 3 }, new object[] { "B", 2 }, new object[] { "A", 0 } }, ShownRanking(form));
            }
        }
    }
}
