/*
 * Tests the colour-correction code against synthetic charts whose correct answer is known in
 * advance. Chart paints the Patches colours as a 6 × 4 grid of 100 px cells, optionally blended
 * towards each colour's channel sum. Drag replays the mouse gesture FormLoadImage needs to place
 * its grid; tests that run the command-line examples register that drag through Ui.OnDialog before
 * the run, so the dialog is answered when it opens. Ccm builds a CcmUtility with an identity
 * matrix and identity curves, so any fitted error comes only from the colours supplied.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CCMAnalyzer;
using IspUtility;
using Xunit;

namespace Tests
{
    public class CcmTests
    {
        /// <summary>
        /// Colours as R, G, B, six per chart row in reading order; the last six (indices 18 to 23)
        /// have nearly equal channels and form the grey row that the white-balance test tints.
        /// </summary>
        private static readonly int[][] Patches =
        {
            new[] { 115, 82, 68 }, new[] { 194, 150, 130 }, new[] { 98, 122, 157 }, new[] { 87, 108, 67 }, new[] { 133, 128, 177 }, new[] { 103, 189, 170 },
            new[] { 214, 126, 44 }, new[] { 80, 91, 166 }, new[] { 193, 90, 99 }, new[] { 94, 60, 108 }, new[] { 157, 188, 64 }, new[] { 224, 163, 46 },
            new[] { 56, 61, 150 }, new[] { 70, 148, 73 }, new[] { 175, 54, 60 }, new[] { 231, 199, 31 }, new[] { 187, 86, 149 }, new[] { 8, 133, 161 },
            new[] { 243, 243, 242 }, new[] { 200, 200, 200 }, new[] { 160, 160, 160 }, new[] { 122, 122, 121 }, new[] { 85, 85, 85 }, new[] { 52, 52, 52 },
        };

        /// <summary>
        /// A 640 x 480 picture of the 24 patches in 100 px cells from (20, 20), each colour mixed
        /// as 1 - 3m of itself and m of every channel.
        /// </summary>
        private static Bitmap Chart(double m)
        {
            Bitmap bitmap = new Bitmap(640, 480, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.FromArgb(48, 48, 48));
                for (int i = 0; i < 24; i++)
                {
                    // Each channel keeps 1 - 3m of itself and gains m of the channel sum, so the
                    // weights total 1; for patch 0 at m = 0.1 the sum is 265, giving R = 115 × 0.7
                    // + 26.5 = 107, G = 83.9 → 84 and B = 74.1 → 74.
                    int[] c = Patches[i].Select(v => (int)Math.Round(v * (1 - 3 * m) + Patches[i].Sum() * m)).ToArray();
                    using (Brush brush = new SolidBrush(Color.FromArgb(c[0], c[1], c[2])))
                    {
                        // Cell i sits in column i % 6 and row i / 6, so cells span x 20 to 620 and
                        // y 20 to 420 with the grey background around them; later tests sample
                        // cell centres such as (270, 270) for patch 14.
                        g.FillRectangle(brush, 20 + 100 * (i % 6), 20 + 100 * (i / 6), 100, 100);
                    }
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Drags the grid over the chart, from (30, 30) to (566, 366) of the picture or the other
        /// way round.
        /// </summary>
        private static void Drag(FormLoadImage form, bool rightToLeft)
        {
            PictureBox picture = Board.Find<PictureBox>(form, "picSelectImage");
            // Points are given in chart pixels and scaled by the ratio of the picture box's image
            // width to 640; with the 640-wide chart the scale is 1 and the drag runs from (30, 30)
            // to (566, 366).
            double scale = picture.Image.Width / 640.0;
            Point from = new Point((int)(30 * scale), (int)(30 * scale)), to = new Point((int)(566 * scale), (int)(366 * scale));
            if (rightToLeft)
            {
                Point swap = from;
                from = to;
                to = swap;
            }
            // Press, one move to the midpoint and release are sent in that order; the
            // right-to-left case feeds the same corners reversed.
            Ui.Mouse(picture, "OnMouseDown", from.X, from.Y);
            Ui.Mouse(picture, "OnMouseMove", (from.X + to.X) / 2, (from.Y + to.Y) / 2);
            Ui.Mouse(picture, "OnMouseUp", to.X, to.Y);
        }

        /// <summary>
        /// Identity curve: entry k holds k for 0 to 255, so every 8-bit level passes unchanged.
        /// </summary>
        private static int[] Gamma()
        {
            return Enumerable.Range(0, 256).ToArray();
        }

        /// <summary>
        /// Each call makes three new arrays, so no two instances are handed the same array through
        /// the ref parameters.
        /// </summary>
        private static CcmUtility Ccm(RGBColor[] source, LabColor[] target, int[] weights)
        {
            int[] r = Gamma(), g = Gamma(), b = Gamma();
            return new CcmUtility(0, 0, 0, new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, source, target, weights, ref r, ref g, ref b);
        }

        [Fact]
        public void ExampleFitsTheMatrixThatUndoesTheMixing()
        {
            // Source is the chart mixed at 0.1 and target the unmixed one, so the ideal correction
            // is the inverse of the mixing.
            string source = Path.GetTempFileName() + ".png", target = Path.GetTempFileName() + ".png";
            Chart(0.1).Save(source, ImageFormat.Png);
            Chart(0).Save(target, ImageFormat.Png);
            // Registered before the run so that the FormLoadImage dialog the example opens
            // receives a left-to-right drag.
            Ui.OnDialog<FormLoadImage>(form => Drag(form, false));
            string[] lines = AwbAnalyzerComboTests.RunExample("ccm", source, target);
            // The first three output lines are the matrix rows as space-separated numbers, read
            // into nine values in row order.
            double[] matrix = lines.Take(3).SelectMany(line => line.Split(' ')).Select(double.Parse).ToArray();
            // The mixing is 0.7 I + 0.1 (all ones); its inverse is 1 / 0.7 on the diagonal less
            // 0.1 / 0.7 everywhere.
            for (int i = 0; i < 9; i++)
            {
                // Diagonal entries are indices 0, 4 and 8 (i % 4 == 0) and must be within 0.05 of
                // 0.9 / 0.7 ≈ 1.2857; the others must be within 0.05 of -0.1 / 0.7 ≈ -0.1429,
                // values whose rows sum to 1.
                Assert.InRange(matrix[i], (i % 4 == 0 ? 1 / 0.7 : 0) - 0.1 / 0.7 - 0.05, (i % 4 == 0 ? 1 / 0.7 : 0) - 0.1 / 0.7 + 0.05);
            }
            // The fourth field of the fourth output line must lie between 0 and 1.5.
            Assert.InRange(double.Parse(lines[3].Split(' ')[3]), 0, 1.5);
            using (Bitmap preview = new Bitmap(Path.ChangeExtension(source, ".ccm.png")))
            using (Bitmap expected = new Bitmap(target))
            {
                // Centres of cells 0, 9, 13 and 23, one per chart row; the corrected preview must
                // match the unmixed chart within 3 levels per channel.
                foreach (Point p in new[] { new Point(70, 70), new Point(370, 170), new Point(170, 270), new Point(570, 370) })
                {
                    Color a = preview.GetPixel(p.X, p.Y), e = expected.GetPixel(p.X, p.Y);
                    Assert.True(Math.Abs(a.R - e.R) <= 3 && Math.Abs(a.G - e.G) <= 3 && Math.Abs(a.B - e.B) <= 3, a + " " + e);
                }
            }
            // A hue of 64 steps (60 degrees) turns the red patch towards yellow.
            AwbAnalyzerComboTests.RunExample("ccm", source, target, "64", "64");
            using (Bitmap turned = new Bitmap(Path.ChangeExtension(source, ".ccm.png")))
            using (Bitmap expected = new Bitmap(target))
            {
                // (270, 270) is the centre of cell 14, which holds 175, 54, 60; the turned preview
                // must raise green by more than 60 while keeping red within 40.
                Color red = expected.GetPixel(270, 270), shifted = turned.GetPixel(270, 270);
                Assert.True(shifted.G - red.G > 60 && Math.Abs(shifted.R - red.R) < 40, shifted + " " + red);
            }
            File.Delete(Path.ChangeExtension(source, ".ccm.png"));
            File.Delete(source);
            File.Delete(target);
        }

        [Fact]
        public void FormLoadImageMeasuresADragAndRefusesOneFromTheRight()
        {
            // Each direction gets a fresh form; only left-to-right enables OK, and the remaining
            // checks run for that case alone.
            foreach (bool rightToLeft in new[] { false, true })
            {
                using (FormLoadImage form = new FormLoadImage(Chart(0), 24))
                {
                    form.Show();
                    Assert.True(Ui.Until(() => form.Visible));
                    Drag(form, rightToLeft);
                    Assert.Equal(!rightToLeft, Board.Find<Button>(form, "btnSelectOk").Enabled);
                    if (rightToLeft)
                    {
                        continue;
                    }
                    // A click without a drag marks no patch, so OK turns off again.
                    PictureBox picture = Board.Find<PictureBox>(form, "picSelectImage");
                    // Press and release at the same point make a zero-size drag.
                    Ui.Mouse(picture, "OnMouseDown", 50, 50);
                    Ui.Mouse(picture, "OnMouseUp", 50, 50);
                    Assert.False(Board.Find<Button>(form, "btnSelectOk").Enabled);
                    Drag(form, false);
                    // Rectangles and the colours measured in them are read back after a fresh
                    // drag.
                    form.GetSelectROI(out Rectangle[] rectangles);
                    form.GetColorMatrixInfo(out RGBColor[] rgb, out LabColor[] lab);
                    Assert.Equal(24, rectangles.Length);
                    for (int i = 0; i < 24; i++)
                    {
                        // Each block sits inside its patch's cell.
                        Rectangle cell = new Rectangle(20 + 100 * (i % 6), 20 + 100 * (i / 6), 100, 100);
                        // Each block must lie inside cell i and be wider than 20 px; because cells
                        // are flat fills, its measured RGB must equal the patch exactly.
                        Assert.True(cell.Contains(rectangles[i]) && rectangles[i].Width > 20, i + ": " + rectangles[i]);
                        Assert.Equal(Patches[i], new[] { rgb[i].R, rgb[i].G, rgb[i].B }.Select(v => (int)v));
                    }
                    // Patch 18 (243, 243, 242) must convert to an L* between 95.5 and 96.5.
                    Assert.InRange(lab[18].L, 95.5, 96.5);
                    // Block Size 50 halves each block about its centre.
                    HScrollBar blockSize = Board.Find<HScrollBar>(form, "hsbBlockSize");
                    blockSize.Value = 50;
                    // Setting Value raises no Scroll event, so the protected OnScroll is invoked
                    // through reflection with an EndScroll at 50 to make the form resize its
                    // blocks.
                    typeof(ScrollBar).GetMethod("OnScroll", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(blockSize, new object[] { new ScrollEventArgs(ScrollEventType.EndScroll, 50) });
                    form.GetSelectROI(out Rectangle[] halves);
                    for (int i = 0; i < 24; i++)
                    {
                        // Doubled width within 4 px of the original and a centre within 3 px allow
                        // for integer halving.
                        Assert.InRange(halves[i].Width * 2, rectangles[i].Width - 4, rectangles[i].Width + 4);
                        Assert.InRange(halves[i].X + halves[i].Width / 2, rectangles[i].X + rectangles[i].Width / 2 - 3, rectangles[i].X + rectangles[i].Width / 2 + 3);
                    }
                }
            }
        }

        [Fact]
        public void LabErrorIsTheWeightedMeanAndTheBestRunKeepsItsWorstPatch()
        {
            // The first 18 patches serve as source, with their own Lab values as target, so any
            // error comes only from the edits below.
            RGBColor[] source = Patches.Take(18).Select(c => new RGBColor(c[0], c[1], c[2])).ToArray();
            LabColor[] target = source.Select(c =>
            {
                double l = 0, a = 0, b = 0;
                ImageAnalysis.RGB2CIELab(c.R, c.G, c.B, ref l, ref a, ref b);
                return new LabColor(l, a, b);
            }).ToArray();
            // Patch 0 is 5 away in Lab (3 in L, 4 in a), counted twice; patch 1 counts not at all.
            target[0].L += 3;
            target[0].a += 4;
            target[1].b += 10;
            // Every weight is 100 except patch 0 at 200 and patch 1 at 0, for a total of 1800.
            int[] weights = Enumerable.Repeat(100, 18).ToArray();
            weights[0] = 200;
            weights[1] = 0;
            CcmUtility ccm = Ccm(source, target, weights);
            ccm.m_LabErrorTarget = 1000;
            // Only patches 0 and 1 differ, by 5 and 10. The weighted mean is 5 × 200 / 1800 =
            // 10/18, and the maximum of 10 comes from patch 1 even though its weight is 0.
            Assert.Equal(10.0 / 18, ccm.OptimizeCCM(new double[] { 1, 0, 0, 1, 0, 1 }), 6);
            Assert.Equal(10.0, ccm.m_LabErrorMax, 6);
            // A worse evaluation does not replace the best record.
            ccm.OptimizeCCM(new double[] { 0.9, 0, 0, 1, 0, 1 });
            Assert.Equal(10.0, ccm.m_LabErrorMax, 6);
            // The fit keeps each row summing to 1 and reports the best record it saw.
            ccm.FindCRS2Minimum();
            for (int row = 0; row < 3; row++)
            {
                Assert.Equal(1.0, ccm.m_ColorMatrix.Skip(row * 3).Take(3).Sum(), 9);
            }
            // The fitted average plus maximum may not exceed the starting record's 10/18 + 10.
            Assert.InRange(ccm.m_LabErrorAvg + ccm.m_LabErrorMax, 0, 10.0 / 18 + 10);
            LabColor[] corrected = source.Select(c => new LabColor(0, 0, 0)).ToArray();
            // Applying the fitted matrix to the source must put patch 5's L* within 2 of its
            // unedited target.
            ccm.GetColorLabWithCCMGamma(source, ccm.m_ColorMatrix, corrected);
            Assert.InRange(corrected[5].L, target[5].L - 2, target[5].L + 2);
        }

        [Fact]
        public void LabConversionFollowsSrgbUnderD65()
        {
            double l = 0, a = 0, b = 0;
            // White and pure red are checked against their sRGB/D65 Lab values to one decimal.
            ImageAnalysis.RGB2CIELab(255, 255, 255, ref l, ref a, ref b);
            Assert.Equal(new[] { 100.0, 0, 0 }, new[] { l, a, b }.Select(v => Math.Round(v, 1)));
            ImageAnalysis.RGB2CIELab(255, 0, 0, ref l, ref a, ref b);
            Assert.Equal(new[] { 53.2, 80.1, 67.2 }, new[] { l, a, b }.Select(v => Math.Round(v, 1)));
            // Dark values take the linear parts of both curves.
            ImageAnalysis.RGB2CIELab(5, 5, 5, ref l, ref a, ref b);
            // 5 / 255 ≈ 0.0196 is below the sRGB threshold, giving linear 0.0196 / 12.92 ≈
            // 0.00152; that Y is below 0.008856, so L* = 903.3 × 0.00152 ≈ 1.37.
            Assert.Equal(1.37, l, 2);
        }

        [Fact]
        public void HsvPreviewsApplyTheMatrixOnce()
        {
            Bitmap source = Chart(0.1);
            // The matrix is the rounded inverse of the 0.1 mixing, and identity is passed as the
            // second matrix.
            double[] matrix = { 1.2857, -0.1429, -0.1428, -0.1429, 1.2857, -0.1428, -0.1428, -0.1429, 1.2857 }, identity = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            CcmUtility ccm = Ccm(null, null, null);
            Bitmap plain = new Bitmap(640, 480), hsv = new Bitmap(640, 480), hsvOnly = new Bitmap(640, 480);
            // The plain preview is the reference; both HSV paths must reproduce it within 1 level
            // at the centres of cells 0, 9 and 13.
            ccm.GetColor(matrix, identity, 100, new double[9], source, plain);
            // Hue 0 and saturation 64 leave the colour as it is.
            ccm.GetHSVColor(matrix, identity, 100, new double[9], source, hsv, 0, 64);
            ccm.GethsvColor(matrix, source, hsvOnly, 0, 64);
            foreach (Point p in new[] { new Point(70, 70), new Point(370, 170), new Point(170, 270) })
            {
                Color expected = plain.GetPixel(p.X, p.Y);
                foreach (Color c in new[] { hsv.GetPixel(p.X, p.Y), hsvOnly.GetPixel(p.X, p.Y) })
                {
                    Assert.True(Math.Abs(c.R - expected.R) <= 1 && Math.Abs(c.G - expected.G) <= 1 && Math.Abs(c.B - expected.B) <= 1, c + " " + expected);
                }
            }
        }

        [Fact]
        public void WhiteBalanceFromTheGreyPatches()
        {
            // The chart as a 12-bit RGGB raw whose grey row holds R at 0.8 and B at 0.9 of G.
            string chart = Path.GetTempFileName();
            using (Bitmap picture = Chart(0))
            {
                // Writes 640 × 480 samples, each a 16-bit value of 16 × the 8-bit level: R at even
                // row and even column, B at odd row and odd column, G elsewhere.
                File.WriteAllBytes(chart, Enumerable.Range(0, 640 * 480).SelectMany(i =>
                {
                    Color c = picture.GetPixel(i % 640, i / 640);
                    // Rows 320 to 419 and columns 20 to 619 cover the fourth row of cells, patches
                    // 18 to 23.
                    double tint = i / 640 >= 320 && i / 640 < 420 && i % 640 >= 20 && i % 640 < 620 ? 1 : 0;
                    int level = i % 2 == 0 && i / 640 % 2 == 0 ? (int)(c.R * (1 - 0.2 * tint)) : i % 2 == 1 && i / 640 % 2 == 1 ? (int)(c.B * (1 - 0.1 * tint)) : c.G;
                    return BitConverter.GetBytes((ushort)(16 * level));
                }).ToArray());
            }
            Ui.OnDialog<FormLoadImage>(form => Drag(form, false));
            string[] lines = AwbAnalyzerComboTests.RunExample("wb", chart, "640", "480", "12", "BAYER_RG", chart + ".bmp");
            // G / R and G / B of the grey patches, 1024 = 1.0.
            int[] gains = lines[0].Split(' ').Where(word => word.Length > 0 && char.IsDigit(word[0])).Select(int.Parse).ToArray();
            // 1 / 0.8 × 1024 = 1280 and 1 / 0.9 × 1024 ≈ 1138; the ranges allow for truncation
            // when R and B were scaled.
            Assert.InRange(gains[0], 1270, 1290);
            Assert.InRange(gains[1], 1130, 1150);
            using (Bitmap saved = new Bitmap(chart + ".bmp"))
            {
                // (270, 370) is the centre of cell 20 (160, 160, 160); after balancing, its
                // channels must agree within 2 levels.
                Color c = saved.GetPixel(270, 370);
                Assert.True(Math.Abs(c.R - c.G) <= 2 && Math.Abs(c.B - c.G) <= 2 && c.G > 100, c.ToString());
            }
            File.Delete(chart + ".bmp");
            File.Delete(chart);

            // A 64 × 48 raw with 4 × 4 blocks on an 8 px pitch exercises the two error returns;
            // OpenFile returns an empty string on success.
            string path = RawImageTests.MakeRaw(64, 48, 1000, 2000, 1500);
            RawImage raw = new RawImage(RAW_FORMAT.BAYER_RG, 12, 64, 48);
            Assert.Equal("", raw.OpenFile(path));
            Rectangle[] rectangles = Enumerable.Range(0, 24).Select(i => new Rectangle(4 + 8 * (i % 6), 4 + 8 * (i / 6), 4, 4)).ToArray();
            CcmUtility ccm = Ccm(null, null, null);
            Bitmap balanced;
            // Without the last six rectangles the gain calculation fails, and a null raw image
            // gets its own message.
            Assert.Equal("Calcaulte WB gain error!!", ccm.GetRawImageWidthWB(raw, rectangles.Take(18).ToArray(), out balanced));
            Assert.Equal("No raw data image!!", ccm.GetRawImageWidthWB(null, rectangles, out balanced));
            File.Delete(path);
        }
    }
}
