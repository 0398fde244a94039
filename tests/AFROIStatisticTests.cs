/*
 * Drives the AF ROI statistic form through the IQTool host against a temporary board folder,
 * feeding it the board files AFRoiWindow, AFRoiMode, AFStats and AEHisto0HwStats. Each test builds
 * a Board, opens the form with message boxes answered into Ui.Messages, then waits with Ui.Until
 * for the form's asynchronous filling before asserting on its table, charts and status text.
 * Replies of wrong size, a missing file and an IQComm with no board are checked against the
 * messages, status text and disabled button the form shows for them.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using LibComm;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit creates a fresh instance for every test and disposes it afterwards, so Dispose runs
    /// after each test.
    /// </summary>
    public class AFROIStatisticTests : IDisposable
    {
        /// <summary>
        /// The cross-thread check one test turns on goes off again, passed or failed.
        /// </summary>
        public void Dispose()
        {
            // The flag is static, so leaving it on would carry the stricter check into every later
            // test of the run.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// 16 windows, window i at (40 + 60i, 100 + 50i), 50 x 40; statistics of 2^31 and more.
        /// </summary>
        private static Board MakeBoard(byte mode)
        {
            Board board = new Board();
            MemoryStream windows = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(windows);
            for (int i = 0; i < 16; i++)
            {
                // Each 20-byte record is the window index in the first of four bytes, then left,
                // top, right and bottom as little-endian ints; 16 records make 320 bytes, which
                // the 300-byte reply in WrongSizedRepliesShowTheirErrors breaks.
                writer.Write(new byte[] { (byte)i, 0, 0, 0 });
                writer.Write(40 + 60 * i);
                writer.Write(100 + 50 * i);
                writer.Write(90 + 60 * i);
                writer.Write(140 + 50 * i);
            }
            board.Write("AFRoiWindow", windows.ToArray());
            // The mode is the first of eight bytes: 0 is expected to give "Normal Mode." and 1
            // "Matrix Mode." in the status strip.
            board.Write("AFRoiMode", new byte[] { mode, 0, 0, 0, 0, 0, 0, 0 });
            byte[] stats = new byte[6912];
            for (int i = 0; i < 16; i++)
            {
                // Five blocks of 16 values: 5-byte values at offsets 0, 80, 224 and 304, 4-byte
                // ones at 160. The low five bytes of a little-endian ulong hold values up to 2^40
                // - 1, so 3000000000 + i and 2^39 + i survive whole.
                Array.Copy(BitConverter.GetBytes(3000000000UL + (ulong)i), 0, stats, 5 * i, 5);
                Array.Copy(BitConverter.GetBytes(1000UL + (ulong)i), 0, stats, 80 + 5 * i, 5);
                Array.Copy(BitConverter.GetBytes(4000000000U + (uint)i), 0, stats, 160 + 4 * i, 4);
                Array.Copy(BitConverter.GetBytes(70000UL + (ulong)i), 0, stats, 224 + 5 * i, 5);
                Array.Copy(BitConverter.GetBytes((1UL << 39) + (ulong)i), 0, stats, 304 + 5 * i, 5);
            }
            board.Write("AFStats", stats);
            // 128 little-endian ushort bins, bin i holding 9i, 256 bytes in all.
            board.Write("AEHisto0HwStats", Enumerable.Range(0, 128).SelectMany(i => BitConverter.GetBytes((ushort)(i * 9))).ToArray());
            return board;
        }

        private static Form Open(Board board)
        {
            Ui.AnswerMessageBoxes();
            Form form = IQTool.Program.CreateForm("FormAFROIStatistic", new IQComm(board.Folder, CONNECT_MODE.ETHERNET, ChipID.I5), ChipID.I5);
            form.Show();
            return form;
        }

        private static string ModeText(Form form)
        {
            // The status strip item AFAnalyzerStatusLabel2 carries the mode or error text the
            // tests compare.
            return form.Controls.OfType<StatusStrip>().Single().Items["AFAnalyzerStatusLabel2"].Text;
        }

        [Fact]
        public void ShowsWindowsStatisticsAndHistogramFromBoard()
        {
            // The table and the charts are filled on the UI thread only.
            Control.CheckForIllegalCrossThreadCalls = true;
            using (Board board = MakeBoard(0))
            using (Form form = Open(board))
            {
                Chart histogram = Board.Find<Chart>(form, "chart_Histogram");
                Assert.True(Ui.Until(() => histogram.Series.Count == 1 && histogram.Series[0].Points.Count == 128));
                // Bin 127 is 9 x 127 = 1143; the Y axis is expected to top out at 1150, just above
                // it.
                Assert.Equal(9.0 * 127, histogram.Series[0].Points[127].YValues[0]);
                Assert.Equal(1150, histogram.ChartAreas[0].AxisY.Maximum);

                DataTable grid = (DataTable)Board.Find<DataGridView>(form, "dgv_AFStatistic").DataSource;
                Assert.Equal(16, grid.Rows.Count);
                // Row 5 is the index, then the blocks at offsets 0, 80, 160, 304 and 224, so the
                // 2^39 column comes before the 70000 one; Convert.ToUInt64 lets the cells be of
                // any integer type.
                Assert.Equal(new object[] { 5UL, 3000000005UL, 1005UL, 4000000005UL, (1UL << 39) + 5, 70005UL }, grid.Rows[5].ItemArray.Select(v => (object)Convert.ToUInt64(v)).ToArray());
                Assert.Equal("Normal Mode.", ModeText(form));

                Chart af = Board.Find<Chart>(form, "chart_AFStatistic");
                // By default only series ROI_2 to ROI_7 are enabled.
                Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, Enumerable.Range(0, 16).Where(i => af.Series["ROI_" + i].Enabled));
                // ROI_2 starts at window 2's corner (40 + 120, 100 + 100), and its third point has
                // the right edge 90 + 120 = 210.
                Assert.Equal(new double[] { 160, 200 }, new[] { af.Series["ROI_2"].Points[0].XValue, af.Series["ROI_2"].Points[0].YValues[0] });
                Assert.Equal(210, af.Series["ROI_2"].Points[2].XValue);

                // Raising the end index to 9 enables ROI_9 at once, without waiting.
                Board.Find<NumericUpDown>(form, "num_EndIdx").Value = 9;
                Assert.True(af.Series["ROI_9"].Enabled);
                Assert.Empty(Ui.Messages);
            }
        }

        [Fact]
        public void MatrixModeDrawsCellsOfWindowPairs()
        {
            using (Board board = MakeBoard(1))
            using (Form form = Open(board))
            {
                Assert.True(Ui.Until(() => ModeText(form) == "Matrix Mode."));
                Chart af = Board.Find<Chart>(form, "chart_AFStatistic");
                // 257 series, with ROI_35 a closed rectangle of five points; series are named row
                // x 16 + column, so 2 x 16 + 3 = 35.
                Assert.True(Ui.Until(() => af.Series.Count == 257 && af.Series["ROI_35"].Points.Count == 5));
                // Cell (2, 3): X span of window 2, Y span of window 3.
                Assert.Equal(new double[] { 160, 250, 210, 290 }, new[] { af.Series["ROI_35"].Points[0].XValue, af.Series["ROI_35"].Points[0].YValues[0], af.Series["ROI_35"].Points[2].XValue, af.Series["ROI_35"].Points[2].YValues[0] });
                // ROI_16 is cell (1, 0) by the same numbering and is expected disabled.
                Assert.False(af.Series["ROI_16"].Enabled);
            }
        }

        [Fact]
        public void WrongSizedRepliesShowTheirErrors()
        {
            using (Board board = MakeBoard(0))
            {
                // 300 bytes instead of 320 for the windows and 200 instead of 256 for the
                // histogram; each gives its own message box, and the histogram is left without
                // points.
                board.Write("AFRoiWindow", new byte[300]);
                board.Write("AEHisto0HwStats", new byte[200]);
                using (Form form = Open(board))
                {
                    Assert.True(Ui.Until(() => Ui.Messages.Count == 2));
                    Assert.Equal(new[] { "AF win size error!", "Histogram get error!" }, Ui.Messages);
                    Assert.Empty(Board.Find<Chart>(form, "chart_Histogram").Series[0].Points);
                }
                // The same folder is reused with a 4-byte mode, a 10-byte statistics reply and no
                // window file, the histogram being right again.
                board.Write("AFRoiMode", new byte[4]);
                board.Write("AFStats", new byte[10]);
                board.Write("AEHisto0HwStats", new byte[256]);
                File.Delete(board["AFRoiWindow"]);
                using (Form form = Open(board))
                {
                    Assert.True(Ui.Until(() => ModeText(form) == "AFWindow statistics get data error!"));
                }
            }
        }

        [Fact]
        public void DisconnectedBoardLeavesUpdateDisabled()
        {
            // An IQComm built without a board folder leaves the update button disabled.
            using (Form form = IQTool.Program.CreateForm("FormAFROIStatistic", new IQComm(), ChipID.I5))
            {
                form.Show();
                Assert.False(Board.Find<Button>(form, "btn_UpdateLiveStatis").Enabled);
            }
        }
    }
}
