/*
 * Tests the white-balance code two ways: block statistics built in memory and fed straight to
 * ClassAwbAlgo, and raw images from RawImageTests.MakeRaw run through the examples program or
 * ClassRawImage. Algo makes every algorithm test call LightAreaInit, SetAlgoType,
 * AWB_GetStatistics and AWB_CalcGain in that order before any gain, count or colour temperature is
 * read. RunExample captures what the examples program prints. Raw and bitmap files a test makes
 * are deleted only once its checks have passed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using AwbAnalyzerCombo;
using Xunit;
using AwbLightCount = AwbAnalyzer.FormAwbAnalyzer.AwbLightCount;
using AwbStatisColor = AwbAnalyzer.FormAwbAnalyzer.AwbStatisColor;

namespace Tests
{
    public class AwbAnalyzerComboTests
    {
        /// <summary>
        /// 128 x 90 blocks: the first in area 3 (R/G 45, B/G 70), then area 6 (R/G 75, B/G 35),
        /// then grey blocks that lie in no area, then blocks clipped at 230.
        /// </summary>
        private static AwbStatisRGB Statistics(int area3, int area6, int grey, int clipped, int g = 100)
        {
            AwbStatisRGB statis = new AwbStatisRGB { Width = 128, Height = 90 };
            // Colours are scaled by g / 100 with integer division, so at g = 200 an area 3 block
            // is (90, 200, 140); clipped blocks stay at 230 whatever g is. The order of the four
            // groups is the order of the list.
            statis.LongExposureStatis.AddRange(Enumerable.Repeat(0, area3).Select(i => new AwbStatisColor(45 * g / 100, g, 70 * g / 100))
                .Concat(Enumerable.Repeat(0, area6).Select(i => new AwbStatisColor(75 * g / 100, g, 35 * g / 100)))
                .Concat(Enumerable.Repeat(0, grey).Select(i => new AwbStatisColor(g, g, g)))
                .Concat(Enumerable.Repeat(0, clipped).Select(i => new AwbStatisColor(230, 230, 230))));
            return statis;
        }

        private static ClassAwbAlgo Algo(AwbAlgMode mode, AwbExposureType exposure, AwbStatisRGB statis)
        {
            ClassAwbAlgo algo = new ClassAwbAlgo();
            algo.LightAreaInit();
            algo.SetAlgoType(mode);
            // The statistics are read before the gain is calculated; the gains, counts and colour
            // temperature are read only after AWB_CalcGain.
            algo.AWB_GetStatistics(exposure, statis);
            algo.AWB_CalcGain();
            return algo;
        }

        /// <summary>
        /// Runs the examples program and gives the lines it printed.
        /// </summary>
        internal static string[] RunExample(params string[] args)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Console.Out is swapped for the whole of Main, so every line the program prints lands
            // in output.
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, Examples.Program.Main(args));
            }
            finally
            {
                // Restored in finally, so a failed exit-code check does not leave later tests
                // writing into this StringWriter.
                Console.SetOut(console);
            }
            return output.ToString().Split('\n');
        }

        private static string[] Awb(string raw)
        {
            // The 256 x 180 passed here must match the size the raw files are made at in the test
            // below.
            return RunExample("awb", raw, "256", "180", "12", "BAYER_RG", raw + ".bmp");
        }

        private static int[] Gains(string line)
        {
            // Splitting on spaces and colons and keeping only tokens that start with a digit drops
            // the labels; a token that starts with a digit but holds other characters makes
            // int.Parse throw.
            return line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries).Where(s => char.IsDigit(s[0])).Select(int.Parse).ToArray();
        }

        [Fact]
        public void ExampleBalancesReddishAndBluishGreyToGrey()
        {
            string reddish = RawImageTests.MakeRaw(256, 180, 1500, 2000, 700), bluish = RawImageTests.MakeRaw(256, 180, 900, 2000, 1600);
            string[] warm = Awb(reddish), cold = Awb(bluish);
            // G / R and G / B scaled by 1024, at 8-bit statistics.
            Assert.Equal(new[] { 1374, 2954 }, Gains(warm[0]));
            Assert.Equal(new[] { 2274, 1278 }, Gains(cold[0]));
            // The second line holds four characters before its number; the reddish image must read
            // 2300 to 4000 and the bluish one 6500 to 15000.
            Assert.InRange(int.Parse(warm[1].Substring(4)), 2300, 4000);
            Assert.InRange(int.Parse(cold[1].Substring(4)), 6500, 15000);
            foreach (string path in new[] { reddish, bluish })
            {
                using (Bitmap bitmap = new Bitmap(path + ".bmp"))
                {
                    Color c = bitmap.GetPixel(101, 77);
                    // After balancing, the pixel's red and blue must each be within 2 of green,
                    // and green above 100.
                    Assert.True(Math.Abs(c.R - c.G) <= 2 && Math.Abs(c.B - c.G) <= 2 && c.G > 100, c.ToString());
                }
                File.Delete(path);
                File.Delete(path + ".bmp");
            }
        }

        [Theory]
        // Sums of blocks, each plus half the count: G / R and G / B scaled by 1024.
        // All blocks in range: 6000 x 45 + 3000 x 75 + 2500 x 100 red.
        [InlineData(AwbAlgMode.e_AWB_ALG_GRAYWORLD, 1576, 1515)]
        // The two fullest areas, weighted by count: (6000 x 2261 + 3000 x 1363) / 9000.
        [InlineData(AwbAlgMode.e_AWB_ALG_NORMAL, 1961, 1938)]
        // Areas 2 to 7 pooled: 1024 x 904500 / 499500.
        [InlineData(AwbAlgMode.e_AWB_ALG_BALANCE, 1854, 1749)]
        public void EachModeGivesItsGains(AwbAlgMode mode, int gainR, int gainB)
        {
            ClassAwbAlgo algo = Algo(mode, AwbExposureType.E_AWB_LONG_EXPOSURE, Statistics(6000, 3000, 2500, 20));
            Assert.Equal(gainR, algo.m_FinalGainR);
            Assert.Equal(gainB, algo.m_FinalGainB);
            algo.GetStatisCount(out AwbLightCount[] counts);
            // Only areas 3 and 6 hold blocks, so the 2500 grey and 20 clipped blocks fall in no
            // area.
            Assert.Equal(new[] { 0, 0, 0, 6000, 0, 0, 3000, 0, 0, 0 }, counts.Select(c => c.Count));
        }

        [Fact]
        public void BrightBlocksOfBothExposuresDoNotWrapTheGains()
        {
            // 2 x 11520 blocks at G = 200 sum past 2^32 / 1024.
            AwbStatisRGB statis = Statistics(11520, 0, 0, 0, 200);
            // The short exposure gets the very same blocks, so both exposures hold 11520 blocks
            // each.
            statis.ShortExposureStatis.AddRange(statis.LongExposureStatis);
            foreach (AwbAlgMode mode in new[] { AwbAlgMode.e_AWB_ALG_GRAYWORLD, AwbAlgMode.e_AWB_ALG_BALANCE })
            {
                ClassAwbAlgo algo = Algo(mode, AwbExposureType.E_AWB_BOTH_EXPOSURE, statis);
                // Identical blocks in both exposures give the same gains as the long exposure
                // alone, in both modes.
                Assert.Equal(2268, algo.m_FinalGainR);
                Assert.Equal(1461, algo.m_FinalGainB);
            }
            // Both exposures asked for while only the long one was measured: the long one counts.
            Assert.Equal(2268, Algo(AwbAlgMode.e_AWB_ALG_GRAYWORLD, AwbExposureType.E_AWB_BOTH_EXPOSURE, Statistics(11520, 0, 0, 0, 200)).m_FinalGainR);
        }

        [Fact]
        public void AreaChecksAndEditsRebuildTheColourTemperature()
        {
            // 128 x 90 = 11520, so every block lies in area 6.
            ClassAwbAlgo algo = Algo(AwbAlgMode.e_AWB_ALG_BALANCE, AwbExposureType.E_AWB_LONG_EXPOSURE, Statistics(0, 11520, 0, 0));
            int colourTemperature = algo.m_ColorTemp;
            algo.GetCtCurveAreaRect(out Rectangle[] areas);
            Assert.Equal("no param data!!", algo.SetLightAreaFromRect(null));
            // Nine rectangles are one too few, and the list is refused before its contents are
            // looked at.
            Assert.Equal("param size error!!", algo.SetLightAreaFromRect(areas.Take(9).ToArray()));
            Rectangle[] stacked = (Rectangle[])areas.Clone();
            stacked[2].Y = stacked[1].Y;
            Assert.Equal("param data error!!", algo.SetLightAreaFromRect(stacked));
            Rectangle[] below = (Rectangle[])areas.Clone();
            below[7].Height = below[7].Y + 1;
            Assert.Equal("param data error!!", algo.SetLightAreaFromRect(below));
            // The refused edits leave the areas exactly as they were.
            algo.GetCtCurveAreaRect(out Rectangle[] kept);
            Assert.Equal(areas, kept);
            // Lowering area 6's bottom edge changes its B gain, so the same gains read another CT.
            algo.SetLightAreaCaliRectByCtrlRange(6, 0, 14);
            // The gains are worked out again, since the edited area only changes the result
            // through a new calculation.
            algo.AWB_CalcGain();
            // The R gain stays 1363, so only the colour temperature reflects the edit.
            Assert.Equal(1363, algo.m_FinalGainR);
            Assert.NotEqual(colourTemperature, algo.m_ColorTemp);
        }

        [Fact]
        public void RawStatisticsNeedTheBlackLevelAndKeepTheFullScale()
        {
            string path = RawImageTests.MakeRaw(128, 90, 300, 4095, 2000);
            ClassRawImage raw = new ClassRawImage();
            raw.m_RawType = new RAWTYPE(true, RAWAnalyzer.RAW_PATTERN.BAYER_RG, 12, 128, 90);
            raw.OpenFile(path);
            // Before ApplyOB the statistics are refused, with the image size error appended to the
            // message.
            Assert.Equal("Get awb statistics error!!" + Environment.NewLine + "image size error", raw.GetAwbStatisticsData(4, 2, out Color[] none, out int x, out int y));
            raw.ApplyOB();
            Assert.Equal("", raw.GetAwbStatisticsData(4, 2, out Color[] statistics, out x, out y));
            // 12-bit levels scaled to 16 bits, then to 8.
            Assert.Equal(Color.FromArgb(18, 255, 125), statistics[500]);
            raw.ApplyDM();
            raw.RGBArrayToBitmap();
            // After demosaicing, the bitmap pixel at (40, 40) has the same colour as the
            // statistics block.
            Assert.Equal(Color.FromArgb(18, 255, 125), raw.GetBmpRGBArray().GetPixel(40, 40));
            File.Delete(path);
        }
    }
}
