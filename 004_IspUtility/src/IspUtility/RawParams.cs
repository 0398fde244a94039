/*
 * Plain settings holder describing one raw Bayer capture: pattern, bit depth, per-channel black
 * levels, size, exposure and gains. Gains and the OB ratio use fixed point, where 1024 means ×1.
 */
namespace IspUtility
{
    public class RawParams
    {
        public RAW_FORMAT eBayerType;               /*Bayer格式*/
        public int DataPrecision;                   /*数据的位深，有符号数*/
        public int OBValueR;                        /*R通道simple区OB平均值*/
        public int OBValueGR;                       /*GR通道simple区OB平均值*/
        public int OBValueGB;                       /*GB通道simple区OB平均值*/
        public int OBValueB;                        /*B通道simple区OB平均值*/
        public int OBRatio;                         /*OB系数，= 1024 = 100%*/

        public int Width;                           /*图像宽度*/
        public int Height;                          /*图像高度*/
        public int ExpoTime;                        /*曝光时间*/
        public int AGain;                           /*模拟增益，1024倍*/
        public int DGain;                           /*数字增益，1024倍*/
        public int RGain;                           /*R通道增益，1024倍*/
        public int GGain;                           /*G通道增益，1024倍*/
        public int BGain;                           /*B通道增益，1024倍*/

        /// <summary>
        /// Defaults describe a 1920×1080, 10-bit RG Bayer frame with all gains at unity and no
        /// black level subtracted.
        /// </summary>
        public RawParams()
        {
            this.eBayerType = RAW_FORMAT.BAYER_RG;
            this.DataPrecision = 10;
            this.Width = 1920;
            this.Height = 1080;
            this.ExpoTime = 33333;
            this.AGain = 1024;
            this.DGain = 1024;
            this.RGain = 1024;
            this.GGain = 1024;
            this.BGain = 1024;
            this.OBValueR = this.OBValueGR = this.OBValueGB = this.OBValueB = 0;
            this.OBRatio = 1024;
        }
    }
}
