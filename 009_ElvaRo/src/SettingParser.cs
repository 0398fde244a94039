/*
 * Turns rate-control settings, packed as consecutive 32-bit integers in a byte array, into lists
 * of GuiItem entries that describe numeric fields by tag, label, value and allowed range.
 * getRcAttrSettingList and getRcParamSettingList each pick a fixed field layout from the
 * RC_MODE_TYPE value. When a buffer is given they read those fields in order with BitConverter;
 * when it is null they use built-in defaults. They then append one GuiItem per field to the
 * caller's list and return 0, or -1 when the mode has no layout. UpdateItemValue later writes an
 * edited value back into an item found by its Tag. The parsers only append, so the caller owns the
 * list and decides whether to clear it between calls.
 */
using System;
using System.Collections.Generic;
using LibComm;

namespace ElvaRo
{
    /// <summary>
    /// Mode codes with explicit values 1 to 11. Only the H264 and H265 modes have layouts in
    /// SettingParser; the two MJPEG modes and RC_MODE_MAX reach the default branches and return -1.
    /// </summary>
    public enum RC_MODE_TYPE
    {
        RC_MODE_H264CBR = 1,
        RC_MODE_H264VBR = 2,
        RC_MODE_H264ABR = 3,
        RC_MODE_H264FIXQP = 4,
        RC_MODE_H264AVBR = 5,

        RC_MODE_MJPEGCBR = 6,
        RC_MODE_MJPEGFIXQP = 7,

        RC_MODE_H265CBR = 8,
        RC_MODE_H265VBR = 9,
        RC_MODE_H265FIXQP = 10,
        RC_MODE_H265AVBR = 11,

        /// <summary>
        /// Upper bound one past the last real mode, not a mode itself; passing it to either parser
        /// gives -1.
        /// </summary>
        RC_MODE_MAX = 12
    } ;
    /// <summary>
    /// Value-type tag kept on each GuiItem. The data itself is always held in an int, so S32 here
    /// only marks fields whose range allows negatives, such as IPQPDelta with -12 to 12.
    /// </summary>
    public enum ITEM_TYPE
    {
        NULL = 0,
        U8 = 1,
        U16 = 2,
        S16 = 3,
        U32 = 4,
        S32 = 5,
        MAX = 6,
    } ;

   /// <summary>
   /// Description of one editable numeric field: a lookup key, a display label, a control kind, the
   /// allowed range and the current value. Every item built in this class uses "numericUpDown" as
   /// its control kind.
   /// </summary>
   class GuiItem
    {
        /// <summary>
        /// Key used by UpdateItemValue to find the item. The rate-control parameter list prefixes
        /// its tags with "RcParam", so its MaxQp and MinQp differ from the plain MaxQp and MinQp
        /// tags of the attribute list.
        /// </summary>
        public String Tag;
        public String Text;
        public String GuiType;
        public ITEM_TYPE ValueType;
        /// <summary>
        /// MinValue and MaxValue only record the allowed range; neither the constructor nor the
        /// parsers clamp DataValue to it, so a buffer value outside the range is stored unchanged.
        /// </summary>
        public int MinValue;
        public int MaxValue;
        /// <summary>
        /// Current value, first filled from the buffer or a default and later overwritten by
        /// UpdateItemValue.
        /// </summary>
        public int DataValue;
        public GuiItem(string tag, string text, string guitype, int value, int min, int max, ITEM_TYPE itemType)
        {
            this.Tag = tag;
            this.Text = text;
            this.GuiType = guitype;
            this.MinValue = min;
            this.MaxValue = max;
            this.ValueType = itemType;
            this.DataValue = value;
        }
    }

    /// <summary>
    /// Stateless helper: each method works only on its arguments, so one instance can serve any
    /// number of lists and buffers.
    /// </summary>
    class SettingParser
    {
        public SettingParser()
        {

        }

