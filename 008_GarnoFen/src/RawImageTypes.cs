using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;
using LibComm;


namespace GarnoFen
{
    /// <summary>
    /// Raw input format, frame size, crop and decompression curve. As a struct, assigning it copies
    /// every field, so changes made to a copy never reach the original.
    /// </summary>
    public struct RAWTYPE
    {
        public Boolean Enable;
        public RAW_PATTERN Pattern;
        public int InputDataBits;
        public int OutputDataBits;
        public int Width;
        public int Height;
        /// <summary>
        /// The crop starts at ClipX, ClipY. For example, ClipX 8 with ClipWidth 1920 covers columns
        /// 8 to 1927.
        /// </summary>
        public int ClipWidth;     //No include Offset size
        public int ClipHeight;    //No include Offset size
        public int ClipX;    //Offset Position
        public int ClipY;    //Offset Position
        /// <summary>
        /// These three are byte codes, not bit counts. Only the listed codes have a meaning.
        /// </summary>
        public byte decomp_enable;         //0: Bypass, 1 : LUT1, 2 : Auto-1, 3: User
        public byte decomp_input_bits;     //0: 8 bits,  1: 10 bits
        public byte decomp_output_bits;    //0: 8 bits,  1: 10 bits
        /// <summary>
        /// Each curve range has three factors f0 to f2 plus a boundary value. Range 3 has factors
        /// only.
        /// </summary>
        public int decomp_range0_f0;           //it depends on input/output bits
        public int decomp_range0_f1;           //it depends on input/output bits
        public int decomp_range0_f2;           //it depends on input/output bits
        public int decomp_range0;              //it depends on input bits
        public int decomp_range1_f0;           //it depends on input/output bits
        public int decomp_range1_f1;           //it depends on input/output bits
        public int decomp_range1_f2;           //it depends on input/output bits
        public int decomp_range1;              //it depends on input bits
        public int decomp_range2_f0;           //it depends on input/output bits
        public int decomp_range2_f1;           //it depends on input/output bits
        public int decomp_range2_f2;           //it depends on input/output bits
        public int decomp_range2;              //it depends on input bits
        public int decomp_range3_f0;           //it depends on input/output bits
        public int decomp_range3_f1;           //it depends on input/output bits
        public int decomp_range3_f2;           //it depends on input/output bits

        /// <summary>
        /// All 28 arguments are positional and most are int, so swapping two neighbours still
        /// compiles and silently puts a value in the wrong field. Keep call sites in this exact
        /// order.
        /// </summary>
        public RAWTYPE(bool Enable, RAW_PATTERN Pattern, int InputDataBits, int OutputDataBits, int Width, int Height, int ClipWidth, int ClipHeight, int ClipX, int ClipY, byte decomp_enable, byte decomp_input_bits, byte decomp_output_bits, int decomp_range0_f0, int decomp_range0_f1, int decomp_range0_f2, int decomp_range0, int decomp_range1_f0, int decomp_range1_f1, int decomp_range1_f2, int decomp_range1, int decomp_range2_f0, int decomp_range2_f1, int decomp_range2_f2, int decomp_range2, int decomp_range3_f0, int decomp_range3_f1, int decomp_range3_f2)
        {
            this.Enable = Enable;
            this.Pattern = Pattern;
            this.InputDataBits = InputDataBits;
            this.OutputDataBits = OutputDataBits;
            this.Width = Width;
            this.Height = Height;
            this.ClipWidth = ClipWidth;
            this.ClipHeight = ClipHeight;
            this.ClipX = ClipX;
            this.ClipY = ClipY;
            this.decomp_enable = decomp_enable;
            this.decomp_input_bits = decomp_input_bits;
            this.decomp_output_bits = decomp_output_bits;
            this.decomp_range0_f0 = decomp_range0_f0;
            this.decomp_range0_f1 = decomp_range0_f1;
            this.decomp_range0_f2 = decomp_range0_f2;
            this.decomp_range0 = decomp_range0;
            this.decomp_range1_f0 = decomp_range1_f0;
            this.decomp_range1_f1 = decomp_range1_f1;
            this.decomp_range1_f2 = decomp_range1_f2;
            this.decomp_range1 = decomp_range1;
            this.decomp_range2_f0 = decomp_range2_f0;
            this.decomp_range2_f1 = decomp_range2_f1;
            this.decomp_range2_f2 = decomp_range2_f2;
            this.decomp_range2 = decomp_range2;
            this.decomp_range3_f0 = decomp_range3_f0;
            this.decomp_range3_f1 = decomp_range3_f1;
            this.decomp_range3_f2 = decomp_range3_f2;
        }
    }
    /// <summary>
    /// Black-level offsets, one per channel of the colour pattern. A default instance has Enable
    /// false and all offsets zero.
    /// </summary>
    public struct PARAM_OB
    {
        public Boolean Enable;   //OB Enable
        public int R;     //R OB offset
        public int GR;    //GR OB offset
        public int GB;    //GB OB offset
        public int B;     //B OB offset

        /// <summary>
        /// Arguments follow the channel order R, GR, GB, B, matching the fields.
        /// </summary>
        public PARAM_OB(bool Enable, int R, int GR, int GB, int B)
        {
            this.Enable = Enable;
            this.R = R;
            this.GR = GR;
            this.GB = GB;
            this.B = B;
        }
    }
    /// <summary>
    /// White-balance gains per channel, kept as plain integers. A default instance has Enable false
    /// and every gain zero, so enabling it without setting the gains gives zero for every channel.
    /// </summary>
    public struct PARAM_WB
    {
        public Boolean Enable;  //WB enable
        public int Rgain;       //R white balance gain
        public int GRgain;      //GR white balance gain
        public int GBgain;      //GB white balance gain
        public int Bgain;       //B white balance gain

        /// <summary>
        /// The argument order R, GR, GB, B must match the order used for the offsets.
        /// </summary>
        public PARAM_WB(bool Enable, int Rgain, int GRgain, int GBgain, int Bgain)
        {
            this.Enable = Enable;
            this.Rgain = Rgain;
            this.GRgain = GRgain;
            this.GBgain = GBgain;
            this.Bgain = Bgain;
        }
    }
    /// <summary>
    /// Demosaic slopes and thresholds. A default instance has Enable false and every value zero.
    /// </summary>
    public struct PARAM_DM
    {
        public Boolean Enable;
        public int DVH_SLOPE;
        public int DVH_THRD;
        public int CPXWEI_SLOPE;
        public int CPXWEI_THRD;
        public int NB_SLOPE_M;
        public int NB_SLOPE_S;

        /// <summary>
        /// The slope and threshold arguments alternate and are all int, so a swapped pair still
        /// compiles.
        /// </summary>
        public PARAM_DM(bool Enable, int DVH_SLOPE, int DVH_THRD, int CPXWEI_SLOPE, int CPXWEI_THRD, int NB_SLOPE_M, int NB_SLOPE_S)
        {
            this.Enable = Enable;
            this.DVH_SLOPE = DVH_SLOPE;
            this.DVH_THRD = DVH_THRD;
            this.CPXWEI_SLOPE = CPXWEI_SLOPE;
            this.CPXWEI_THRD = CPXWEI_THRD;
            this.NB_SLOPE_M = NB_SLOPE_M;
            this.NB_SLOPE_S = NB_SLOPE_S;
        }
    }
}
