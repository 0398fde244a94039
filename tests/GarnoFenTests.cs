/*
 * Exercises the OBC, LSC and ALSC calibration tabs of the FormGarnoFen window on small generated
 * 12-bit RGGB raws, against a file-backed board. MakeBoard seeds zero-filled GetOBC, GetLSC and
 * GetALSC buffers. Open<T> builds the main window and selects the tab that holds the wanted form.
 * LoadRaw sets the file name, opens the raw, applies a 32×24 12-bit format through the raw
 * settings dialog and enables the calculate button. The tests then press calculate and apply, and
 * check the grids, the bytes written to the board, the dump files and the messages shown for bad
 * entries or a missing board.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarnoFen;
using LibComm;
using Xunit;

namespace Tests
{
    public class GarnoFenTests
    {
        /// <summary>
        /// These constants fix both the generated frame and the raw format LoadRaw sets, so the two
        /// must stay equal.
        /// </summary>
        private const int Width = 32, Height = 24;

        /// <summary>
        /// A 12-bit RGGB raw of Width x Height: each sample from its channel and position.
        /// </summary>
        private static string MakeRaw(Board board, Func<int, int, int, int> level)
        {
            // Samples are written row by row, two bytes each in BitConverter's byte order: 32×24×2
            // = 1536 bytes.
            string path = Path.Combine(board.Folder, "frame.raw");
            File.WriteAllBytes(path, Enumerable.Range(0, Width * Height).SelectMany(i =>
            {
                // The channel comes from the pixel's parity: (0,0) is 0, (1,0) is 1, (0,1) is 2
                // and (1,1) is 3.
                int x = i % Width, y = i / Width;
                int channel = (x % 2) + 2 * (y % 2);   // R, Gr, Gb, B
                return BitConverter.GetBytes((ushort)level(channel, x, y));
            }).ToArray());
            return path;
        }

        /// <summary>
        /// A zero-filled board of the README's sizes, GetALSC with delta LUTs for that grid.
        /// </summary>
        private static Board MakeBoard(int gridX, int gridY)
        {
            Board board = new Board();
            board.Write("GetOBC", new byte[144]);
            board.Write("GetLSC", new byte[588]);
            // The ALSC size follows the larger grid side. For 27×17 it is 4 + 16 + 2×26 + 18×459 +
            // 2 = 8336 bytes; for 15×17 it is 4 + 16 + 32 + 4590 + 2 = 4644.
            board.Write("GetALSC", new byte[4 + 16 + 2 * (Math.Max(gridX, gridY) - 1) + 18 * gridX * gridY + 2]);
            return board;
        }

        /// <summary>
        /// The calibration form of type T inside the main window opened by the host.
        /// </summary>
        private static T Open<T>(Board board, ChipID chip, out Form main) where T : Form
        {
            Ui.AnswerMessageBoxes();
            // Message boxes are set to be answered before the window is built through the host,
            // with an Ethernet IQComm on the board's folder.
            main = IQTool.Program.CreateForm("FormGarnoFen", new IQComm(board.Folder, CONNECT_MODE.ETHERNET, chip), chip);
            main.Show();
            TabControl tabs = main.Controls.OfType<TabControl>().Single();
            // Exactly one tab page may hold a T. That page is then selected, so the form under
            // test is the shown one.
            T form = tabs.TabPages.Cast<TabPage>().SelectMany(page => page.Controls.OfType<T>()).Single();
            tabs.SelectedTab = (TabPage)form.Parent;
            Ui.Until(() => true);
            return form;
        }

        private static object Field(Form form, string name)
        {
            // GetField returns null for an unknown name, so a misspelt field ends in a
            // NullReferenceException here.
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// What Open Raw Image does with the file chosen, then Set Raw Format with the frame's
        /// layout (12 bits in and out).
        /// </summary>
        private static void LoadRaw(Form form, string path, string calculateButton)
        {
            form.GetType().GetField("m_strFileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, path);
            // The private file name is set first, then OpenImageFile is invoked with the same
            // path.
            form.GetType().GetMethod("OpenImageFile").Invoke(form, new object[] { path });
            // The answer is queued before the button that shows the dialog; the clip matches the
            // raw size, at 12 bits in and out.
            Ui.OnDialog<FormRawSetting>(dialog =>
            {
                dialog.RawWidth = dialog.ClipWidth = Width;
                dialog.RawHeight = dialog.ClipHeight = Height;
                dialog.InputRawBitWidth = dialog.OutputRawBitWidth = 12;
            });
            Board.Find<Button>(form, "SetRawFormatButton").PerformClick();
            // The button is enabled directly because PerformClick does nothing on a disabled
            // button.
            Board.Find<Button>(form, calculateButton).Enabled = true;
        }

        private static int[] Row(DataGridView grid, int row)
        {
            // Each cell's value is converted to int, in column order.
            return grid.Rows[row].Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToInt32(cell.Value)).ToArray();
        }

        [Fact]
        public void RawPreviewShowsTheFrameAtItsLevels()
        {
            using (Board board = MakeBoard(27, 17))
            {
                Form main;
                FormJaldeBexCalibrationOBC obc = Open<FormJaldeBexCalibrationOBC>(board, ChipID.I5, out main);
                // The channels have flat levels of 1000, 2000, 2000 and 3000 for R, Gr, Gb and B.
                LoadRaw(obc, MakeRaw(board, (c, x, y) => new[] { 1000, 2000, 2000, 3000 }[c]), "CalOBGain");
                Board.Find<CheckBox>(obc, "DemosaicingCheckBox").Checked = true;
                Bitmap preview = (Bitmap)Field(obc, "m_bmpImage");
                Assert.Equal(new Size(Width, Height), preview.Size);
                // With flat channels, demosaicing gives the 12-bit levels scaled to 8 bits:
                // 1000×255/4095 ≈ 62. The two equal greens give 125.
                Assert.Equal(Color.FromArgb(62, 125, 187), preview.GetPixel(5, 5));
                main.Dispose();
            }
        }

        [Fact]
        public void ObcMeasuresTheBlackLevelsAndAppliesThem()
        {
            using (Board board = MakeBoard(27, 17))
            {
                Form main;
                FormJaldeBexCalibrationOBC obc = Open<FormJaldeBexCalibrationOBC>(board, ChipID.I5, out main);
                // The black levels are 64, 66, 68 and 70 per channel, measured at gain index 3.
                LoadRaw(obc, MakeRaw(board, (c, x, y) => new[] { 64, 66, 68, 70 }[c]), "CalOBGain");
                Board.Find<NumericUpDown>(obc, "CaliGainIndex_Numeric").Value = 3;
                Board.Find<Button>(obc, "CalOBGain").PerformClick();
                DataGridView table = Board.Find<DataGridView>(obc, "RGBTable");
                // Column 3 of rows 0–3 holds each channel's measured level. Column 2, a different
                // gain, stays 0.
                Assert.Equal(new[] { 64, 66, 68, 70 }, Enumerable.Range(0, 4).Select(row => Row(table, row)[3]));
                Assert.Equal(0, Row(table, 0)[2]);

                // Api Apply: OpType 1, the table interleaved per gain column, written to the board.
                Board.Find<Button>(obc, "btn_ApplyToCamera").PerformClick();
                Assert.True(Ui.Until(() => board.Read("GetOBC")[4] == 1));
                byte[] written = board.Read("GetOBC");
                // Gain g of channel c sits at byte 8 + 2×(4g + c). For gain 3, Gr is at 8 + 2×13 =
                // 34.
                Assert.Equal(new ushort[] { 64, 66, 68, 70 }, Enumerable.Range(0, 4).Select(c => BitConverter.ToUInt16(written, 8 + 2 * (4 * 3 + c))));

                // Cali Apply sends the library's data: the 64-entry table.
                Board.Find<Button>(obc, "CaliApply").Enabled = true;
                Board.Find<Button>(obc, "CaliApply").PerformClick();
                Assert.True(Ui.Until(() => File.Exists(board["GetApplyOBC"])));
                // In this table a channel's 16 gains are consecutive, so entry 16×1 + 3 = 19 is Gr
                // at gain 3, which is 66.
                Assert.Equal(66, BitConverter.ToUInt16(board.Read("GetApplyOBC"), 2 * (16 + 3)));
                main.Dispose();
            }
        }

        [Fact]
        public void ObcDumpsAndSendsCalibrationDataFiles()
        {
            using (Board board = MakeBoard(27, 17))
            {
                Form main;
                FormJaldeBexCalibrationOBC obc = Open<FormJaldeBexCalibrationOBC>(board, ChipID.I5, out main);
                string raw = MakeRaw(board, (c, x, y) => new[] { 64, 66, 68, 70 }[c]);
                LoadRaw(obc, raw, "CalOBGain");
                Board.Find<CheckBox>(obc, "DumpData").Checked = true;
                Board.Find<Button>(obc, "CalOBGain").PerformClick();
                // The dump beside the raw uses the same channel-major layout. The gain index is
                // not changed in this test, and entry 48 = 16×3 holds B's 70.
                Assert.Equal(70, BitConverter.ToUInt16(File.ReadAllBytes(raw + ".OBC.data"), 2 * 48));

                // Load Cali Data: the chosen .data file goes to the board as it is. With the
                // file dialog cancelled, Cali Apply asks for a file.
                string data = Path.Combine(board.Folder, "cali.data");
                File.WriteAllBytes(data, new byte[] { 1, 2, 3, 4, 5 });
                Board.Find<CheckBox>(obc, "LoadCaliData").Checked = true;
                Ui.OnFileDialog(null);
                Board.Find<Button>(obc, "SelectFilePathButton").PerformClick();
                // Toggling Load Cali Data off and on runs its handler again while no file has been
                // chosen.
                Board.Find<CheckBox>(obc, "LoadCaliData").Checked = false;
                Board.Find<CheckBox>(obc, "LoadCaliData").Checked = true;
                Board.Find<Button>(obc, "CaliApply").PerformClick();
                Assert.Contains("[Apply OBC Table To EVB] - Please select the Cali file.", Ui.Messages);
                // Once a path is typed into the box, the file's five bytes reach the board
                // unchanged.
                Board.Find<TextBox>(obc, "FilePathTextBox").Text = data;
                Board.Find<Button>(obc, "CaliApply").Enabled = true;
                Board.Find<Button>(obc, "CaliApply").PerformClick();
                Assert.True(Ui.Until(() => File.Exists(board["GetApplyOBC"])));
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, board.Read("GetApplyOBC"));
                main.Dispose();
            }
        }

        [Fact]
        public void ObcErrorPaths()
        {
            using (Board board = MakeBoard(27, 17))
            {
                Form main;
                FormJaldeBexCalibrationOBC obc = Open<FormJaldeBexCalibrationOBC>(board, ChipID.I5, out main);
                // No raw chosen: nothing to calculate.
                Assert.False(Board.Find<Button>(obc, "CalOBGain").Enabled);
                // A 100-byte GetOBC does not match the structure, so apply reports the mismatch
                // and the board keeps its 100 bytes.
                board.Write("GetOBC", new byte[100]);
                Board.Find<Button>(obc, "btn_ApplyToCamera").Enabled = true;
                Board.Find<Button>(obc, "btn_ApplyToCamera").PerformClick();
                Assert.True(Ui.Until(() => Ui.Messages.Contains("OBC api structure mismatch.")));
                Assert.Equal(100, board.Read("GetOBC").Length);
                main.Dispose();
            }
            // The main window is built directly on a default IQComm with API v2.
            using (Form main = new FormGarnoFen(new IQComm(), ChipID.I5, ApiVersion.v2))
            {
                Ui.AnswerMessageBoxes();
                main.Show();
                FormJaldeBexCalibrationOBC obc = main.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().SelectMany(page => page.Controls.OfType<FormJaldeBexCalibrationOBC>()).Single();
                main.Controls.OfType<TabControl>().Single().SelectedTab = (TabPage)obc.Parent;
                Ui.Until(() => true);
                // A disconnected board leaves nothing to apply to.
                Assert.False(Board.Find<Button>(obc, "btn_ApplyToCamera").Parent.Enabled);
            }
            using (Board board = new Board())
            using (Form main = new FormGarnoFen())
            {
                // Without a board, each tab still calculates from a raw.
                main.Show();
                string raw = MakeRaw(board, (c, x, y) => new[] { 64, 66, 68, 70 }[c]);
                TabControl tabs = main.Controls.OfType<TabControl>().Single();
                foreach (TabPage page in tabs.TabPages)
                {
                    tabs.SelectedTab = page;
                    // Each page's first control is its form. OBC calculates with CalOBGain; the
                    // other tabs use GenTable.
                    Form form = (Form)page.Controls[0];
                    string calculate = form is FormJaldeBexCalibrationOBC ? "CalOBGain" : "GenTable";
                    LoadRaw(form, raw, calculate);
                    Board.Find<Button>(form, calculate).PerformClick();
                }
                // RGBTable is looked up from the main window, which finds the OBC grid; row 3,
                // column 0 is B's 70.
                Assert.Equal(70, Row(Board.Find<DataGridView>(main, "RGBTable"), 3)[0]);
            }
        }

        [Fact]
        public void LscGainsRiseFromTheCentreAndReachTheBoard()
        {
            using (Board board = MakeBoard(27, 17))
            {
                Form main;
                FormJaldeBexCalibrationLSC lsc = Open<FormJaldeBexCalibrationLSC>(board, ChipID.I5, out main);
                // A flat field falling off with the distance from (16, 12).
                LoadRaw(lsc, MakeRaw(board, (c, x, y) => (int)(2000 - 2 * ((x - 16) * (x - 16) + (y - 12) * (y - 12)))), "GenTable");
                // At the centre the level is 2000; at corner (0,0) it falls to 2000 − 2×(256 +
                // 144) = 1200. The centre is confirmed with Enter in each box so the form takes
                // the new values.
                Board.Find<TextBox>(lsc, "InputCenterX_TextBox").Text = "16";
                Board.Find<TextBox>(lsc, "InputCenterY_TextBox").Text = "12";
                foreach (string box in new[] { "InputCenterX_TextBox", "InputCenterY_TextBox" })
                {
                    Ui.Press(Board.Find<TextBox>(lsc, box), Keys.Enter);
                }
                Board.Find<Button>(lsc, "GenTable").Enabled = true;
                Board.Find<Button>(lsc, "GenTable").PerformClick();
                // Row 1 holds the green gains: index 0 must be 256, and indexes 3, 9 and 19 must
                // each be larger than the one before.
                int[] green = Row(Board.Find<DataGridView>(lsc, "LSCTable"), 1);
                Assert.Equal(256, green[0]);
                Assert.True(green[19] > green[9] && green[9] > green[3] && green[3] > 256, string.Join(",", green));
                // Show LSC Table draws the gains at the first tick.
                System.Windows.Forms.DataVisualization.Charting.Chart chart = Board.Find<System.Windows.Forms.DataVisualization.Charting.Chart>(lsc, "RGBChart");
                // drawn becomes true on the chart's first paint after Show LSC Table is checked.
                // Point 19 of series 1 must then equal green[19].
                bool drawn = false;
                chart.Paint += (sender, e) => drawn = true;
                Board.Find<CheckBox>(lsc, "checkBox_ShowTable").Checked = true;
                Assert.True(Ui.Until(() => drawn));
                Assert.Equal(green[19], chart.Series[1].Points[19].YValues[0]);

                Board.Find<Button>(lsc, "btn_ApplyToCamera").PerformClick();
                // The board is polled until the ushort at byte 4 reads 16, the centre X entered
                // above. Byte 6 holds the centre Y, 12, and green[3] is at byte 208.
                Assert.True(Ui.Until(() => BitConverter.ToUInt16(board.Read("GetLSC"), 4) == 16));
                byte[] written = board.Read("GetLSC");
                Assert.Equal(12, BitConverter.ToUInt16(written, 6));
                Assert.Equal(green[3], BitConverter.ToUInt16(written, 210 - 8 + 2 * 3));
                main.Dispose();
            }
        }

        [Fact]
        public void LscRefusesEntriesAndFailedRunsAndReleasesOldZooms()
        {
            using (Board board = MakeBoard(27, 17))
            {
                Form main;
                FormJaldeBexCalibrationLSC lsc = Open<FormJaldeBexCalibrationLSC>(board, ChipID.I5, out main);
                // A flat 2000 frame is enough here, since only the entry checks, the failed run
                // and the zoom are tested.
                LoadRaw(lsc, MakeRaw(board, (c, x, y) => 2000), "GenTable");
                // Enter on text that is no number in range gives the out-of-bound message.
                TextBox center = Board.Find<TextBox>(lsc, "InputCenterX_TextBox"), ctNum = Board.Find<TextBox>(lsc, "CTNum");
                // The upper bound in the message, 32, equals the frame width.
                center.Text = "";
                Ui.Press(center, Keys.Enter);
                Assert.Equal("InputCenterX is out of bound (range: 0~32).", Ui.Messages.Last());
                // Both a non-number and 70000 are refused for CTNum, whose range is 1~3, and the
                // box is reset to 3 each time.
                foreach (string text in new[] { "x", "70000" })
                {
                    ctNum.Text = text;
                    Ui.Press(ctNum, Keys.Enter);
                    Assert.Equal("CTNum is out of bound (range: 1~3).", Ui.Messages.Last());
                    Assert.Equal("3", ctNum.Text);
                }

                // CT Num left unentered, then Dump Data: the run fails, and nothing is stored or
                // offered to apply.
                ctNum.Text = "x";
                Board.Find<CheckBox>(lsc, "DumpData").Checked = true;
                Board.Find<Button>(lsc, "GenTable").PerformClick();
                Assert.StartsWith("LSC calibration fail!!", Ui.Messages.Last());
                Assert.False(Board.Find<Button>(lsc, "CaliApply").Enabled);

                // A second zoom disposes the first zoom bitmap, and reading Width on a disposed
                // Bitmap throws ArgumentException.
                lsc.DisplayImage_Zoom(200);
                Bitmap zoom = (Bitmap)Field(lsc, "m_bmpZoomImage");
                lsc.DisplayImage_Zoom(300);
                Assert.Throws<ArgumentException>(() => zoom.Width);
                main.Dispose();
            }
        }

        [Fact]
        public void AlscGainsPerGridNodeAndApply()
        {
            // This test uses a 15×17 grid on the I3A chip, and the board's ALSC buffer is sized
            // for that grid.
            using (Board board = MakeBoard(15, 17))
            {
                Form main;
                FormJaldeBexCalibrationALSC alsc = Open<FormJaldeBexCalibrationALSC>(board, ChipID.I3A, out main);
                // Brighter on the left: the gain rises to the right.
                LoadRaw(alsc, MakeRaw(board, (c, x, y) => 3000 - 60 * x), "GenTable");
                Board.Find<Button>(alsc, "GenTable").PerformClick();
                DataGridView table = Board.Find<DataGridView>(alsc, "AlscTable");
                // Column 7 of row 8 is the middle node of a 15×17 grid and holds 1024. The left
                // edge must be below 1024, and the right edge above both 1024 and column 10.
                int[] row = Row(table, 8);
                Assert.Equal(1024, row[7]);
                Assert.True(row[0] < 1024 && row[14] > 1024 && row[14] > row[10], string.Join(",", row));

                Board.Find<CheckBox>(alsc, "ApplyAll").Checked = true;
                Board.Find<Button>(alsc, "btn_ApplyToCamera").PerformClick();
                // After GridX, GridY, the CTs, the delta modes and the two 16-byte LUTs.
                Assert.True(Ui.Until(() => BitConverter.ToUInt16(board.Read("GetALSC"), 4 + 16 + 32 + 2 * (8 * 15 + 7)) == 1024));
                Assert.Equal(15, board.Read("GetALSC")[4]);

                // As in LSC: entries that are no number, and a failed run.
                TextBox gridX = Board.Find<TextBox>(alsc, "GridX_TextBox"), ctNum = Board.Find<TextBox>(alsc, "CTNum");
                gridX.Text = "x";
                Ui.Press(gridX, Keys.Enter);
                // On this grid GridX's range ends at 15.
                Assert.Equal("GridX is out of bound (range: 0~15).", Ui.Messages.Last());
                ctNum.Text = "x";
                Board.Find<CheckBox>(alsc, "DumpData").Checked = true;
                Board.Find<Button>(alsc, "GenTable").PerformClick();
                Assert.StartsWith("ALSC calibration fail!!", Ui.Messages.Last());
                // The failed run leaves the earlier table in the grid.
                Assert.Equal(1024, Row(table, 8)[7]);
                main.Dispose();
            }
        }

        [Fact]
        public void DeltaLutsReachTheAlscCalculation()
        {
            using (Board board = MakeBoard(27, 17))
            {
                Form main;
                FormJaldeBexCalibrationALSC alsc = Open<FormJaldeBexCalibrationALSC>(board, ChipID.I5, out main);
                // The same left-bright frame is used, now on a 27×17 grid.
                LoadRaw(alsc, MakeRaw(board, (c, x, y) => 3000 - 60 * x), "GenTable");
                Board.Find<Button>(alsc, "GenTable").PerformClick();
                int[] uniform = Row(Board.Find<DataGridView>(alsc, "AlscTable"), 8);
                // Wide steps first: the nodes move right, to darker places.
                Ui.OnDialog<FormDeltaSetting>(dialog =>
                {
                    dialog.DeltaModeAdvEnable_Changed = true;
                    // The LUT has 26 steps for 27 columns: the first 7 steps are 30 wide and the
                    // rest are 10.
                    dialog.DeltaXLut_Changed = Enumerable.Range(0, 26).Select(i => (byte)(i < 7 ? 30 : 10)).ToArray();
                });
                Board.Find<Button>(alsc, "SetDeltaFormatButton").PerformClick();
                Board.Find<Button>(alsc, "GenTable").Enabled = true;
                Board.Find<Button>(alsc, "GenTable").PerformClick();
                int[] spaced = Row(Board.Find<DataGridView>(alsc, "AlscTable"), 8);
                // The 1024 node is now column 13, the middle of 27. Columns 3 and 20 must fall
                // below the uniform grid's values, which shows the LUT reached the calculation.
                Assert.Equal(1024, spaced[13]);
                Assert.True(spaced[3] < uniform[3] && spaced[20] < uniform[20]);
                main.Dispose();
            }
        }
    }
}
