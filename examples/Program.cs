using System;
using System.Drawing;
using System.Drawing.Imaging;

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
            switch (args.Length > 0 ? args[0] : "")
            {
                case "raw":
                    return Raw(args);
                case "awb":
                    return Awb(args);
                default:
                    Console.Error.WriteLine("usage: Examples.exe raw|awb <file.raw> <width> <height> <bits> <pattern> <out.bmp>");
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
            raw.ApplyWB(algo.m_FinalGainR, 1024, 1024, algo.m_FinalGainB);
            raw.ApplyEZDM();
            raw.RGBArrayToBitmap();
            raw.GetBmpRGBArray().Save(args[6], ImageFormat.Bmp);
            Console.WriteLine("saved " + args[6]);
            return 0;
        }
    }
}
