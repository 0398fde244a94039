/*
 * Picks one example by the first argument, parses the rest by position and runs the program's
 * image libraries on the given files, saving the result as a bitmap or PNG. Raw, Awb and
 * WhiteBalance share one argument layout, and Ccm takes two pictures. Ccm and WhiteBalance both
 * use MarkChart for the chart-marking dialog, which returns null when that dialog does not end
 * with OK. Exit codes are 0 on success, 1 when a step reports an error or no chart is marked, and
 * 2 for an unknown or missing command.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Examples
{
    /// <summary>
    /// One short example per library part of the program, each run on files given on the
    /// command line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments the switch sees the empty string and prints usage. Commands match
            // case-sensitively, so "RAW" also gets usage.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "raw":
                    return Raw(args);
                case "awb":
                    return Awb(args);
                case "ccm":
                    return Ccm(args);
                case "wb":
                    return WhiteBalance(args);
                default:
                    Console.Error.WriteLine("usage: Examples.exe raw|awb|wb <file.raw> <width> <height> <bits> <pattern> <out.bmp>");
                    Console.Error.WriteLine("       Examples.exe ccm <source.png> <target.png> [hue saturation]");
                    return 2;
            }
        }

        /// <summary>
        /// 007: black level, white balance and demosaic of a raw frame, saved as a bitmap.
        /// </summary>
        private static int Raw(string[] args)
        {
            RAWAnalyzer.RawImage raw = new RAWAnalyzer.RawImage();
            raw.m_RawType.Width = int.Parse(args[2]);
            raw.m_RawType.Height = int.Parse(args[3]);
            raw.m_RawType.InputDataBits = int.Parse(args[4]);
            // Enum.Parse accepts a member name, case-sensitively, or a number written as text; an
            // unknown name throws.
            raw.m_RawType.Pattern = (RAWAnalyzer.RAW_PATTERN)Enum.Parse(typeof(RAWAnalyzer.RAW_PATTERN), args[5]);
            raw.OpenFile(args[1]);
            raw.ApplyOB();
            raw.ApplyWB();
            raw.ApplyDM();
            raw.RGBArrayToBitmap();
            raw.GetBmpRGBArray().Save(args[6], ImageFormat.Bmp);
            Console.WriteLine("saved " + args[6]);
            return 0;
        }

        /// <summary>
        /// 003: AWB statistics of a raw frame, white-balance gains and colour temperature from the
        /// light areas, and the balanced frame saved as a bitmap.
        /// </summary>
        private static int Awb(string[] args)
        {
            AwbAnalyzerCombo.ClassRawImage raw = new AwbAnalyzerCombo.ClassRawImage();
            raw.m_RawType.Width = int.Parse(args[2]);
            raw.m_RawType.Height = int.Parse(args[3]);
            raw.m_RawType.DataBits = int.Parse(args[4]);
            raw.m_RawType.Pattern = (RAWAnalyzer.RAW_PATTERN)Enum.Parse(typeof(RAWAnalyzer.RAW_PATTERN), args[5]);
            raw.OpenFile(args[1]);
            raw.ApplyOB();
            // An empty string means success; any other text is printed and the example exits with
            // 1. The block counts come from the frame's own m_ParamAWB.
            string error = raw.GetAwbStatisticsData(raw.m_ParamAWB.BlkValidX, raw.m_ParamAWB.BlkValidY, out Color[] statistics, out int width, out int height);
            if (error != "")
            {
                Console.Error.WriteLine(error);
                return 1;
            }
            AwbAnalyzerCombo.AwbStatisRGB statis = new AwbAnalyzerCombo.AwbStatisRGB { Width = width, Height = height };
            foreach (Color color in statistics)
            {
                statis.LongExposureStatis.Add(new AwbAnalyzer.FormAwbAnalyzer.AwbStatisColor(color.R, color.G, color.B));
            }
            AwbAnalyzerCombo.ClassAwbAlgo algo = new AwbAnalyzerCombo.ClassAwbAlgo();
            algo.LightAreaInit();
            algo.SetSubSampleXY(raw.m_ParamAWB.SampleX, raw.m_ParamAWB.SampleY);
            algo.AWB_GetStatistics(AwbAnalyzerCombo.AwbExposureType.E_AWB_LONG_EXPOSURE, statis);
            algo.AWB_CalcGain();
            Console.WriteLine("RGain: " + algo.m_FinalGainR + "  BGain: " + algo.m_FinalGainB);
            Console.WriteLine("CT: " + algo.m_ColorTemp);
            // Only the first and last gains come from the algorithm, and the two middle gains are
            // the fixed value 1024. This example demosaics with ApplyEZDM, where Raw uses ApplyDM.
            raw.ApplyWB(algo.m_FinalGainR, 1024, 1024, algo.m_FinalGainB);
            raw.ApplyEZDM();
            raw.RGBArrayToBitmap();
            raw.GetBmpRGBArray().Save(args[6], ImageFormat.Bmp);
            Console.WriteLine("saved " + args[6]);
            return 0;
        }

        /// <summary>
        /// 004: the user marks the 24-patch chart on both pictures; the colour matrix that takes
        /// the source's colour patches to the target's Lab is fitted, printed with its errors, and
        /// the corrected source saved beside it, with the hue and saturation shift when given.
        /// </summary>
        private static int Ccm(string[] args)
        {
            Bitmap picture = new Bitmap(args[1]);
            // Only the target's Lab values are kept; the source's Lab values and both sets of
            // rectangles are discarded.
            IspUtility.RGBColor[] source = MarkChart(picture, out IspUtility.LabColor[] unused, out _);
            IspUtility.RGBColor[] target = MarkChart(new Bitmap(args[2]), out IspUtility.LabColor[] targetLab, out _);
            if (source == null || target == null)
            {
                Console.Error.WriteLine("no chart marked");
                return 1;
            }
            // This is one identity table, where entry i equals i for i from 0 to 255. gammaG and
            // gammaB hold the same array reference as gammaR.
            int[] gammaR = Enumerable.Range(0, 256).ToArray(), gammaG = gammaR, gammaB = gammaR;
            // The matrix is a row-major 3x3 that starts as identity. Row r is matrix[3r] to
            // matrix[3r+2], as the loop below prints it, so the output shows whatever this array
            // holds after FindCRS2Minimum.
            double[] matrix = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            // Only the first 18 of the 24 marked patches go in, each paired with a 100 from the
            // repeated array.
            IspUtility.CcmUtility ccm = new IspUtility.CcmUtility(0, 0, 0, matrix, source.Take(18).ToArray(), targetLab.Take(18).ToArray(), Enumerable.Repeat(100, 18).ToArray(), ref gammaR, ref gammaG, ref gammaB);
            ccm.FindCRS2Minimum();
            for (int row = 0; row < 3; row++)
            {
                Console.WriteLine(string.Join(" ", matrix.Skip(row * 3).Take(3).Select(value => value.ToString("F4"))));
            }
            Console.WriteLine("Lab error avg: " + ccm.m_LabErrorAvg.ToString("F3") + "  max: " + ccm.m_LabErrorMax.ToString("F3"));
            Bitmap preview = new Bitmap(picture.Width, picture.Height);
            double[] fineTune = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            // The hue and saturation path needs both arguments 3 and 4. With just one of them,
            // Length is 4, the plain GetColor path runs and that argument is ignored.
            if (args.Length > 4)
            {
                ccm.GetHSVColor(matrix, fineTune, 100, new double[9], picture, preview, int.Parse(args[3]), int.Parse(args[4]));
            }
            else
            {
                ccm.GetColor(matrix, fineTune, 100, new double[9], picture, preview);
            }
            // The result is saved beside the source, so chart.png becomes chart.ccm.png.
            string path = Path.ChangeExtension(args[1], ".ccm.png");
            preview.Save(path, ImageFormat.Png);
            Console.WriteLine("saved " + path);
            return 0;
        }

        /// <summary>
        /// 004: a raw frame through the pipeline; the user marks the 24-patch chart on it, and the
        /// white balance from its grey patches is applied, printed and saved as a bitmap.
        /// </summary>
        private static int WhiteBalance(string[] args)
        {
            // The constructor takes format, bit width, width and height from arguments 5, 4, 2 and
            // 3, so wb keeps the same command-line order as raw and awb.
            IspUtility.RawImage raw = new IspUtility.RawImage((IspUtility.RAW_FORMAT)Enum.Parse(typeof(IspUtility.RAW_FORMAT), args[5]), int.Parse(args[4]), int.Parse(args[2]), int.Parse(args[3]));
            string error = raw.OpenFile(args[1]);
            if (error == "")
            {
                // The chart is marked on the opened frame's bitmap, and only the rectangles are
                // kept. A null result ends here with exit code 1.
                if (MarkChart(raw.GetBitmap(), out _, out Rectangle[] patches) == null)
                {
                    Console.Error.WriteLine("no chart marked");
                    return 1;
                }
                int[] gamma = Enumerable.Range(0, 256).ToArray();
                // This CcmUtility, with a zero matrix, no patch data and one identity table for
                // all three channels, serves only to call GetRawImageWidthWB. The gains printed
                // next are read from raw.
                error = new IspUtility.CcmUtility(0, 0, 0, new double[9], null, null, null, ref gamma, ref gamma, ref gamma).GetRawImageWidthWB(raw, patches, out Bitmap balanced);
                if (error == "")
                {
                    Console.WriteLine("RGain: " + raw.Rgain + "  BGain: " + raw.Bgain);
                    balanced.Save(args[6], ImageFormat.Bmp);
                    Console.WriteLine("saved " + args[6]);
                    return 0;
                }
            }
            Console.Error.WriteLine(error);
            return 1;
        }

        /// <summary>
        /// On OK all three outputs are set from the 24-patch dialog; on any other result all three
        /// stay null.
        /// </summary>
        private static IspUtility.RGBColor[] MarkChart(Bitmap picture, out IspUtility.LabColor[] lab, out Rectangle[] patches)
        {
            IspUtility.RGBColor[] rgb = null;
            lab = null;
            patches = null;
            using (CCMAnalyzer.FormLoadImage form = new CCMAnalyzer.FormLoadImage(picture, 24))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    form.GetColorMatrixInfo(out rgb, out lab);
                    form.GetSelectROI(out patches);
                }
            }
            return rgb;
        }
    }
}
