/*
 * Tests raw image classes from three namespaces. Each test writes a small flat Bayer frame to a
 * temp file, opens it with a set size and bit depth, and runs black level, white balance and
 * demosaic steps. It then checks bitmap pixels or Bayer samples against values worked from the
 * levels. The last test reads back PPM files written with 8-bit and 16-bit maxima.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class RawImageTests
    {
        /// <summary>
        /// A flat RGGB frame, 16-bit little-endian samples: R, G, B at the given levels.
        /// </summary>
        internal static string MakeRaw(int width, int height, int r, int g, int b)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, Enumerable.Range(0, width * height).SelectMany(i =>
            {
                // Turns the sample index into coordinates; with width 7, i = 9 gives x = 2, y = 1,
                // a green site.
                int x = i % width, y = i / width;
                // Even x and even y is red, odd x and odd y is blue, and every other site is
                // green.
                return BitConverter.GetBytes((ushort)(x % 2 == 0 && y % 2 == 0 ? r : x % 2 == 1 && y % 2 == 1 ? b : g));
            }).ToArray());
            return path;
        }

        /// <summary>
        /// Sets the size and bit depths before OpenFile reads the file; the input is always treated
        /// as 12-bit.
        /// </summary>
        private static RAWAnalyzer.RawImage Open(string path, int width, int height, int outputBits)
        {
            RAWAnalyzer.RawImage raw = new RAWAnalyzer.RawImage();
            raw.m_RawType.Width = width;
            raw.m_RawType.Height = height;
            raw.m_RawType.InputDataBits = 12;
            raw.m_RawType.OutputDataBits = outputBits;
            raw.OpenFile(path);
            return raw;
        }

        /// <summary>
        /// The 16-bit case runs ApplyDM and the 12-bit case runs ApplyEZDM. Both expect 1000, 2000
        /// and 3000 of 4095 to map to 62, 125 and 187 of 255.
        /// </summary>
        [Theory]
        [InlineData(16, false)]
        [InlineData(12, true)]
        public void PipelineGivesTheColoursOfTheLevels(int outputBits, bool easyDemosaic)
        {
            // 7 pixels make a 21-byte row, which the bitmap pads to 24.
            string path = MakeRaw(7, 6, 1000, 2000, 3000);
            RAWAnalyzer.RawImage raw = Open(path, 7, 6, outputBits);
            // The asserts expect the default black level and gains to leave the flat levels
            // unchanged.
            raw.ApplyOB();
            raw.ApplyWB();
            if (easyDemosaic)
            {
                raw.ApplyEZDM();
            }
            else
            {
                raw.ApplyDM();
            }
            raw.RGBArrayToBitmap();
            Bitmap bitmap = raw.GetBmpRGBArray();
            // These points cover blue, red and green sites, including one next to the padded right
            // edge.
            foreach (Point p in new[] { new Point(2, 2), new Point(5, 3), new Point(1, 4) })
            {
                Assert.Equal(Color.FromArgb(62, 125, 187), bitmap.GetPixel(p.X, p.Y));
            }
            File.Delete(path);
        }

        [Fact]
        public void BlackLevelAndGainsWorkAtTheOutputScale()
        {
            string path = MakeRaw(4, 4, 4000, 1000, 4000);
            RAWAnalyzer.RawImage raw = Open(path, 4, 4, 16);
            // 16-bit output: 4000 reads as 64015; a black level of 16015 leaves 48000 of 65535.
            raw.m_ParamOB.R = 16015;
            raw.ApplyOB();
            // 48000 * 65535 / 49520 is about 63523.3, so the expected sample is 63523.
            Assert.Equal((ushort)Math.Round(48000.0 * 65535 / (65535 - 16015)), raw.m_BayerArray[0]);
            // A gain of 4 saturates at the 16-bit full scale, not at 4095.
            raw.m_ParamWB.Bgain = 4096;
            raw.m_ParamWB.GRgain = 2048;
            raw.ApplyWB();
            // Index 5 is (1, 1), a blue site. 64015 times 4 clamps to 65535.
            Assert.Equal(65535, raw.m_BayerArray[5]);
            // Index 1 is (1, 0), a green site in a red row. Green 1000 reads as 16004 at 16 bits,
            // and a gain of 2048 doubles it.
            Assert.Equal(2 * 16004, raw.m_BayerArray[1]);
            File.Delete(path);
        }

        [Fact]
        public void SharedRawImageAppliesBlackLevelAndWhiteBalance()
        {
            string path = MakeRaw(8, 6, 1064, 2064, 1564);
            IspUtility.RawImage raw = new IspUtility.RawImage(IspUtility.RAW_FORMAT.RAW_BAYER_RGGB, 12, 8, 6);
            raw.SetOBvalue(128, 512);
            raw.SetWBGain(1024, 2048);
            // An empty string means the open succeeded; the missing-file call below expects a
            // message.
            Assert.Equal("", raw.OpenFile(path));
            // (level - 64) * 4095 / 4031, about R 1016, G 2032, B 2 x 1524 of 4095, at 8 bits.
            Assert.Equal(Color.FromArgb(63, 127, 190), raw.GetBitmap().GetPixel(3, 3));
            raw.SetWBGain(2048, 1024);
            raw.ProcessPipeline();
            // With the gains swapped, the assert expects red doubled to 2032, giving 127, and blue
            // at 1524, giving 95.
            Assert.Equal(Color.FromArgb(127, 127, 95), raw.GetBitmap().GetPixel(3, 3));
            Assert.NotEqual("", raw.OpenFile(path + ".missing"));
            File.Delete(path);
        }

        [Fact]
        public void GarnoFenDemosaicAveragesAtSixteenBits()
        {
            // Uses the same frame as the pipeline test and expects the same colours at 16-bit
            // output.
            string path = MakeRaw(7, 6, 1000, 2000, 3000);
            GarnoFen.RawImage raw = new GarnoFen.RawImage();
            raw.m_RawType.Width = 7;
            raw.m_RawType.Height = 6;
            raw.m_RawType.InputDataBits = 12;
            raw.m_RawType.OutputDataBits = 16;
            raw.OpenFile(path);
            raw.ApplyDM();
            raw.RGBArrayToBitmap();
            Assert.Equal(Color.FromArgb(62, 125, 187), raw.GetBmpRGBArray().GetPixel(2, 2));
            File.Delete(path);
        }

        [Theory]
        [InlineData(255, new byte[] { 10, 20, 30, 40, 50, 60 })]
        [InlineData(65535, new byte[] { 10, 10, 20, 20, 30, 30, 40, 40, 50, 50, 60, 60 })]
        public void PpmReadsBack(int maxValue, byte[] samples)
        {
            string path = Path.GetTempFileName();
            // Writes the header with a comment line, then one newline before the raw samples. In
            // the 65535 case each sample's two bytes are equal, for example 2570. That reads the
            // same in either byte order and scales to 10.
            File.WriteAllBytes(path, System.Text.Encoding.ASCII.GetBytes("P6\n# two pixels\n2 1\n" + maxValue + "\n").Concat(samples).ToArray());
            Bitmap bitmap = IspUtility.RawImage.ReadBitmapFromPPM(path);
            Assert.Equal(new Size(2, 1), bitmap.Size);
            Assert.Equal(Color.FromArgb(10, 20, 30), bitmap.GetPixel(0, 0));
            Assert.Equal(Color.FromArgb(40, 50, 60), bitmap.GetPixel(1, 0));
            File.Delete(path);
        }
    }
}
