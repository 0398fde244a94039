/*
 * Exercises the AWB analyser form through the IQTool host on a temporary board: area settings go
 * in as WBCT and block colours as AWBHWStats, and the tests check the per-area counts, parameters,
 * CT chart and gain labels the form derives from them. Further tests drag a control point by
 * raising mouse events at computed pixels, write areas back with Apply, narrow the active index
 * range, save and reload parameters and statistics through answered file dialogs, and feed
 * malformed areas and files to collect their error messages. Every wait goes through Ui.Until,
 * since the form reads the board asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using LibComm;
using Xunit;

namespace Tests
{
    public class AwbAnalyzerTests
    {
        /// <summary>
        /// Ten areas, area i at (X[i], Y[i]) with width W[i] and height H[i]; Y falls as X rises,
        /// which the out-of-order test breaks.
        /// </summary>
        private static readonly ushort[] X = { 36, 36, 36, 36, 40, 49, 66, 84, 101, 115 }, Y = { 107, 98, 88, 76, 62, 49, 45, 37, 33, 33 };
        private static readonly ushort[] W = { 14, 14, 15, 17, 18, 17, 18, 17, 14, 10 }, H = { 9, 10, 12, 14, 13, 20, 21, 16, 14, 14 };

        internal static byte[] Areas(ushort start, ushort end)
        {
            // 84 bytes: start and end index, then X, Y, W and H of each area, all little-endian
            // ushorts, so area i begins at byte 4 + 8i.
            return new[] { start, end }.Concat(Enumerable.Range(0, 10).SelectMany(i => new[] { X[i], Y[i], W[i], H[i] })).SelectMany(BitConverter.GetBytes).ToArray();
        }

        /// <summary>
        /// 128 x 90 blocks, all of one colour.
        /// </summary>
        private static byte[] Statistics(byte r, byte g, byte b)
        {
            // Three bytes per block in R, G, B order, 34560 bytes in all.
            return Enumerable.Range(0, 128 * 90).SelectMany(i => new[] { r, g, b }).ToArray();
        }

        private static Form Open(Board board)
        {
            Ui.AnswerMessageBoxes();
            Form form = IQTool.Program.CreateForm("FormAwbAnalyzer", new IQComm(board.Folder, CONNECT_MODE.ETHERNET, ChipID.I5), ChipID.I5);
            form.Show();
            return form;
        }

        private static Board MakeBoard()
        {
            Board board = new Board();
            board.Write("WBCT", Areas(2, 7));
            // R/G = 50%, B/G = 60%: inside area 4 (40..58, 49..62).
            board.Write("AWBHWStats", Statistics(50, 100, 60));
            return board;
        }

        private static int Count(Form form, int area)
        {
            // Column 1 of dgvCTAreaCount holds the number of blocks counted in that area.
            return Convert.ToInt32(Board.Find<DataGridView>(form, "dgvCTAreaCount").Rows[area].Cells[1].Value);
        }

        private static object Cell(Form form, string grid, int row, int column)
        {
            return Board.Find<DataGridView>(form, grid).Rows[row].Cells[column].Value;
        }

        [Fact]
        public void LoadsStatisticsAndAreasFromTheBoard()
        {
            using (Board board = MakeBoard())
            using (Form form = Open(board))
            {
                // All 11520 blocks share one colour, so they fall in area 4 alone and area 3 stays
                // empty.
                Assert.True(Ui.Until(() => Count(form, 4) > 0));
                Assert.Equal(0, Count(form, 3));
                Assert.Equal("2048", Cell(form, "dgvCTAreaCount", 4, 2).ToString());
                // Column 2 of dgvCTAreaParam shows the area's X, 40 for area 4.
                Assert.Equal("40", Cell(form, "dgvCTAreaParam", 4, 2).ToString());
                Chart chart = Board.Find<Chart>(form, "chartAwbCTCurve");
                // The Statis series plots blocks at their R/G and B/G percentages, here (50, 60).
                Assert.Contains(chart.Series["Statis"].Points, p => p.XValue == 50 && p.YValues[0] == 60);
                Assert.StartsWith("RGain: ", Board.Find<Label>(form, "lbFinalAwbGain").Text);
                Assert.StartsWith("CT: ", Board.Find<Label>(form, "lbColorTemp").Text);
            }
        }

        [Fact]
        public void UpdateReadsTheStatisticsAgain()
        {
            using (Board board = MakeBoard())
            using (Form form = Open(board))
            {
                Assert.True(Ui.Until(() => Count(form, 4) > 0));
                // R/G = 90%, B/G = 30%: inside area 7 (84..101, 21..37).
                board.Write("AWBHWStats", Statistics(90, 100, 30));
                // Update rereads AWBHWStats, and the counts move wholly from area 4 to area 7.
                Board.Find<Button>(form, "btnUpdateStatis").PerformClick();
                Assert.True(Ui.Until(() => Count(form, 7) > 0));
                Assert.Equal(0, Count(form, 4));
            }
        }

        [Fact]
        public void DraggingAControlPointMovesItsAreaAndApplyWritesIt()
        {
            using (Board board = MakeBoard())
            using (Form form = Open(board))
            {
                Assert.True(Ui.Until(() => Count(form, 4) > 0));
                Chart chart = Board.Find<Chart>(form, "chartAwbCTCurve");
                // Refresh lays the chart out, so its axes can convert between pixels and values.
                chart.Refresh();
                // Control point 4, read from the private list m_AwbCtCtrlPoint, is the handle
                // whose drag changes area 4.
                PointF point = ((List<PointF>)form.GetType().GetField("m_AwbCtCtrlPoint", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form))[4];
                Axis x = chart.ChartAreas[0].AxisX, y = chart.ChartAreas[0].AxisY;
                // Value to pixel along the line through the values at pixels 0 and 100: pixel =
                // (value - v0) x 100 / (v100 - v0); with v0 = 0 and v100 = 25, value 40 maps to
                // pixel 160.
                Func<Axis, double, int> pixel = (axis, value) => (int)Math.Round((value - axis.PixelPositionToValue(0)) * 100 / (axis.PixelPositionToValue(100) - axis.PixelPositionToValue(0)));
                object oldX = Cell(form, "dgvCTAreaParam", 4, 2);
                // Press on the point, move 6 units right along X and release there; area 4's X in
                // the table is expected to change.
                Ui.Mouse(chart, "OnMouseDown", pixel(x, point.X), pixel(y, point.Y));
                Ui.Mouse(chart, "OnMouseMove", pixel(x, point.X + 6), pixel(y, point.Y));
                Ui.Mouse(chart, "OnMouseUp", pixel(x, point.X + 6), pixel(y, point.Y));
                Assert.NotEqual(oldX, Cell(form, "dgvCTAreaParam", 4, 2));
                int movedX = Convert.ToInt32(Cell(form, "dgvCTAreaParam", 4, 2));

                Board.Find<Button>(form, "btnApplyToCamera").PerformClick();
                // Byte 4 + 8 x 4 = 36 is area 4's X in WBCT; Apply writes it back to the board,
                // waited for here.
                Assert.True(Ui.Until(() => BitConverter.ToUInt16(board.Read("WBCT"), 4 + 8 * 4) == movedX));
            }
        }


        [Fact]
        public void StartAndEndIndexChooseTheActiveAreas()
        {
            using (Board board = MakeBoard())
            using (Form form = Open(board))
            {
                Assert.True(Ui.Until(() => Count(form, 4) > 0));
                string gain = Board.Find<Label>(form, "lbFinalAwbGain").Text;
                // Lowering the end index from 7 to 3 puts area 4, which holds every block, outside
                // the active range 2..3, so the final gain text changes.
                Board.Find<NumericUpDown>(form, "nudCTEndIdx").Value = 3;
                Assert.NotEqual(gain, Board.Find<Label>(form, "lbFinalAwbGain").Text);
            }
        }

        [Fact]
        public void ParamsAndStatisticsRoundTripThroughFiles()
        {
            using (Board board = MakeBoard())
            using (Form form = Open(board))
            {
                Assert.True(Ui.Until(() => Count(form, 4) > 0));
                string lut = Path.Combine(board.Folder, "areas.lut"), csv = Path.Combine(board.Folder, "stats.CSV");
                Ui.OnFileDialog(lut);
                Board.Find<Button>(form, "btnSaveAwbParams").PerformClick();
                // The saved LUT has one line per area, ten in all.
                Assert.Equal(10, File.ReadAllLines(lut).Length);
                Ui.OnFileDialog(csv);
                Board.Find<Button>(form, "btnSaveStatis").PerformClick();
                Assert.StartsWith("Rsample,Gsample,Bsample,blk_x,blk_y", File.ReadAllText(csv));
                // Saving statistics also writes a .csv2 beside the CSV, with the ratios per block.
                Assert.StartsWith("RG,BG,blk_x,blk_y", File.ReadAllText(Path.ChangeExtension(csv, ".csv2")));
                Assert.Empty(Ui.Messages);

                // With the board moved to area 7, loading the CSV saved earlier brings area 4's
                // counts back and empties area 7.
                board.Write("AWBHWStats", Statistics(90, 100, 30));
                Board.Find<Button>(form, "btnUpdateStatis").PerformClick();
                Assert.True(Ui.Until(() => Count(form, 7) > 0));
                Ui.OnFileDialog(csv);
                Board.Find<Button>(form, "btnLoadStatis").PerformClick();
                Assert.True(Ui.Until(() => Count(form, 4) > 0 && Count(form, 7) == 0));
                Ui.OnFileDialog(lut);
                Board.Find<Button>(form, "btnLoadAwbParams").PerformClick();
                // Reloading the saved LUT restores area 4's X to 40.
                Assert.Equal("40", Cell(form, "dgvCTAreaParam", 4, 2).ToString());
            }
        }

        [Fact]
        public void FileAndAreaErrorsShowTheirMessages()
        {
            using (Board board = MakeBoard())
            {
                // Areas out of order.
                byte[] areas = Areas(2, 7);
                // Byte 4 + 8 x 3 + 2 = 30 is area 3's Y: 76 becomes 50, below area 4's 62, so Y no
                // longer falls area by area.
                BitConverter.GetBytes((ushort)50).CopyTo(areas, 4 + 8 * 3 + 2);
                board.Write("WBCT", areas);
                using (Form form = Open(board))
                {
                    Assert.True(Ui.Until(() => Ui.Messages.Count > 0));
                    Assert.Equal("param data error!!", Ui.Messages[0]);

                    string csv = Path.Combine(board.Folder, "bad.csv");
                    // A header other than Rsample,Gsample,Bsample,blk_x,blk_y gives the format
                    // error.
                    File.WriteAllLines(csv, new[] { "R,G,B,x,y", "1,2,3,0,0" });
                    Ui.OnFileDialog(csv);
                    Board.Find<Button>(form, "btnLoadStatis").PerformClick();
                    Assert.Equal("Awb statistics file format error!", Ui.Messages.Last());
                    File.WriteAllLines(csv, new[] { "Rsample,Gsample,Bsample,blk_x,blk_y", "1,2,3,0,0", "4,5,6,1" });
                    Ui.OnFileDialog(csv);
                    Board.Find<Button>(form, "btnLoadStatis").PerformClick();
                    Assert.Equal("Awb statistics file error!" + Environment.NewLine + "in line : 1", Ui.Messages.Last());
                    string lut = Path.Combine(board.Folder, "short.lut");
                    // One line of four values, where a saved LUT has ten lines of area settings,
                    // fails to load.
                    File.WriteAllLines(lut, new[] { "1,2,3,4" });
                    Ui.OnFileDialog(lut);
                    Board.Find<Button>(form, "btnLoadAwbParams").PerformClick();
                    Assert.StartsWith("Load file error!", Ui.Messages.Last());
                }
                // No region settings on the board.
                File.Delete(board["WBCT"]);
                // The other board files stay; only WBCT is gone for this second form.
                using (Form form = Open(board))
                {
                    Assert.True(Ui.Until(() => Ui.Messages.Count > 0));
                    Assert.StartsWith("AWB CT region : ", Ui.Messages[0]);
                }
            }
        }
    }
}
