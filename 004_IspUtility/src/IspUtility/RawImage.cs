using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace IspUtility
{
    /// <summary>
    /// Bayer order of a raw frame, numbered like RAWAnalyzer.RAW_PATTERN. The int value is what
    /// the settings store.
    /// </summary>
    public enum RAW_FORMAT
    {
        BAYER_RG = 0,
        BAYER_GR = 1,
        BAYER_BG = 2,
        BAYER_GB = 3,
        RAW_BAYER_RGGB = BAYER_RG,
    }

    /// <summary>
    /// A headerless raw frame (16-bit little-endian samples, row-major) run through the
    /// RAWAnalyzer pipeline: black level, white balance, demosaic, 24-bit bitmap.
    /// </summary>
    public class RawImage
    {
        /// <summary>
        /// Gain and ratio unit: 1024 is 1.0 (100%).
        /// </summary>
        public const int WBGainBase = 1024;

        private readonly RAWAnalyzer.RawImage m_Pipeline = new RAWAnalyzer.RawImage();

        public RawImage(RAW_FORMAT format, int bitWidth, int width, int height)
        {
            m_Pipeline.m_RawType.Pattern = (RAWAnalyzer.RAW_PATTERN)format;
            m_Pipeline.m_RawType.InputDataBits = bitWidth;
            m_Pipeline.m_RawType.Width = width;
            m_Pipeline.m_RawType.Height = height;
        }

        /// <summary>
        /// Black level of every channel in input bits, applied at obRatio / 1024 of its value.
        /// </summary>
        public void SetOBvalue(int ob, int obRatio)
        {
            // The pipeline works at OutputDataBits, so the level is scaled like the samples.
            int scaled = (int)((long)ob * obRatio / WBGainBase * ((1 << m_Pipeline.m_RawType.OutputDataBits) - 1) / ((1 << m_Pipeline.m_RawType.InputDataBits) - 1));
            m_Pipeline.m_ParamOB.R = m_Pipeline.m_ParamOB.GR = m_Pipeline.m_ParamOB.GB = m_Pipeline.m_ParamOB.B = scaled;
        }

        public void SetWBGain(int rGain, int bGain)
        {
            m_Pipeline.m_ParamWB.Rgain = rGain;
            m_Pipeline.m_ParamWB.Bgain = bGain;
        }

        /// <summary>
        /// The white-balance gains in use, in WBGainBase units.
        /// </summary>
        public int Rgain
        {
            get { return m_Pipeline.m_ParamWB.Rgain; }
        }

        public int Bgain
        {
            get { return m_Pipeline.m_ParamWB.Bgain; }
        }

        /// <summary>
        /// Reads the frame and runs the pipeline. Returns "" on success, else the error text.
        /// </summary>
        public string OpenFile(string path)
        {
            try
            {
                m_Pipeline.OpenFile(path);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            ProcessPipeline();
            return "";
        }

        /// <summary>
        /// Runs black level, white balance and demosaic again from the frame as read.
        /// </summary>
        public void ProcessPipeline()
        {
            m_Pipeline.m_BayerArray = (UInt16[])m_Pipeline.m_BayerArrayOri.Clone();
            m_Pipeline.ApplyOB();
            m_Pipeline.ApplyWB();
            m_Pipeline.ApplyDM();
            m_Pipeline.RGBArrayToBitmap();
        }

        public Bitmap GetBitmap()
        {
            return m_Pipeline.GetBmpRGBArray();
        }

        /// <summary>
        /// Reads a binary PPM (P6). A maximum value above 255 means 2-byte big-endian samples;
        /// samples are scaled to 8 bits.
        /// </summary>
        public static Bitmap ReadBitmapFromPPM(string path)
        {
            byte[] file = File.ReadAllBytes(path);
            int pos = 0;
            string[] header = new string[4];
            for (int i = 0; i < 4; i++)
            {
                header[i] = ReadToken(file, ref pos);
            }
            if (header[0] != "P6")
            {
                throw new InvalidDataException(path + " is not a binary PPM (P6) file.");
            }
            int width = int.Parse(header[1]);
            int height = int.Parse(header[2]);
            int maxValue = int.Parse(header[3]);
            int sampleBytes = maxValue > 255 ? 2 : 1;
            pos++;

            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] row = new byte[width * 3];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width * 3; x++)
                {
                    int sample = sampleBytes == 2 ? (file[pos] << 8) | file[pos + 1] : file[pos];
                    pos += sampleBytes;
                    // PPM holds R, G, B; a 24-bit bitmap row holds B, G, R.
                    row[x - (x % 3) + 2 - (x % 3)] = (byte)(sample * 255 / maxValue);
                }
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }

        /// <summary>
        /// Next white-space separated header field, skipping # comments.
        /// </summary>
        private static string ReadToken(byte[] file, ref int pos)
        {
            StringBuilder token = new StringBuilder();
            while (pos < file.Length)
            {
                char c = (char)file[pos];
                if (c == '#' && token.Length == 0)
                {
                    while (pos < file.Length && file[pos] != '\n')
                    {
                        pos++;
                    }
                }
                else if (char.IsWhiteSpace(c))
                {
                    if (token.Length > 0)
                    {
                        return token.ToString();
                    }
                    pos++;
                }
                else
                {
                    token.Append(c);
                    pos++;
                }
            }
            return token.ToString();
        }
    }
}
