/*
 * Drives the gamma-fitting form from start to finish with generated images, and checks the curves
 * and files it produces. MakeChart paints twelve grey patches at levels given by Source or Target.
 * OpenBoth loads both charts by queuing each path with Ui.OnFileDialog before pressing the
 * matching open button, then drags a box over each picture. Match picks a curve type, presses the
 * match button and reads the private fitted table back by reflection. The tests check that table
 * against the 1/2.2 gamma linking Target to Source, and check the saved CSV, the CDF text view and
 * the persisted raw setting. They also call the image, VDF and curve-fit helpers directly.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GammaFitting;
using LibComm;
using Xunit;

namespace Tests
{
    public class GammaFittingTests
    {
        /// <summary>
        /// Cell offsets of the 12 patches in the marked box, in Draw_OecfROI's order.
        /// </summary>
        private static readonly float[,] Patches = { { 1.5f, 0 }, { 2.5f, 0 }, { 0.5f, 0.5f }, { 3.5f, 0.5f }, { 0, 1.5f }, { 4, 1.5f }, { 0, 2.5f }, { 4, 2.5f }, { 0.5f, 3.5f }, { 3.5f, 3.5f }, { 1.5f, 4 }, { 2.5f, 4 } };

        /// <summary>
        /// A 360 x 360 grey chart (shown at its own size) whose patch i has level(i), marked by a
        /// drag over the whole picture.
        /// </summary>
        private static string MakeChart(string folder, string name, Func<int, int> level)
        {
            using (Bitmap chart = new Bitmap(360, 360, PixelFormat.Format24bppRgb))
            using (Graphics g = Graphics.FromImage(chart))
            {
                // The 128 background is not a Source level (those are 20, 40, …, 240), so the
                // histogram bin at 120 counts only patch pixels.
                g.Clear(Color.FromArgb(128, 128, 128));
                for (int i = 0; i < 12; i++)
                {
                    // A 359-pixel box: cells of 71, inset 21.3, patches of 21.
                    float x = 21.3f + 71 * Patches[i, 0], y = 21.3f + 71 * Patches[i, 1];
                    using (Brush brush = new SolidBrush(Color.FromArgb(level(i), level(i), level(i))))
                    {
                        // Each patch is painted 5 pixels beyond its nominal cell on every side, 31
                        // pixels square. For example, patch 0 at offset (1.5, 0) has x = 21.3 +
                        // 106.5 = 127.8, so it spans x 122.8–153.8 and y 16.3–47.3.
                        g.FillRectangle(brush, x - 5, y - 5, 31, 31);
                    }
                }
                string path = Path.Combine(folder, name);
                // PNG is lossless, so each patch keeps its exact grey level when the form reads
                // the file back.
                chart.Save(path, ImageFormat.Png);
                return path;
            }
        }

        /// <summary>
        /// Patch i has level 20(i+1): 20 for patch 0, up to 240 for patch 11.
        /// </summary>
        private static int Source(int i)
        {
            return 20 * (i + 1);
        }

        /// <summary>
        /// Source is passed through a 1/2.2 power on the 0–255 scale and rounded. Source(4) = 100
        /// gives 255×(100/255)^(1/2.2) ≈ 166.6, so 167; Source(0) = 20 gives 80.
        /// </summary>
        private static int Target(int i)
        {
            return (int)Math.Round(255 * Math.Pow(Source(i) / 255.0, 1 / 2.2));
        }


        /// <summary>
        /// The form is created with an Ethernet IQComm on the board's folder. The source picture
        /// gets the Source chart and the target picture gets the Target chart, so a correct match
        /// follows a 1/2.2 gamma.
        /// </summary>
        private static Form OpenBoth(Board board, out PictureBox source, out PictureBox target)
        {
            Form form = IQTool.Program.CreateForm("FormGammaFitting", new IQComm(board.Folder, CONNECT_MODE.ETHERNET, ChipID.I5), ChipID.I5);
            form.Show();
            Ui.OnFileDialog(MakeChart(board.Folder, "source.png", Source));
            Board.Find<Button>(form, "btnOpenSource").PerformClick();
            Ui.OnFileDialog(MakeChart(board.Folder, "target.png", Target));
            Board.Find<Button>(form, "btnOpenTarget").PerformClick();
            source = Board.Find<PictureBox>(form, "picSource");
            target = Board.Find<PictureBox>(form, "picTarget");
            foreach (PictureBox picture in new[] { source, target })
            {
                // The drag from (0,0) to (359,359) covers the whole 359-pixel box whose cells
                // MakeChart laid out.
                Ui.Mouse(picture, "OnMouseDown", 0, 0);
                Ui.Mouse(picture, "OnMouseMove", 359, 359);
                // Released outside the picture: the corner stays where the drag left it.
                Ui.Mouse(picture, "OnMouseUp", 500, 400);
            }
            return form;
        }

        /// <summary>
        /// The combo text selects the fit. The result is read from the private m_pFitGamma field,
        /// so this helper relies on that field's name and its int[] type.
        /// </summary>
        private static int[] Match(Form form, string curve)
        {
            Board.Find<ComboBox>(form, "comboBoxChooseCurve").Text = curve;
            Board.Find<Button>(form, "btnMatchGamma").PerformClick();
            return (int[])form.GetType().GetField("m_pFitGamma", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void PatchMatchFollowsTheTargetsGammaAndSaves()
        {
            using (Board board = new Board())
            {
                PictureBox source, target;
                using (Form form = OpenBoth(board, out source, out target))
                {
                    // The picture keeps the chart at its own 360×360 size.
                    Assert.Equal(new Size(360, 360), source.Image.Size);
                    // Only one histogram bin at level 120 may be non-zero; that bin is patch 5's
                    // level.
                    Assert.Equal(1, Board.Find<System.Windows.Forms.DataVisualization.Charting.Chart>(form, "chartSourceHist").Series[0].Points.Count(p => p.YValues[0] > 0 && p.XValue == 120));
                    int[] table = Match(form, "Spline");
                    // The expected value is four times the 8-bit gamma, checked within ±12. For x
                    // = 100 that is 4×255×(100/255)^(1/2.2) ≈ 666.5; for x = 40 it is about 439.5.
                    foreach (int x in new[] { 40, 100, 160, 220 })
                    {
                        Assert.InRange(table[x], 4 * 255 * Math.Pow(x / 255.0, 1 / 2.2) - 12, 4 * 255 * Math.Pow(x / 255.0, 1 / 2.2) + 12);
                    }
                    // The save button writes one entry per line, line i holding table[i] with two
                    // decimals; the last entry, 255, is checked too.
                    string saved = Path.Combine(board.Folder, "gamma.csv");
                    Ui.OnFileDialog(saved);
                    Board.Find<Button>(form, "btnSaveMatchGamma").PerformClick();
                    string[] lines = File.ReadAllLines(saved);
                    Assert.Equal(table[100].ToString("F2"), lines[100]);
                    Assert.Equal(table[255].ToString("F2"), lines[255]);
                    Assert.Equal("Save File:" + saved + " Success!!", Ui.Messages.Last());
                }
            }
        }

        [Fact]
        public void ExponentialAndCdfMatching()
        {
            using (Board board = new Board())
            {
                PictureBox source, target;
                using (Form form = OpenBoth(board, out source, out target))
                {
                    // The exponential fit is held to a tighter ±8 around the same value at 100,
                    // about 666.5.
                    int[] table = Match(form, "Exponential");
                    Assert.InRange(table[100], 4 * 255 * Math.Pow(100 / 255.0, 1 / 2.2) - 8, 4 * 255 * Math.Pow(100 / 255.0, 1 / 2.2) + 8);

                    Board.Find<RadioButton>(form, "radio_useCDF").Checked = true;
                    Match(form, "Spline");
                    // In CDF mode the match is also read from the text box. Each of the first 256
                    // lines carries a level after a closing bracket, which is parsed here.
                    string[] matched = Board.Find<TextBox>(form, "txbMatchGamma").Lines;
                    // The source's patch at 100 maps near the target's patch for it (levels are
                    // matched in Y), and the table rises.
                    int[] levels = matched.Take(256).Select(line => int.Parse(line.Substring(line.IndexOf(']') + 1))).ToArray();
                    // Target(4) is 167, so the match at 100 must land between 159 and 175.
                    Assert.InRange(levels[100], Target(4) - 8, Target(4) + 8);
                    Assert.True(Enumerable.Range(1, 255).All(i => levels[i] >= levels[i - 1]));
                    // No source pixel lies between the patches at 100 and 120: those levels keep
                    // the match of 100.
                    Assert.Equal(levels[100], levels[119]);
                }
            }
        }

        [Fact]
        public void RawSettingIsKeptAndUsedByTheNextRawLoad()
        {
            // The form is created with a null IQComm, so only local raw loading is exercised.
            using (Board board = new Board())
            using (Form form = IQTool.Program.CreateForm("FormGammaFitting", null, ChipID.I5))
            {
                form.Show();
                string[] listed = null;
                // The callback first records the label of every setting under each category at the
                // property grid's root. It then sets a 40×20 raw at 12 bits with OB 0.
                Ui.OnDialog<FormRawSetting>(dialog =>
                {
                    // The selected item lies somewhere inside the tree; walking Parent until it is
                    // null reaches the root, whose children are the categories.
                    GridItem root = Board.Find<PropertyGrid>(dialog, "SettingPropertyGrid").SelectedGridItem;
                    while (root.Parent != null)
                    {
                        root = root.Parent;
                    }
                    listed = root.GridItems.Cast<GridItem>().SelectMany(category => category.GridItems.Cast<GridItem>()).Select(setting => setting.Label).ToArray();
                    dialog.RawWidth = 40;
                    dialog.RawHeight = 20;
                    dialog.RawBitWidth = 12;
                    dialog.RawOB = 0;
                });
                // The item is found by name among the drop-downs of the form's single MenuStrip;
                // clicking it shows the dialog handled above.
                ToolStripMenuItem item = form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripMenuItem>().SelectMany(menu => menu.DropDownItems.OfType<ToolStripMenuItem>()).Single(menu => menu.Name == "rawSettingToolStripMenuItem");
                item.PerformClick();
                // The width chosen in the dialog is stored in the application settings, which the
                // later raw load depends on.
                Assert.Equal(40, GammaFitting.Properties.Settings.Default.RawWidth);
                // The grid lists the dialog's settings, none of the Form's own properties.
                Assert.Equal(new[] { "RawBgain", "RawBitWidth", "RawFormat", "RawHeight", "RawOB", "RawOBRatio", "RawRgain", "RawWidth" }, listed);
                // The dialog is answered with MakeRaw's path plus a .raw suffix, and the file is
                // renamed to that name so the open button finds it.
                Ui.OnFileDialog(RawImageTests.MakeRaw(40, 20, 1000, 2000, 3000) + ".raw");
                File.Move(Ui.PendingFile.Substring(0, Ui.PendingFile.Length - 4), Ui.PendingFile);
                Board.Find<Button>(form, "btnOpenSource").PerformClick();
                Bitmap shown = (Bitmap)Board.Find<PictureBox>(form, "picSource").Image;
                // The 40×20 raw is shown 16 times larger, at 640×320.
                Assert.Equal(new Size(640, 320), shown.Size);
                // The three levels are scaled from 12 bits to 8 and rounded: 1000×255/4095 ≈ 62.3,
                // 2000 gives 124.5 → 125, and 3000 gives 186.8 → 187.
                Assert.Equal(Color.FromArgb(62, 125, 187), shown.GetPixel(300, 150));
            }
        }

        [Fact]
        public void ImageFilesKeepPaddedRowsOddWidthsAndNoStaleLines()
        {
            using (Board board = new Board())
            {
                // 5 pixels wide: rows padded to 16 bytes and an odd last pixel. Row 0 black, row 1
                // red.
                Bitmap bitmap = new Bitmap(5, 2, PixelFormat.Format24bppRgb);
                for (int x = 0; x < 5; x++)
                {
                    bitmap.SetPixel(x, 1, Color.Red);
                }
                string yuv = Path.Combine(board.Folder, "frame.yuv");
                Assert.Equal("", ImageAnalysis.SaveBitmapToYuv(ref bitmap, yuv));
                byte[] data = File.ReadAllBytes(yuv);
                // The file holds 24 bytes for 10 pixels. The sampled bytes are 0 in the first half
                // and 76 in the second. 76 is 0.299×255 rounded down, the luma of pure red, so row
                // 1's red is read across the padded stride and no row-0 byte picks it up.
                Assert.Equal(24, data.Length);
                Assert.Equal(new byte[] { 0, 0, 76, 76, 76, 76 }, new[] { data[0], data[10], data[12], data[14], data[20], data[22] });
                ImAwbBench[] bench;
                // Six identical rectangles cover row 1. The last result averages pure red, so row
                // 1 is found past row 0's 16-byte stride.
                ImageAnalysis.GetAwbBench(ref bitmap, Enumerable.Repeat(new Rectangle(0, 1, 5, 1), 6).ToArray(), out bench);
                Assert.Equal(new double[] { 255, 0, 0 }, new[] { bench[5].AvgR, bench[5].AvgG, bench[5].AvgB });

                // A folder whose name holds "raw", and files left from an earlier, longer run.
                string folder = Directory.CreateDirectory(Path.Combine(board.Folder, "raws")).FullName;
                File.WriteAllBytes(Path.Combine(folder, "scene_0001.raw"), new byte[4]);
                File.WriteAllLines(Path.Combine(folder, "scene_0001.vdf"), Enumerable.Repeat("stale", 20));
                // The batch file under the name the code gives it.
                File.WriteAllLines(folder + "\\scenego.bat", Enumerable.Repeat("stale", 20));
                string template = Path.Combine(board.Folder, "template.vdf");
                // The template has 11 lines: three keys, then eight filler lines.
                File.WriteAllLines(template, new[] { "SRCFilename = a", "DSTPath = b", "StartIdx = 0" }.Concat(Enumerable.Repeat("x", 8)));
                System.Collections.Generic.List<string> lights = new System.Collections.Generic.List<string>();
                // scene_0001.raw yields scene_0001.vdf beside it, the single entry placed in
                // lights.
                ImageAnalysis.CreateCmodelVdfFiles(template, folder, ref lights);
                Assert.Equal(new[] { Path.Combine(folder, "scene_0001.vdf") }, lights);
                // The .vdf is rewritten to the template's 11 lines, so none of the 20 stale lines
                // remain. StartIdx becomes 1, matching the _0001 in the raw's name.
                Assert.Equal(11, File.ReadAllLines(lights[0]).Length);
                Assert.Equal("StartIdx = 1", File.ReadAllLines(lights[0])[2]);
                // The batch file is replaced by a single DS_2D line that quotes the new .vdf path.
                Assert.Equal(new[] { "DS_2D \"" + lights[0] + "\"" }, File.ReadAllLines(folder + "\\scenego.bat"));
            }
        }

        [Fact]
        public void SplineAndExponentialFitsPassThroughTheirPoints()
        {
            // The six knots lie on a square-root curve; for example y[3] = 255×√(150/255) ≈ 195.6.
            float[] x = { 0, 50, 100, 150, 200, 255 };
            float[] y = x.Select(v => (float)(255 * Math.Pow(v / 255.0, 0.5))).ToArray();
            float[] xs, ys;
            // FitGeometric resamples to 256 points running from x = 0 to x = 255. The point whose
            // x is nearest 150 must lie within 2 of the knot there.
            CubicSpline.FitGeometric(x, y, 256, out xs, out ys);
            Assert.Equal(256, xs.Length);
            Assert.Equal(0, xs[0], 3);
            Assert.Equal(255, xs[255], 3);
            Assert.Equal(255, ys[255], 3);
            int near = Enumerable.Range(0, 256).OrderBy(i => Math.Abs(xs[i] - 150)).First();
            Assert.InRange(ys[near], y[3] - 2, y[3] + 2);
            // Both coordinates run in order along the curve.
            Assert.True(Enumerable.Range(1, 255).All(i => xs[i] >= xs[i - 1] && ys[i] >= ys[i - 1]));

            // ExpFit, given 300, still returns 256 points here. ys[128] must equal 255×√(128/255)
            // ≈ 180.7 to one decimal place.
            ExponentialFit.ExpFit(x, y, 300, out xs, out ys);
            Assert.Equal(256, xs.Length);
            Assert.Equal(255 * Math.Pow(128 / 255.0, 0.5), ys[128], 1);
        }
    }
}
