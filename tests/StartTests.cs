/*
 * Checks the FormGarnoFen main window two ways: built directly, where it shows a disconnected
 * status, and opened through IQTool.Program with a board, where it reports a connection to chip
 * I5. Both tests end by switching to the third tab and checking that only the OBC page is visible.
 */
using System.Linq;
using System.Windows.Forms;
using GarnoFen;
using LibComm;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        private static string StatusText(Form form)
        {
            // Text of the first item on the form's only status strip.
            return form.Controls.OfType<StatusStrip>().Single().Items[0].Text;
        }

        /// <summary>
        /// Straight from the first tab to the OBC tab: only the OBC page shows.
        /// </summary>
        private static void ObcTabShowsItsOwnForm(Form form)
        {
            TabControl tabs = form.Controls.OfType<TabControl>().Single();
            // Index 2 is the third tab; only the selected page is visible, and its first control
            // must be the OBC calibration form.
            tabs.SelectedIndex = 2;
            Assert.Equal(new[] { "FormJaldeBexCalibrationOBC" }, tabs.TabPages.Cast<TabPage>().Where(page => page.Visible).Select(page => page.Controls[0].GetType().Name));
        }

        [Fact]
        public void MainWindowHasThreeCalibrationTabsAndReadsDisconnected()
        {
            using (FormGarnoFen form = new FormGarnoFen())
            {
                form.Show();
                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                Assert.Equal(3, tabs.TabPages.Count);
                Assert.All(tabs.TabPages.Cast<TabPage>(), page => Assert.Single(page.Controls.OfType<Form>()));
                Assert.Contains("Disconnect", StatusText(form));
                ObcTabShowsItsOwnForm(form);
            }
        }

        [Fact]
        public void HostOpensMainWindowConnectedToBoard()
        {
            using (Board board = new Board())
            {
                // The board is seeded with 144 zero bytes under GetOBC before the window opens.
                board.Write("GetOBC", new byte[144]);
                using (Form form = IQTool.Program.CreateForm("FormGarnoFen", new IQComm(board.Folder, CONNECT_MODE.USB, ChipID.I5), ChipID.I5))
                {
                    form.Show();
                    Assert.Contains("Connect. ChipID = I5", StatusText(form));
                    ObcTabShowsItsOwnForm(form);
                }
            }
        }
    }
}