        /// <summary>
        /// Builds the attribute items for one mode. The buffer is read as 32-bit words in the
        /// machine's byte order, and word 0 is skipped. A buffer that is too short for the mode's
        /// layout makes BitConverter.ToInt32 throw before any item is added.
        /// </summary>
        public int getRcAttrSettingList(RC_MODE_TYPE type,
                                        System.Collections.Generic.List<GuiItem> guiItemList,
                                        byte[] buffer)
        {
            int ret = 0;
            // Starting at word 1 skips the first four bytes, so the first field read is at byte
            // offset 4. Each field read multiplies the word index by 4 to get its byte offset.
            int startat = 1; // start at

            // Defaults shown when buffer is null, for example a Gop of 60 and a BitRate of
            // 8000000. Each is replaced only by a field that the chosen layout actually reads.
            int gop = 60;
            int statTime = 0;
            int srcFrmRateNum = 30;
            int srcFrmRateDen = 1;
            int bitrate = 8000000;
            int maxQp = 48;
            int minQp = 12;

            // H264 and H265 share one layout per rate-control kind, so each pair of cases has a
            // single body.
            switch (type)
            {
                case RC_MODE_TYPE.RC_MODE_H264CBR:
                case RC_MODE_TYPE.RC_MODE_H265CBR:
                    int fluctuateLevel_default = 0;
                    // CBR layout: six words at byte offsets 4, 8, 12, 16, 20 and 24 give Gop,
                    // StatTime, SrcFrmRateNum, SrcFrmRateDen, BitRate and FluctuateLevel, so the
                    // buffer needs at least 28 bytes.
                    if (buffer != null)
                    {
                        gop = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        statTime = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        srcFrmRateNum = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        srcFrmRateDen = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        bitrate = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        fluctuateLevel_default = BitConverter.ToInt32(buffer, startat * 4);

                    }
                    // Items are appended in the same order the fields were read. The Gop upper
                    // bound 1 << 16 is 65536.
                    guiItemList.Add(new GuiItem("Gop", "Gop",
                            "numericUpDown", gop, 1, (1 << 16), ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("StatTime", "StatTime",
                            "numericUpDown", statTime, 0, 60, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("SrcFrmRateNum", "SrcFrmRateNum",
                           "numericUpDown", srcFrmRateNum, 1, 120, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("SrcFrmRateDen", "SrcFrmRateDen",
                           "numericUpDown", srcFrmRateDen, 1, 120, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("BitRate", "BitRate",
                            "numericUpDown", bitrate, 2, 102400000, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("FluctuateLevel", "FluctuateLevel",
                            "numericUpDown", fluctuateLevel_default, 0, 5, ITEM_TYPE.U32));
                    break;
                // VBR layout: seven words from offset 4 to 28 give the five common fields plus
                // MaxQp and MinQp, so the buffer needs at least 32 bytes.
                case RC_MODE_TYPE.RC_MODE_H264VBR:
                case RC_MODE_TYPE.RC_MODE_H265VBR:
                    if (buffer != null)
                    {
                        gop = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        statTime = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        srcFrmRateNum = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        srcFrmRateDen = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        bitrate = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        minQp = BitConverter.ToInt32(buffer, startat * 4);
                    }
                    guiItemList.Add(new GuiItem("Gop", "Gop",
                            "numericUpDown", gop, 1, (1 << 16), ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("StatTime", "StatTime",
                            "numericUpDown", statTime, 0, 60, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("SrcFrmRateNum", "SrcFrmRateNum",
                           "numericUpDown", srcFrmRateNum, 1, 120, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("SrcFrmRateDen", "SrcFrmRateDen",
                           "numericUpDown", srcFrmRateDen, 1, 120, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("BitRate", "BitRate",
                            "numericUpDown", bitrate, 2, 102400000, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("MaxQp", "MaxQp",
                            "numericUpDown", maxQp, 12, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("MinQp", "MinQp",
                            "numericUpDown", minQp, 12, 48, ITEM_TYPE.U32));
                    break;
                // FIXQP layout has no StatTime or BitRate. Five words from offset 4 to 20 give
                // Gop, SrcFrmRateNum, SrcFrmRateDen, IQp and PQp, so at least 24 bytes are needed.
                // IQp and PQp default to 12 without a buffer.
                case RC_MODE_TYPE.RC_MODE_H264FIXQP:
                case RC_MODE_TYPE.RC_MODE_H265FIXQP:
                    int iQp = 12;
                    int pQp = 12;
                    if (buffer != null)
                    {
                        gop = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        srcFrmRateNum = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        srcFrmRateDen = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        iQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        pQp = BitConverter.ToInt32(buffer, startat * 4);
                    }
                    guiItemList.Add(new GuiItem("Gop", "Gop",
                            "numericUpDown", gop, 1, (1 << 16), ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("SrcFrmRateNum", "SrcFrmRateNum",
                           "numericUpDown", srcFrmRateNum, 1, 120, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("SrcFrmRateDen", "SrcFrmRateDen",
                           "numericUpDown", srcFrmRateDen, 1, 120, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("IQp", "IQp",
                            "numericUpDown", iQp, 12, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("PQp", "PQp",
                            "numericUpDown", pQp, 12, 48, ITEM_TYPE.U32));
                    break;
                // AVBR reads the same seven-word layout as VBR, offsets 4 to 28.
                case RC_MODE_TYPE.RC_MODE_H264AVBR:
                case RC_MODE_TYPE.RC_MODE_H265AVBR:
                    if (buffer != null)
                    {
                        gop = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        statTime = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        srcFrmRateNum = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        srcFrmRateDen = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        bitrate = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        minQp = BitConverter.ToInt32(buffer, startat * 4);
                    }
                    guiItemList.Add(new GuiItem("Gop", "Gop",
                            "numericUpDown", gop, 1, (1 << 16), ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("StatTime", "StatTime",
                            "numericUpDown", statTime, 0, 60, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("SrcFrmRateNum", "SrcFrmRateNum",
                           "numericUpDown", srcFrmRateNum, 1, 120, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("SrcFrmRateDen", "SrcFrmRateDen",
                           "numericUpDown", srcFrmRateDen, 1, 120, ITEM_TYPE.U32));
                    // The fifth word is labelled MaxBitRate here, while the VBR and CBR lists call
                    // the same word BitRate.
                    guiItemList.Add(new GuiItem("MaxBitRate", "MaxBitRate",
                            "numericUpDown", bitrate, 2, 102400000, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("MaxQp", "MaxQp",
                            "numericUpDown", maxQp, 12, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("MinQp", "MinQp",
                            "numericUpDown", minQp, 12, 48, ITEM_TYPE.U32));
                    break;
                // Unsupported modes add nothing and return -1.
                default:
                    ret = -1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Builds the rate-control parameter items for one mode. Unlike the attribute list, reading
        /// starts at word 0, so the first field is at byte offset 0.
        /// </summary>
        public int getRcParamSettingList(RC_MODE_TYPE type,
                                        List<GuiItem> guiItemList,
                                        byte[] buffer)
        {
            int ret = 0;
            int startat = 0; // start at
            int ipQpDiff = 0;
            int changePos = 80;
            int thrdI = 0;
            int thrdP = 0;
            int rowQpDelta = 0;
            int maxQp = 48;
            int maxIQp = 48;
            int minQp = 12;
            int minIQp = 12;
            int maxIPProp = 0;
            // FIXQP modes have no parameter fields: the method returns 0 before reading the buffer
            // and leaves the list unchanged.
            if (type == RC_MODE_TYPE.RC_MODE_H264FIXQP||type == RC_MODE_TYPE.RC_MODE_H265FIXQP)
            {
                return 0;
            }

            // Three words shared by every other mode, ThrdI, ThrdP and RowQpDelta, sit at offsets
            // 0, 4 and 8. startat is left at 3, so the mode-specific fields start at offset 12.
            if (buffer != null)
            {
                thrdI = BitConverter.ToInt32(buffer, startat * 4);
                startat++;
                thrdP = BitConverter.ToInt32(buffer, startat * 4);
                startat++;
                rowQpDelta = BitConverter.ToInt32(buffer, startat * 4);
                startat++;
            }

            // These three items are appended before the mode is checked, so for an MJPEG mode or
            // RC_MODE_MAX the list still gains them and the method then returns -1.
            guiItemList.Add(new GuiItem("RcParamThrdI", "ThrdI",
                        "numericUpDown", thrdI, 0, 255, ITEM_TYPE.U32));

            guiItemList.Add(new GuiItem("RcParamThrdP", "ThrdP",
                       "numericUpDown", thrdP, 0, 255, ITEM_TYPE.U32));

            guiItemList.Add(new GuiItem("RcParamRowQpDelta", "RowQpDelta",
                        "numericUpDown", rowQpDelta, 0, 10, ITEM_TYPE.U32));

            switch (type)
            {
                case RC_MODE_TYPE.RC_MODE_H264CBR:
                case RC_MODE_TYPE.RC_MODE_H265CBR:
                    // CBR layout continues with six words at offsets 12 to 32: MaxQp, MinQp,
                    // IPQPDelta, MaxIQp, MinIQp and MaxIPProp. The buffer must be at least 36
                    // bytes.
                    if (buffer != null)
                    {
                        maxQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        minQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        ipQpDiff = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxIQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        minIQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxIPProp = BitConverter.ToInt32(buffer, startat * 4);
                    }

                    guiItemList.Add(new GuiItem("RcParamMaxQp", "MaxQp",
                        "numericUpDown", maxQp, 12, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMinQp", "MinQp",
                        "numericUpDown", minQp, 12, 48, ITEM_TYPE.U32));
                    // IPQPDelta is the only field with a negative lower bound, and it is marked
                    // S32 to match.
                    guiItemList.Add(new GuiItem("RcParamIPQPDelta","IPQPDelta",
                        "numericUpDown",ipQpDiff,-12, 12, ITEM_TYPE.S32));
                    guiItemList.Add(new GuiItem("RcParamMaxIQp", "MaxIQp",
                        "numericUpDown", maxIQp, 12, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMinIQp", "MinIQp",
                        "numericUpDown", minIQp, 12, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMaxIPProp", "MaxIPProp",
                        "numericUpDown", maxIPProp, 0, 100, ITEM_TYPE.U32));
                    break;
                case RC_MODE_TYPE.RC_MODE_H264VBR:
                case RC_MODE_TYPE.RC_MODE_H265VBR:
                    // VBR layout continues with five words at offsets 12 to 28: IPQPDelta,
                    // ChangePos, MaxIQp, MinIQp and MaxIPProp, so at least 32 bytes are needed.
                    // ChangePos defaults to 80 without a buffer.
                    if (buffer != null)
                    {
                        ipQpDiff = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        changePos = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxIQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        minIQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxIPProp = BitConverter.ToInt32(buffer, startat * 4);
                    }
                    guiItemList.Add(new GuiItem("RcParamIPQPDelta","IPQPDelta",
                        "numericUpDown",ipQpDiff,-12, 12, ITEM_TYPE.S32));
                    guiItemList.Add(new GuiItem("RcParamChangePos", "ChangePos",
                        "numericUpDown", changePos, 5, 100, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMaxIQp", "MaxIQp",
                        "numericUpDown", maxIQp, 12, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMinIQp", "MinIQp",
                        "numericUpDown", minIQp, 12, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMaxIPProp", "MaxIPProp",
                        "numericUpDown", maxIPProp, 0, 100, ITEM_TYPE.U32));
                    break;
                // AVBR-only fields are declared inside this case, with defaults used when buffer
                // is null, for example MinStillPercent 25 and MaxStillQp 12.
                case RC_MODE_TYPE.RC_MODE_H264AVBR:
                case RC_MODE_TYPE.RC_MODE_H265AVBR:
                    int maxISize = 0;
                    int maxPSize = 0;
                    int minStillPercent = 25;
                    int maxStillQp = 12;
                    int motionSensitivity = 0;
                    // AVBR layout continues with ten words at offsets 12 to 48, so the buffer must
                    // be at least 52 bytes.
                    if (buffer != null)
                    {
                        ipQpDiff = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        changePos = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        // In this layout MinIQp and MaxIPProp come before MaxIQp, an order
                        // different from VBR. The items below follow the read order, so moving a
                        // read means moving its item too.
                        minIQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxIPProp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxIQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxISize = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxPSize = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        minStillPercent = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        maxStillQp = BitConverter.ToInt32(buffer, startat * 4);
                        startat++;
                        motionSensitivity = BitConverter.ToInt32(buffer, startat * 4);
                }
                    guiItemList.Add(new GuiItem("RcParamIPQPDelta","IPQPDelta",
                        "numericUpDown",ipQpDiff,-12, 12, ITEM_TYPE.S32));
                    guiItemList.Add(new GuiItem("RcParamChangePos", "ChangePos",
                        "numericUpDown", changePos, 5, 100, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMinIQp", "MinIQp",
                        "numericUpDown", minIQp, 12, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMaxIPProp", "MaxIPProp",
                        "numericUpDown", maxIPProp, 0, 100, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMaxIQp", "MaxIQp",
                        "numericUpDown", maxIQp, 12, 48, ITEM_TYPE.U32));
                    // MaxISize and MaxPSize allow 0 to 819200, and 0 is the default when no buffer
                    // is given.
                    guiItemList.Add(new GuiItem("RcParamMaxISize", "MaxISize",
                        "numericUpDown", maxISize, 0, 819200, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMaxPSize", "MaxPSize",
                        "numericUpDown", maxPSize, 0, 819200, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMinStillPercent", "MinStillPercent",
                        "numericUpDown", minStillPercent, 0, 100, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMaxStillQp", "MaxStillQp",
                        "numericUpDown", maxStillQp, 0, 48, ITEM_TYPE.U32));
                    guiItemList.Add(new GuiItem("RcParamMotionSensitivity", "MotionSensitivity",
                        "numericUpDown", motionSensitivity, 0, 100, ITEM_TYPE.U32));
                    break;
                // Reached by the MJPEG modes and RC_MODE_MAX after the common items have already
                // been added.
                default:
                    ret = -1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Writes a new value into the item with the given tag. It returns -1 when no item matches
        /// and 0 after a successful write.
        /// </summary>
        public int UpdateItemValue(List<GuiItem> guiItemList, string TagName, string value)
        {
            int tag = -1;
            // FindIndex returns the first match, so if tags repeat in the list only the earliest
            // item is updated.
            tag = guiItemList.FindIndex(x => x.Tag == TagName);
            if (tag < 0)
            {
                return -1;
            }

            // Convert.ToInt32 turns a null string into 0 and throws on non-numeric or out-of-range
            // text. The result is not checked against MinValue or MaxValue.
            guiItemList[tag].DataValue = Convert.ToInt32(value);
            return 0;
        }
    }
}
