using System;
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
                default:
                    Console.Error.WriteLine("usage: Examples.exe raw <file.raw> <width> <height> <bits> <pattern> <out.bmp>");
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
    }
}
