/*
 * Holds one raw image's description (type, format, bit width, size and file path) as mutable
 * fields exposed through plain get/set properties.
 */
using System;
using System.Windows.Forms;

namespace NorraNia
{
    class RawSetting
    {
        /// <summary>
        /// Type, format and bit width are bare UInt32 codes, and no setter checks them against any
        /// range.
        /// </summary>
        private UInt32 rawType;
        private UInt32 rawFormat;
        private UInt32 rawBayerBit;
        private UInt32 rawWidth;
        private UInt32 rawHeight;
        private string rawPath;

        /// <summary>
        /// Defaults to code 0 for type, format and bit width, a 1920 by 1080 frame and an empty
        /// path.
        /// </summary>
        public RawSetting()
        {
            rawType = 0;
            rawFormat = 0;
            rawBayerBit = 0;
            rawWidth = 1920;
            rawHeight = 1080;
            rawPath = "";
        }

        /// <summary>
        /// Width and height come first here, unlike the field order, and every argument is stored
        /// as given.
        /// </summary>
        public RawSetting(UInt32 width, UInt32 height , UInt32 type , UInt32 format , UInt32 bayerBit , string path )
        {
            rawType = type;
            rawFormat = format;
            rawBayerBit = bayerBit;
            rawWidth = width;
            rawHeight = height;
            rawPath = path;
        }

        public UInt32 RawType
        {
            get { return rawType; }
            set { rawType = value; }
        }

        public UInt32 RawFormat
        {
            get { return rawFormat; }
            set { rawFormat = value; }
        }

        public UInt32 RawBayerBit
        {
            get { return rawBayerBit; }
            set { rawBayerBit = value; }
        }

        public UInt32 RawWidth
        {
            get { return rawWidth; }
            set { rawWidth = value; }
        }

        public UInt32 RawHeight
        {
            get { return rawHeight; }
            set { rawHeight = value; }
        }

        public string RawPath
        {
            get { return rawPath; }
            set { rawPath = value; }
        }
    }
}
