/*
 * Shows a bitmap in a scrolling picture box, reports the pointer's position and the RGB of the
 * matching pixel of the unscaled source image in the status bar, zooms by drawing a rescaled copy,
 * and lets the user drag regions of interest whose layout depends on the ROI mode. Mouse down,
 * move and up drive ROI_STATE from NONE to GOING to DONE. Moves draw a preview. Release goes
 * through DisplayROISelectInfo, which turns display rectangles into source-pixel rectangles and
 * hands them to the registered callback. Overlays are drawn straight onto the picture box with
 * CreateGraphics, so a repaint wipes them; paint, scroll, activation and zoom handlers redraw them
 * from stored points while the state is DONE. A caller sets the mode with SetROIMode and loads an
 * image with ShowImageFile or ShowImageWithZoom before mouse or zoom work, since most paths read
 * g_bmpOriginal.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;


namespace GammaFitting
{
    public partial class FormShowImage : Form
    {
        /// <summary>
        /// Callback shape for layouts that yield several regions; it receives the unscaled source
        /// bitmap and the region array in source-image pixel coordinates.
        /// </summary>
        public delegate void ShowMultiBlockInfo(Bitmap bmpImage, Rectangle[] roiSelect);
        /// <summary>
        /// Callback shape for a single dragged region, given in source-image pixels together with
        /// the unscaled source bitmap.
        /// </summary>
        public delegate void ShowSingleBlockInfo(Bitmap bmpImage, Rectangle roiSelect);
        #region Constant
        /// <summary>
        /// Gap in pixels kept between the form's edges and the scrolling panel on each side when
        /// the form is resized.
        /// </summary>
        private const int PANEL_SPACE_X = 8;
        private const int PANEL_SPACE_Y = 8;
        private const int IMAGE_SPACE_X = 8;
        private const int IMAGE_SPACE_Y = 8;
        /// <summary>
        /// Number of blocks Draw_GammaQ14ROI lays out from the four anchors, in rows of 7, 6 and 7.
        /// </summary>
        private const int GAMMA_Q14_NUM = 20;
        /// <summary>
        /// Number of blocks placed by both OECF layout routines.
        /// </summary>
        private const int GAMMA_OECF_NUM = 12;
        /// <summary>
        /// Number of anchor rectangles the user drags in ROI_GMA_Q14 mode before the 20-block
        /// layout is built.
        /// </summary>
        private const int GAMMA_SELECT_NUM = 4;

        #endregion

        #region ENUM
        /// <summary>
        /// Drag lifecycle: NONE before a press or after a cancel, GOING while the button is held
        /// and previews follow the pointer, DONE once a layout is final and must be redrawn on
        /// paint, scroll, zoom and activation.
        /// </summary>
        public enum ROI_STATE
        {
            ROI_SELECT_NONE = 0,
            ROI_SELECT_GOING = 1,
            ROI_SELECT_DONE = 2
        }
        /// <summary>
        /// Picks the layout a drag produces and the callback DisplayROISelectInfo invokes;
        /// ROI_SHADING is laid out by Draw_ShadingROI rather than by dragging, and ROI_AWB_BENCH
        /// has no branch in this class's switches, so it falls to their defaults.
        /// </summary>
        public enum ROI_MODE
        {
            ROI_NONE = 0,
            ROI_SINGLE = 1,
            ROI_COLORCHECKER = 2,
            ROI_SHADING = 3,
            ROI_GMA_Q14 = 4,
            ROI_GMA_OECF = 5,
            ROI_AWB = 6,
            ROI_AWB_BENCH = 7,
        }
        #endregion

        #region Data memeber
        /// <summary>
        /// The 24 color-checker patches in row-major order, six per row, in source-image pixels;
        /// filled by Draw_ColorCheckerROI and read by Get_Selected24Box and the color-space
        /// callback.
        /// </summary>
        public Rectangle[] g_ColorCheckerROI = new Rectangle[24];

        /// <summary>
        /// Gamma block rectangles in source-image pixels, filled by the Q14 and OECF layout
        /// routines and passed to the gamma callback.
        /// </summary>
        public Rectangle[] g_GammaQ14ROI = new Rectangle[GAMMA_Q14_NUM];
        public Rectangle[] g_GammaOecfROI = new Rectangle[GAMMA_OECF_NUM];

        /// <summary>
        /// Current display scale as a percent of the source size; 100 shows the image 1:1, and the
        /// zoom steps are chosen from it.
        /// </summary>
        private int g_ZoomRatio = 100;

        bool g_bAnalysisMouseDown = false;
        bool g_bAnalysisMouseDouble = false;
        /// <summary>
        /// Drag start and current end points in picture-box (display) coordinates; ResizeROI
        /// rescales them when the zoom changes so redraws land on the same image content.
        /// </summary>
        Point g_ptAnalysisP0 = Point.Empty;
        Point g_ptAnalysisP1 = Point.Empty;
        ROI_STATE g_roiSelectState = ROI_STATE.ROI_SELECT_NONE;
        bool g_bSelectCCBlock = false;
        bool g_bSelectGammaBlock = false;

        /// <summary>
        /// Area an image is fitted into by ShowImageWithZoom; replaced by the picture box's size
        /// when the form loads.
        /// </summary>
        int g_ShowAreaWidth = 640;
        int g_ShowAreaHeight = 480;

        /// <summary>
        /// Unscaled source image; every pixel read and every display-to-source conversion uses it,
        /// while picShowImage.Image may hold a zoomed copy.
        /// </summary>
        Bitmap g_bmpOriginal = null;

        /// <summary>
        /// Shading grid regions in source pixels, created by Draw_ShadingROI and copied out by
        /// Get_SelectedROI.
        /// </summary>
        public Rectangle[] g_SelectROI = null;
        /// <summary>
        /// Anchor rectangles dragged for the gamma modes, kept in display coordinates rather than
        /// source pixels; SetROIMode sizes the array for the mode.
        /// </summary>
        public Rectangle[] g_rectMultiSelect = null;
        /// <summary>
        /// Single dragged region in source pixels, rewritten by every Draw_SingleROI call and
        /// passed to the histogram or AWB callback.
        /// </summary>
        public Rectangle g_SingleROI = Rectangle.Empty;

        ShowMultiBlockInfo g_funcColorSapceInfo = null;
        ShowMultiBlockInfo g_funcGammaInfo = null;
        ShowSingleBlockInfo g_funcHistogramInfo = null;
        ShowSingleBlockInfo g_funcAwbInfo = null;

        int g_ImageTotalWidth = 0;
        int g_ImageTotalHeight = 0;
        /// <summary>
        /// Count of Q14 anchors completed so far; it indexes the next slot of g_rectMultiSelect and
        /// returns to 0 on a mode change or a double-click.
        /// </summary>
        int g_nSelectNum = 0;
        ROI_MODE g_eROIMode = ROI_MODE.ROI_NONE;
        /// <summary>
        /// Surface taken when the first anchor is drawn and reused for later anchors, so all
        /// anchors so far are drawn on the same surface.
        /// </summary>
        Graphics g_grMultiSelect = null;
        #endregion

        #region Constructor
        public FormShowImage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the picture box's size at load as the fit area used by ShowImageWithZoom.
        /// </summary>
        private void FormShowImage_Load(object sender, EventArgs e)
        {
            g_ShowAreaWidth = picShowImage.Width;
            g_ShowAreaHeight = picShowImage.Height;
        }
        #endregion

        #region PublicFunction
        /// <summary>
        /// Each setter stores a callback that DisplayROISelectInfo invokes when a selection in its
        /// mode completes; this one receives the 24 color-checker patches.
        /// </summary>
        public void SetColorSpaceInfoFunc(ShowMultiBlockInfo pFuncPtr)
        {
            g_funcColorSapceInfo = new ShowMultiBlockInfo(pFuncPtr);
        }
        /// <summary>
        /// The gamma callback receives the 20 Q14 blocks or the 12 OECF blocks, depending on which
        /// mode finished.
        /// </summary>
        public void SetGammaInfoFunc(ShowMultiBlockInfo pFuncPtr)
        {
            g_funcGammaInfo = new ShowMultiBlockInfo(pFuncPtr);
        }
        /// <summary>
        /// Invoked with g_SingleROI after an ROI_SINGLE drag completes.
        /// </summary>
        public void SetHistogramInfoFunc(ShowSingleBlockInfo pFuncPtr)
        {
            g_funcHistogramInfo = new ShowSingleBlockInfo(pFuncPtr);
        }
        /// <summary>
        /// Invoked with g_SingleROI after an ROI_AWB drag completes.
        /// </summary>
        public void SetAwbInfoFunc(ShowSingleBlockInfo pFuncPtr)
        {
            g_funcAwbInfo = new ShowSingleBlockInfo(pFuncPtr);
        }
        /// <summary>
        /// Shows the bitmap at its own size and makes the same object the source for pixel reads,
        /// without copying it or touching g_ZoomRatio.
        /// </summary>
        public void ShowImageFile(Bitmap bmpFile)
        {
            picShowImage.Image = bmpFile;
            g_bmpOriginal = bmpFile;
        }

        public Bitmap GetOriginalImage()
        {
            return g_bmpOriginal;
        }
        /// <summary>
        /// Loads a copy of the bitmap as the source and, when it is larger than the fit area on
        /// either axis, shrinks the view to fit; returns 0 or the -1 of DisplayImage_Zoom and
        /// reports the applied ratio through nZoomRatio.
        /// </summary>
        public int ShowImageWithZoom(Bitmap bmpFile, ref int nZoomRatio)
        {
            int nCompareWidthRatio = 0;
            int nCompareHeightRatio = 0;
            int nResult = 0;
            // Images that fit the area stay at 1:1 and skip the rescale.
            nZoomRatio = 100;
            Rectangle cloneRect;
            PixelFormat format = bmpFile.PixelFormat;
            cloneRect = new Rectangle(0, 0, bmpFile.Width, bmpFile.Height);
            // The source becomes a separate copy, while the caller's bitmap is what is displayed
            // until DisplayImage_Zoom replaces it with a scaled one.
            g_bmpOriginal = bmpFile.Clone(cloneRect, format);
            picShowImage.Image = bmpFile;
            if (g_bmpOriginal.Width > g_ShowAreaWidth 
                || g_bmpOriginal.Height > g_ShowAreaHeight)
            {
                // Percent that fits each axis, rounded down to a multiple of 5; fitting 2000x1000
                // into 640x480 gives 640*100/2000 = 32 → 30 and 480*100/1000 = 48 → 45, and the
                // smaller, 30, fits both axes.
                nCompareWidthRatio = g_ShowAreaWidth * 100 / g_bmpOriginal.Width / 5 * 5;
                nCompareHeightRatio = g_ShowAreaHeight * 100 / g_bmpOriginal.Height / 5 * 5;
                nZoomRatio = Math.Min(nCompareWidthRatio, nCompareHeightRatio);
                // Very large images would compute 0, for example 20000 pixels wide into 640, so
                // the ratio has a floor of 5.
                if (nZoomRatio < 5)
                {
                    nZoomRatio = 5;
                }
                nResult = DisplayImage_Zoom(nZoomRatio);
                // On failure the unscaled image stays shown, so the reported ratio goes back to
                // 100 to match what is on screen.
                if (nResult != 0)
                {
                    nZoomRatio = 100;
                }
            }

            g_ZoomRatio = nZoomRatio;
            // The status bar shows the source dimensions, not the zoomed ones.
            tsLabelFormSize.Text = "Width: " + g_bmpOriginal.Width + " Height: " + g_bmpOriginal.Height;

            return nResult;
        }

        public void SetFileName(string strFileName)
        {
            this.Text = strFileName;
        }
        /// <summary>
        /// When the mode changes, the gamma modes get a fresh anchor array and the state drops to
        /// NONE so a finished layout of the old mode is not redrawn under the new one; calling with
        /// the current mode keeps the selection and the anchor count.
        /// </summary>
        public void SetROIMode(ROI_MODE roiMode)
        {
            if(g_eROIMode != roiMode)
            {
                if (roiMode == ROI_MODE.ROI_NONE)
                {
                    // Repaints the picture box to wipe the overlay of the previous mode.
                    picShowImage.Refresh();
                }
                else if (roiMode == ROI_MODE.ROI_GMA_Q14)
                {
                    g_rectMultiSelect = null;
                    // Q14 mode collects four anchor drags, counted from zero.
                    g_rectMultiSelect = new Rectangle[GAMMA_SELECT_NUM];
                    g_nSelectNum = 0;
                }
                else if (roiMode == ROI_MODE.ROI_GMA_OECF)
                {
                    g_rectMultiSelect = null;
                    // OECF mode gets one anchor slot and a zeroed count.
                    g_rectMultiSelect = new Rectangle[1];
                    g_nSelectNum = 0;
                }
                g_roiSelectState = ROI_STATE.ROI_SELECT_NONE;
            }            
            g_eROIMode = roiMode;

        }
        /// <summary>
        /// Previews or finalizes a one-rectangle selection: normalizes the two corners so any drag
        /// direction works, stores the region in source pixels in g_SingleROI and draws a dashed
        /// yellow outline in display coordinates.
        /// </summary>
        public void Draw_SingleROI(Point p0, Point p1)
        {
            // Refresh repaints at once, erasing the previous preview before the new outline is
            // drawn; an outline drawn before it would be wiped.
            picShowImage.Refresh();
            int sel_width;
            int sel_height;
            Graphics g = picShowImage.CreateGraphics();
            int nStartX = Math.Min(p0.X, p1.X);
            int nEndX = Math.Max(p0.X, p1.X);
            int nStartY = Math.Min(p0.Y, p1.Y);
            int nEndY = Math.Max(p0.Y, p1.Y);

            sel_width = nEndX - nStartX;
            sel_height = nEndY - nStartY;
            // Scaling by source size over displayed size maps back to source pixels: a 640-wide
            // source shown at 50% is 320 wide, so display X 100 becomes 100*640/320 = 200.
            // Multiplying before dividing keeps integer precision.
            g_SingleROI.X = (nStartX * g_bmpOriginal.Width) / picShowImage.Size.Width;
            g_SingleROI.Y = (nStartY * g_bmpOriginal.Height) / picShowImage.Size.Height;
            g_SingleROI.Width = (sel_width * g_bmpOriginal.Width) / picShowImage.Size.Width;
            g_SingleROI.Height = (sel_height * g_bmpOriginal.Height) / picShowImage.Size.Height;
            float[] dashValues = { 5, 2 }; // dash pattern:  5 pixels of a line, 2 pixel of space
            using (Pen pen = new Pen(Color.Yellow, 0))
            {
                pen.DashPattern = dashValues;
                g.DrawRectangle(pen, nStartX, nStartY, sel_width, sel_height);
            }
        }
        /// <summary>
        /// Lays out an Xnum by Ynum grid of equal square blocks spread edge to edge across the
        /// displayed image, stores them in source pixels in g_SelectROI and marks the selection
        /// DONE. Fewer than two blocks on either axis returns at once, since the gap formula
        /// divides by Xnum-1 and Ynum-1.
        /// </summary>
        public void Draw_ShadingROI(int Xnum, int Ynum)
        {
            float sel_width;
            float sel_height;
            float margin = 1;
            float x_offset, y_offset, block_offset;
            float sel_size;
            int cnt = 0;
            if (Xnum <= 1 || Ynum <= 1)
            {
                return;
            }
            else
            {
                margin = 1;
            }
            g_SelectROI = new Rectangle[Xnum * Ynum]; //Can't be 0
            // The square side is the smaller of width/(4*Xnum) and height/(4*Ynum), each at least
            // 10, with integer division before the cast: 640x480 at 7x7 gives 640/28 = 22 and
            // 480/28 = 17, so 17.
            sel_height = (float)(picShowImage.Size.Width / (Xnum * 4));
            sel_height = Math.Max(sel_height, (float)10);

            sel_width = (float)(picShowImage.Size.Height / (Ynum * 4));
            sel_width = Math.Max(sel_width, (float)10);

            sel_size = Math.Min(sel_height, sel_width);

            // The gap spreads the leftover space so the first block starts at the margin and the
            // last ends at the margin: (640-7*17-2)/6 = 86.5, so the last column starts at
            // 1+6*103.5 = 622 and ends at 639.
            x_offset = (float)(picShowImage.Size.Width - sel_size * Xnum - margin * 2) / (Xnum - 1);
            y_offset = (float)(picShowImage.Size.Height - sel_size * Ynum - margin * 2) / (Ynum - 1);
            picShowImage.Refresh();
            Graphics g = picShowImage.CreateGraphics();
            using (Pen pen = new Pen(Color.Black, 0)) //Black
            {
                for (int i = 0; i < Ynum; i++)
                {
                    for (int j = 0; j < Xnum; j++)
                    {
                        block_offset = margin + (sel_size + x_offset) * j;
                        float stY = margin + (sel_size + y_offset) * i;
                        g.DrawRectangle(pen, block_offset, stY, sel_size, sel_size);
                        if (cnt < (Xnum * Ynum))
                        {
                            // Block positions are rounded to whole display pixels before being
                            // scaled to source pixels.
                            g_SelectROI[cnt].X = Convert.ToInt32(block_offset) * g_bmpOriginal.Width / picShowImage.Size.Width;
                            g_SelectROI[cnt].Y = Convert.ToInt32(stY) * g_bmpOriginal.Height / picShowImage.Size.Height; 
                            g_SelectROI[cnt].Width = Convert.ToInt32(sel_size) * g_bmpOriginal.Width / picShowImage.Size.Width;
                            g_SelectROI[cnt].Height = Convert.ToInt32(sel_size) * g_bmpOriginal.Height / picShowImage.Size.Height;
                        }
                        cnt++;
                    }
                }
            }
            g_ImageTotalWidth = picShowImage.Width;
            g_ImageTotalHeight = picShowImage.Height;
            // DONE lets paint, scroll and zoom redraw the grid, which Redraw_SelectROI always does
            // at 7x7.
            g_roiSelectState = ROI_STATE.ROI_SELECT_DONE;
        }

        /// <summary>
        /// Fits a 6 by 4 color-checker grid into the dragged box with a gap of 1.8 patch sizes
        /// between patches, draws red outlines and stores the patches row by row in source pixels.
        /// </summary>
        private void Draw_ColorCheckerROI(Point p0, Point p1)
        {
            float ratio = 1.8f;
            int x_num, y_num, cnt = 0;
            float rect_w, rect_h;
            x_num = 6;
            y_num = 4;

            picShowImage.Refresh();
            Graphics g = picShowImage.CreateGraphics();
            int nStartX = Math.Min(p0.X, p1.X);
            int nEndX = Math.Max(p0.X, p1.X);
            int nStartY = Math.Min(p0.Y, p1.Y);
            int nEndY = Math.Max(p0.Y, p1.Y);
            
            int rectWidth = nEndX - nStartX;
            int rectHeight = nEndY - nStartY;
            // Six patches and five gaps span the width, 6+5*1.8 = 15 units, so a 600-pixel drag
            // gives 40-pixel patches on a 112-pixel pitch, the last spanning 560 to 600; the
            // height uses 4+3*1.8 = 9.4 units.
            rect_w = (rectWidth) / (x_num + (x_num - 1) * ratio);
            rect_h = (rectHeight) / (y_num + (y_num - 1) * ratio);

            using (Pen pen = new Pen(Color.Red, 0))
            {
                for (int i = 0; i < y_num; i++)
                {
                    for (int j = 0; j < x_num; j++)
                    {
                        float stX= nStartX + rect_w * (1 + ratio) * j;
                        float stY = nStartY + rect_h * (1 + ratio) * i;
                        g.DrawRectangle(pen, stX, stY, rect_w, rect_h);
                        if (cnt < 24)
                        {
                            g_ColorCheckerROI[cnt].X = Convert.ToInt32(stX) * g_bmpOriginal.Width / picShowImage.Size.Width;
                            g_ColorCheckerROI[cnt].Y = Convert.ToInt32(stY) * g_bmpOriginal.Height / picShowImage.Size.Height;
                            g_ColorCheckerROI[cnt].Width = Convert.ToInt32(rect_w) * g_bmpOriginal.Width / picShowImage.Size.Width;
                            g_ColorCheckerROI[cnt].Height = Convert.ToInt32(rect_h) * g_bmpOriginal.Height / picShowImage.Size.Height;
                            // Marks that a patch layout exists so Get_Selected24Box reports
                            // success.
                            g_bSelectCCBlock = true;
                        }
                        cnt++;
                    }
                }
            }
            g_ImageTotalWidth = picShowImage.Width;
            g_ImageTotalHeight = picShowImage.Height;
        }
        /// <summary>
        /// Records anchor number Num from the drag corners in display coordinates, then draws every
        /// anchor up to Num as a dashed orange outline, since the Refresh just erased them; a Num
        /// past the end of g_rectMultiSelect draws nothing.
        /// </summary>
        public void Draw_MultiSelectROI(int Num, Point p0, Point p1)
        {
            picShowImage.Refresh();
            // The shared surface is created with the first anchor and reused for the ones after
            // it.
            if (Num == 0)
            {
                g_grMultiSelect = picShowImage.CreateGraphics();
            }
            if (Num < g_rectMultiSelect.Length)
            {
                int sel_width;
                int sel_height;
                int nStartX = Math.Min(p0.X, p1.X);
                int nEndX = Math.Max(p0.X, p1.X);
                int nStartY = Math.Min(p0.Y, p1.Y);
                int nEndY = Math.Max(p0.Y, p1.Y);
                sel_width = nEndX - nStartX;
                sel_height = nEndY - nStartY;
                g_rectMultiSelect[Num].X = nStartX;
                g_rectMultiSelect[Num].Y = nStartY;
                g_rectMultiSelect[Num].Width = sel_width;
                g_rectMultiSelect[Num].Height = sel_height;
                float[] dashValues = { 5, 2 }; // dash pattern:  5 pixels of a line, 2 pixel of space
                using (Pen pen = new Pen(Color.DarkOrange, 0))
                {
                    pen.DashPattern = dashValues;
                    // The inclusive bound draws the anchor being dragged along with the finished
                    // ones.
                    for (int i = 0; i <= Num; i++)
                    {
                        g_grMultiSelect.DrawRectangle(pen, g_rectMultiSelect[i].X,
                            g_rectMultiSelect[i].Y,
                            g_rectMultiSelect[i].Width,
                            g_rectMultiSelect[i].Height);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the 20 Q14 blocks from the four anchors: the three rows start at anchors 0, 1 and
        /// 2 and take their Y from that anchor, every block takes anchor 0's size, and the blocks
        /// go into g_GammaQ14ROI in source pixels.
        /// </summary>
        private void Draw_GammaQ14ROI()
        {

            int x_off;
            int nBlockX1 = 7;
            int nBlockX2 = nBlockX1 + 6;
            picShowImage.Refresh();
            float sel_width;
            float sel_height;
            float block_offset_X;
            float block_offset_Y;
            Graphics g = picShowImage.CreateGraphics();
            using (Pen pen = new Pen(Color.Yellow, 0))
            {
                for (int i = 0; i < GAMMA_Q14_NUM; i++)
                {
                    sel_width = g_rectMultiSelect[0].Width;
                    sel_height = g_rectMultiSelect[0].Height;
                    // First row, blocks 0 to 6, stepping from anchor 0 toward anchor 1 and
                    // stopping one step short: anchors at X 10 and 150 give a step of 20 and
                    // blocks at 10, 30, … 130.
                    if (i < nBlockX1)
                    {
                        x_off = (g_rectMultiSelect[1].X - g_rectMultiSelect[0].X) / nBlockX1;
                        block_offset_X = g_rectMultiSelect[0].X + x_off * i;
                        block_offset_Y = g_rectMultiSelect[0].Y;
                    }
                    else if (i < nBlockX2)
                    {
                        // Second row, blocks 7 to 12: six blocks from anchor 1 toward anchor 2
                        // with step (x2-x1)/6.
                        x_off = (g_rectMultiSelect[2].X - g_rectMultiSelect[1].X) / (nBlockX2 - nBlockX1);
                        block_offset_X = g_rectMultiSelect[1].X + x_off * (i - nBlockX1);
                        block_offset_Y = g_rectMultiSelect[1].Y;
                    }
                    else
                    {
                        // Third row, blocks 13 to 19: the step divides by 20-1-13 = 6, so block 19
                        // lands on anchor 3's X, less any remainder the integer step truncated.
                        x_off = (g_rectMultiSelect[3].X - g_rectMultiSelect[2].X) / (GAMMA_Q14_NUM - 1 - nBlockX2);
                        block_offset_X = g_rectMultiSelect[2].X + x_off * (i - nBlockX2);
                        block_offset_Y = g_rectMultiSelect[2].Y;
                    }
                    g.DrawRectangle(pen, block_offset_X, block_offset_Y, sel_width, sel_height);
                    //Store cropped image position
                    g_GammaQ14ROI[i].X = Convert.ToInt32(block_offset_X) * g_bmpOriginal.Width / picShowImage.Size.Width;
                    g_GammaQ14ROI[i].Y = Convert.ToInt32(block_offset_Y) * g_bmpOriginal.Height / picShowImage.Size.Height;
                    g_GammaQ14ROI[i].Width = Convert.ToInt32(sel_width) * g_bmpOriginal.Width / picShowImage.Size.Width;
                    g_GammaQ14ROI[i].Height = Convert.ToInt32(sel_height) * g_bmpOriginal.Height / picShowImage.Size.Height;
                    g_bSelectGammaBlock = true;
                }
            }
            g_ImageTotalWidth = picShowImage.Width;
            g_ImageTotalHeight = picShowImage.Height;
        }
        /// <summary>
        /// Places the 12 OECF blocks around anchors 0 to 3, all sized like anchor 0: blocks 0 and 1
        /// sit on anchors 0 and 1, blocks 10 and 11 on anchors 2 and 3, and the rest step outward
        /// by each pair's horizontal spacing and vertically by half or one and a half of a quarter
        /// of the span between anchors 0 and 2.
        /// </summary>
        private void Draw_GammaOecfROI()
        {
            picShowImage.Refresh();
            int x_off1;
            int x_off2;
            int x_off3;
            float sel_width;
            float sel_height;
            float block_offset_X = 0;
            float block_offset_Y = 0;
            Graphics g = picShowImage.CreateGraphics();
            Color penColor = Color.DarkOrange;
            sel_width = g_rectMultiSelect[0].Width;
            sel_height = g_rectMultiSelect[0].Height;

            // x_off2 is the upper pair's horizontal gap, x_off1 the lower pair's, and x_off3 a
            // quarter of the vertical distance from anchor 0 to anchor 2.
            x_off2 = (g_rectMultiSelect[1].X - g_rectMultiSelect[0].X);
            x_off1 = (g_rectMultiSelect[3].X - g_rectMultiSelect[2].X);
            x_off3 = (g_rectMultiSelect[2].Y - g_rectMultiSelect[0].Y) / 4;

            using (Pen pen = new Pen(penColor, 0))
            {
                for (int i = 0; i < GAMMA_OECF_NUM; i++)
                {
                    switch (i)
                    {
                        case 1:
                            block_offset_X = g_rectMultiSelect[1].X;
                            block_offset_Y = g_rectMultiSelect[1].Y;
                            break;
                        case 2:
                            block_offset_X = g_rectMultiSelect[0].X - x_off2;
                            block_offset_Y = g_rectMultiSelect[0].Y + x_off3 / 2;
                            break;
                        case 3:
                            block_offset_X = g_rectMultiSelect[1].X + x_off2;
                            block_offset_Y = g_rectMultiSelect[1].Y + x_off3 / 2;
                            break;
                        case 4:
                            block_offset_X = g_rectMultiSelect[0].X - x_off2 * 7 / 4;
                            block_offset_Y = g_rectMultiSelect[0].Y + x_off3 * 3 / 2;
                            break;
                        case 5:
                            block_offset_X = g_rectMultiSelect[1].X + x_off2 * 7 / 4;
                            block_offset_Y = g_rectMultiSelect[1].Y + x_off3 * 3 / 2;
                            break;
                        case 6:
                            block_offset_X = g_rectMultiSelect[2].X - x_off1 * 7 / 4;
                            block_offset_Y = g_rectMultiSelect[2].Y - x_off3 * 3 / 2;
                            break;
                        case 7:
                            block_offset_X = g_rectMultiSelect[3].X + x_off1 * 7 / 4;
                            block_offset_Y = g_rectMultiSelect[3].Y - x_off3 * 3 / 2;
                            break;
                        case 8:
                            block_offset_X = g_rectMultiSelect[2].X - x_off1;
                            block_offset_Y = g_rectMultiSelect[2].Y - x_off3 / 2;
                            break;
                        case 9:
                            block_offset_X = g_rectMultiSelect[3].X + x_off1;
                            block_offset_Y = g_rectMultiSelect[3].Y - x_off3 / 2;
                            break;
                        case 10:
                            block_offset_X = g_rectMultiSelect[2].X;
                            block_offset_Y = g_rectMultiSelect[2].Y;
                            break;
                        case 11:
                            block_offset_X = g_rectMultiSelect[3].X;
                            block_offset_Y = g_rectMultiSelect[3].Y;
                            break;
                        default:
                            block_offset_X = g_rectMultiSelect[0].X;
                            block_offset_Y = g_rectMultiSelect[0].Y;
                            break;
                    }
                    g.DrawRectangle(pen, block_offset_X, block_offset_Y, sel_width, sel_height);
                    //Store cropped image position
                    g_GammaOecfROI[i].X = Convert.ToInt32(block_offset_X) * g_bmpOriginal.Width / picShowImage.Size.Width;
                    g_GammaOecfROI[i].Y = Convert.ToInt32(block_offset_Y) * g_bmpOriginal.Height / picShowImage.Size.Height;
                    g_GammaOecfROI[i].Width = Convert.ToInt32(sel_width) * g_bmpOriginal.Width / picShowImage.Size.Width;
                    g_GammaOecfROI[i].Height = Convert.ToInt32(sel_height) * g_bmpOriginal.Height / picShowImage.Size.Height;
                    g_bSelectGammaBlock = true;
                }
            }
            g_ImageTotalWidth = picShowImage.Width;
            g_ImageTotalHeight = picShowImage.Height;
        }
        /// <summary>
        /// Places the 12 OECF blocks from one dragged box: draws the box dashed, divides it into a
        /// 5 by 5 cell grid, and places blocks 0.3 cell in size at fixed cell offsets from an
        /// origin inset 0.3 cell, storing them in g_GammaOecfROI in source pixels.
        /// </summary>
        private void Draw_GammaOecfROIByOne(Point p0, Point p1)
        {
            float width_offset;
            float height_offset;
            float sth_X;    //size to show block width
            float sth_Y;    //size to show block height
            float margin_X = 0.3f;
            float margin_Y = 0.3f;
            picShowImage.Refresh();
            float sel_width;
            float sel_height;
            float st_X, st_Y;
            float block_offset_X = 0;
            float block_offset_Y = 0;
            Graphics g = picShowImage.CreateGraphics();
            Color penColor = Color.DarkOrange;
            int nStartX = Math.Min(p0.X, p1.X);
            int nEndX = Math.Max(p0.X, p1.X);
            int nStartY = Math.Min(p0.Y, p1.Y);
            int nEndY = Math.Max(p0.Y, p1.Y);
            int rectWidth = nEndX - nStartX;
            int rectHeight = nEndY - nStartY;
            
            float[] dashValues = { 5, 2 }; // dash pattern:  5 pixels of a line, 2 pixel of space
            using (Pen pen = new Pen(penColor, 0))
            {
                pen.DashPattern = dashValues;

                g.DrawRectangle(pen, nStartX, nStartY, rectWidth, rectHeight);
            }

            // Cell size comes from integer division before the float conversion: a 500 by 500 drag
            // gives 100-pixel cells, 30 by 30 blocks and an origin 30 pixels in from the box
            // corner.
            width_offset=rectWidth/5;
            height_offset=rectHeight/5;
            sth_X=width_offset*margin_X;
            sth_Y=height_offset*margin_Y;
            st_X=nStartX+width_offset*margin_X;
            st_Y=nStartY+height_offset*margin_Y;            



            using (Pen pen2 = new Pen(penColor, 0))
            {
                for (int i = 0; i < GAMMA_OECF_NUM; i++)
                {
                    // Offsets are in cells from the inset origin: blocks 0 and 1 share the top row
                    // at 1.5 and 2.5 cells across, 10 and 11 the bottom row 4 cells down, the rest
                    // run down both sides; with the 500-pixel box block 5 starts 430 right and 180
                    // down from the corner.
                    switch (i)
                    {
                        case 1:
                            block_offset_X = st_X + width_offset * 2.5f;
                            block_offset_Y = st_Y;
                            break;
                        case 2:
                            block_offset_X = st_X + width_offset * 0.5f;
                            block_offset_Y = st_Y + height_offset*0.5f;
                            break;
                        case 3:
                            block_offset_X = st_X + width_offset * 3.5f;
                            block_offset_Y = st_Y + height_offset * 0.5f;
                            break;
                        case 4:
                            block_offset_X = st_X;
                            block_offset_Y = st_Y + height_offset * 1.5f;
                            break;
                        case 5:
                            block_offset_X = st_X + width_offset * 4;
                            block_offset_Y = st_Y + height_offset * 1.5f;
                            break;
                        case 6:
                            block_offset_X = st_X;
                            block_offset_Y = st_Y + height_offset * 2.5f;
                            break;
                        case 7:
                            block_offset_X = st_X + width_offset * 4.0f;
                            block_offset_Y = st_Y + height_offset * 2.5f;
                            break;
                        case 8:
                            block_offset_X = st_X + width_offset*0.5f;
                            block_offset_Y = st_Y + height_offset * 3.5f;
                            break;
                        case 9:
                            block_offset_X = st_X + width_offset*3.5f;
                            block_offset_Y = st_Y + height_offset * 3.5f;
                            break;
                        case 10:
                            block_offset_X = st_X + width_offset * 1.5f;
                            block_offset_Y = st_Y + height_offset * 4;
                            break;
                        case 11:
                            block_offset_X = block_offset_X = st_X + width_offset * 2.5f;
                            block_offset_Y = st_Y + height_offset * 4.0f;
                            break;
                        default:
                            block_offset_X = st_X + width_offset * 1.5f;
                            block_offset_Y = st_Y;
                            break;
                    }
                    g.DrawRectangle(pen2, block_offset_X, block_offset_Y, sth_X, sth_Y);
                    //Store cropped image position
                    g_GammaOecfROI[i].X = Convert.ToInt32(block_offset_X) * g_bmpOriginal.Width / picShowImage.Size.Width;
                    g_GammaOecfROI[i].Y = Convert.ToInt32(block_offset_Y) * g_bmpOriginal.Height / picShowImage.Size.Height;
                    g_GammaOecfROI[i].Width = Convert.ToInt32(sth_X) * g_bmpOriginal.Width / picShowImage.Size.Width;
                    g_GammaOecfROI[i].Height = Convert.ToInt32(sth_Y) * g_bmpOriginal.Height / picShowImage.Size.Height;
                    g_bSelectGammaBlock = true;
                }
            }
            g_ImageTotalWidth = picShowImage.Width;
            g_ImageTotalHeight = picShowImage.Height;
        }
        /// <summary>
        /// Draws a color-checker layout inset 5% left and right, 13% at the top and 12% at the
        /// bottom of the displayed image, saving the corners as drag points for later redraws;
        /// 640x480 gives corners (32,62) and (608,423).
        /// </summary>
        public void Draw_DefaultCCROI()
        {
            Point pt1 = new Point();
            Point pt2 = new Point();
            pt1.X = (int)(picShowImage.Width * 0.05f);
            pt1.Y= (int)(picShowImage.Height * 0.13f);
            pt2.X = picShowImage.Width -  (int)(picShowImage.Width * 0.05f);
            pt2.Y = picShowImage.Height - (int)(picShowImage.Height * 0.12f);
            g_ptAnalysisP0 = pt1;
            g_ptAnalysisP1 = pt2;
            Draw_ColorCheckerROI(pt1,pt2);
        }
        //Redraw selected area
        private void Redraw_SelectROI()
        {
            // Redraws the current mode's finished layout from stored points and anchors after the
            // overlay was wiped; nothing is drawn unless the state is DONE, and modes without a
            // case here, ROI_AWB among them, are not redrawn.
            if (g_roiSelectState == ROI_STATE.ROI_SELECT_DONE)
            {
                switch (g_eROIMode)
                {
                    case ROI_MODE.ROI_COLORCHECKER:
                        Draw_ColorCheckerROI(g_ptAnalysisP0, g_ptAnalysisP1);
                        break;
                    case ROI_MODE.ROI_SINGLE:
                        Draw_SingleROI(g_ptAnalysisP0, g_ptAnalysisP1);
                        break;
                    case ROI_MODE.ROI_GMA_Q14:
                        Draw_GammaQ14ROI();
                        break;
                    case ROI_MODE.ROI_GMA_OECF:
                        Draw_GammaOecfROIByOne(g_ptAnalysisP0, g_ptAnalysisP1);
                        break;
                    case ROI_MODE.ROI_SHADING:
                        // The shading grid is redrawn at 7 by 7 whatever grid size it was first
                        // drawn with.
                        Draw_ShadingROI(7, 7);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// After a zoom, scales the drag corners and, in Q14 mode, the anchor rectangles by the new
        /// over old width, then redraws; going from 320 to 640 wide turns point (100,50) into
        /// (200,100). A positive old size is required, which also keeps the divisor nonzero.
        /// </summary>
        private void ResizeROI(int nOldWidth, int nOldHeight, int nNewWidth, int nNewHeight)
        {
            if (g_roiSelectState == ROI_STATE.ROI_SELECT_DONE
                && nOldWidth>0 && nOldHeight>0)
            {
                g_ptAnalysisP0.X = g_ptAnalysisP0.X * nNewWidth / nOldWidth;
                g_ptAnalysisP0.Y = g_ptAnalysisP0.Y * nNewWidth / nOldWidth;
                g_ptAnalysisP1.X = g_ptAnalysisP1.X * nNewWidth / nOldWidth;
                g_ptAnalysisP1.Y = g_ptAnalysisP1.Y * nNewWidth / nOldWidth;

                if (g_eROIMode == ROI_MODE.ROI_GMA_Q14)
                {
                    for (int i = 0; i < g_rectMultiSelect.Length; i++)
                    {
                        g_rectMultiSelect[i].X = g_rectMultiSelect[i].X * nNewWidth / nOldWidth;
                        g_rectMultiSelect[i].Y = g_rectMultiSelect[i].Y * nNewWidth / nOldWidth;
                        g_rectMultiSelect[i].Width = g_rectMultiSelect[i].Width * nNewWidth / nOldWidth;
                        g_rectMultiSelect[i].Height = g_rectMultiSelect[i].Height * nNewWidth / nOldWidth;
                    }
                }
                Redraw_SelectROI();
            }
          
        }
        #endregion

        #region Event
        /// <summary>
        /// Maps the pointer from the displayed image to a source pixel and shows its coordinates
        /// and RGB; during a drag it also redraws the mode's preview with the pointer as the second
        /// corner. A pointer outside the image's displayed area changes nothing.
        /// </summary>
        private void picShowImage_MouseMove(object sender, MouseEventArgs e)
        {
            int posX = 0;
            int posY = 0;
            if (picShowImage.Image != null 
                && (e.X >= 0 && e.Y >= 0 && e.X < picShowImage.Image.Width
                && e.Y < picShowImage.Image.Height))
            {
                // Shown at 320 wide for a 640-wide source, pointer X 319 reads source X 638.
                posX = e.X * g_bmpOriginal.Width / picShowImage.Image.Width;
                posY = e.Y * g_bmpOriginal.Height / picShowImage.Image.Height;
                // Clamping keeps GetPixel inside the bitmap.
                if (posX >= g_bmpOriginal.Width)
                {
                    posX = g_bmpOriginal.Width-1;
                }
                if (posY >= g_bmpOriginal.Height)
                {                    
                    posY = g_bmpOriginal.Height-1;
                }
                Color color = g_bmpOriginal.GetPixel(posX, posY);
                tsLocationLabel.Text = "X: "+ posX + " Y: "+ posY;
                tsColorLabel.Text = "R: " + color.R + " G: " + color.G + " B: "+ color.B;
                if (g_roiSelectState == ROI_STATE.ROI_SELECT_GOING)
                {
                    g_ptAnalysisP1 = e.Location;
                    switch (g_eROIMode)
                    {
                        case ROI_MODE.ROI_COLORCHECKER:
                            Draw_ColorCheckerROI(g_ptAnalysisP0, g_ptAnalysisP1);
                            break;
                        case ROI_MODE.ROI_SINGLE:
                        case ROI_MODE.ROI_AWB:
                            Draw_SingleROI(g_ptAnalysisP0, g_ptAnalysisP1);
                            break;
                        case ROI_MODE.ROI_GMA_Q14:
                            // Once four anchors exist, Q14 drags draw no preview until the count
                            // is reset.
                            if (g_nSelectNum < g_rectMultiSelect.Length)
                            {
                                Draw_MultiSelectROI(g_nSelectNum, g_ptAnalysisP0, g_ptAnalysisP1);
                            }
                            break;
                        case ROI_MODE.ROI_GMA_OECF:
                            Draw_GammaOecfROIByOne(g_ptAnalysisP0, g_ptAnalysisP1);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Any press starts a new drag from this point in every mode, replacing a DONE state until
        /// the release finalizes it.
        /// </summary>
        private void picShowImage_MouseDown(object sender, MouseEventArgs e)
        {
            g_bAnalysisMouseDown = true;
            g_bAnalysisMouseDouble = false;
            g_roiSelectState = ROI_STATE.ROI_SELECT_GOING;
            g_ptAnalysisP0 = e.Location;
        }
        /// <summary>
        /// Finalizes the drag for the current mode: draws the final layout, passes the source
        /// bitmap and the regions to the callback when one is set, and marks DONE. ROI_SHADING and
        /// unlisted modes leave the state unchanged.
        /// </summary>
        private void DisplayROISelectInfo()
        {
            switch (g_eROIMode)
            {
                case ROI_MODE.ROI_COLORCHECKER:
                    Draw_ColorCheckerROI(g_ptAnalysisP0, g_ptAnalysisP1);
                    if (g_funcColorSapceInfo != null)
                    {
                        g_funcColorSapceInfo(g_bmpOriginal,g_ColorCheckerROI);
                    }
                    g_roiSelectState = ROI_STATE.ROI_SELECT_DONE;
                    break;
                case ROI_MODE.ROI_SINGLE:
                    Draw_SingleROI(g_ptAnalysisP0, g_ptAnalysisP1);
                    if (g_funcHistogramInfo != null)
                    {
                        g_funcHistogramInfo(g_bmpOriginal, g_SingleROI);
                    }
                    g_roiSelectState = ROI_STATE.ROI_SELECT_DONE;
                    break;
                case ROI_MODE.ROI_AWB:
                    Draw_SingleROI(g_ptAnalysisP0, g_ptAnalysisP1);
                    if (g_funcAwbInfo != null)
                    {
                        g_funcAwbInfo(g_bmpOriginal, g_SingleROI);
                    }
                    g_roiSelectState = ROI_STATE.ROI_SELECT_DONE;
                    break;
                case ROI_MODE.ROI_GMA_Q14:
                    // Each Q14 release fixes one anchor and only the fourth builds the 20 blocks
                    // and calls back; between anchors the state returns to NONE, so paint and
                    // activation neither redraw nor report a partial layout.
                    if (g_nSelectNum < g_rectMultiSelect.Length)
                    {
                        Draw_MultiSelectROI(g_nSelectNum, g_ptAnalysisP0, g_ptAnalysisP1);
                        g_nSelectNum = g_nSelectNum + 1;
                        // When the count reaches the array length, later releases skip this branch
                        // until SetROIMode or a double-click resets it.
                        if (g_nSelectNum == g_rectMultiSelect.Length)
                        {
                            Draw_GammaQ14ROI();
                            if (g_funcGammaInfo != null)
                            {
                                g_funcGammaInfo(g_bmpOriginal, g_GammaQ14ROI);
                            }
                            g_roiSelectState = ROI_STATE.ROI_SELECT_DONE;
                        }
                        else
                        {
                            g_roiSelectState = ROI_STATE.ROI_SELECT_NONE;
                        }
                    }
                    break;
                case ROI_MODE.ROI_GMA_OECF:
                    Draw_GammaOecfROIByOne(g_ptAnalysisP0, g_ptAnalysisP1);
                    if (g_funcGammaInfo != null)
                    {
                        g_funcGammaInfo(g_bmpOriginal, g_GammaOecfROI);
                    }
                    g_roiSelectState = ROI_STATE.ROI_SELECT_DONE;
                    break;
                case ROI_MODE.ROI_SHADING:
                default:
                    break;

            }
        }
        /// <summary>
        /// Release finalizes unless the state is NONE; the release that ends a double-click finds
        /// the NONE set by the double-click handler and returns.
        /// </summary>
        private void picShowImage_MouseUp(object sender, MouseEventArgs e)
        {
            g_bAnalysisMouseDown = false;
            if (g_roiSelectState == ROI_STATE.ROI_SELECT_NONE)
            {
                return;
            }
            DisplayROISelectInfo();            
        }

        /// <summary>
        /// Copies all 24 patch rectangles into the caller's array, which must hold at least 24,
        /// even when no layout exists yet; returns 0 once a checker layout was drawn and -1
        /// otherwise.
        /// </summary>
        public int Get_Selected24Box(ref Rectangle[] rectSelected)
        {
            for(int i = 0; i < 24; i++)
            {
                rectSelected[i] = g_ColorCheckerROI[i];
            }
            if (g_bSelectCCBlock == true)
            {
                return 0;
            }
            return -1;
        }
        /// <summary>
        /// Copies the shading regions into the caller's array when they exist and fit; a missing
        /// grid, a null array or a too-short array returns -1 and copies nothing.
        /// </summary>
        public int Get_SelectedROI(ref Rectangle[] roiSelected, ref int numROI)
        {
            int ret = 0;
            if (g_SelectROI != null && roiSelected!=null)
            {
                if (g_SelectROI.Length <= roiSelected.Length)
                {
                    Array.Copy(g_SelectROI, roiSelected, g_SelectROI.Length);
                }
                else
                {
                    ret =-1;
                }
            }
            else
            {
                ret = -1;
            }
            return ret;
        }
        #endregion

        #region InternalFunction
        #region Zoom function
        /// <summary>
        /// Draws the source at nZoomRatio percent into a new bitmap with nearest-neighbor, so each
        /// displayed pixel keeps an exact source value, shows it, keeps the point at the panel's
        /// center centered, and rescales stored ROI geometry. Returns -1 for a missing image, a
        /// ratio of zero or less, or any exception (after a message box), else 0.
        /// </summary>
        public int DisplayImage_Zoom(int nZoomRatio)
        {
            int newWidth;
            int newHeight;
            int oldPicWidth;
            int oldPicHeight;
            int oldPosH;
            int oldPosV;
            int nResult = 0;
            if (g_bmpOriginal == null || nZoomRatio <= 0 ||(picShowImage.Image == null) )
            {
                return -1;
            }

            try
            {
                if (g_bmpOriginal.Width > 0 && g_bmpOriginal.Height > 0 && 
                    picShowImage.Image.Size.Width > 0 && picShowImage.Image.Height > 0)
                {
                    // A 640x480 source at 150 becomes 960x720.
                    newWidth = g_bmpOriginal.Width * nZoomRatio / 100;
                    newHeight = g_bmpOriginal.Height * nZoomRatio / 100;

                    oldPicWidth = picShowImage.Image.Size.Width;
                    oldPicHeight = picShowImage.Image.Size.Height;

                    oldPosH = panelMain.HorizontalScroll.Value;
                    oldPosV = panelMain.VerticalScroll.Value;
                    // Keeps the panel's center over the same image point: a 649-wide panel at
                    // scroll 0 going from 640 to 1280 wide gives (0+324)*1280/640-324 = 324.
                    // Results below zero, as when the image shrinks, become 0.
                    oldPosH = (oldPosH + panelMain.Size.Width / 2) * newWidth / picShowImage.Image.Size.Width - panelMain.Size.Width / 2;
                    oldPosV = (oldPosV + panelMain.Size.Height / 2) * newHeight / picShowImage.Image.Height - panelMain.Size.Height / 2;
                    if (oldPosH < 0)
                    {
                        oldPosH = 0;
                    }
                    if (oldPosV < 0)
                    {
                        oldPosV = 0;
                    }
      
                    Bitmap bmpNewImage = new Bitmap(newWidth, newHeight);
                    using (Graphics graphics = Graphics.FromImage(bmpNewImage))
                    {
                        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                        graphics.DrawImage(g_bmpOriginal, new Rectangle(0, 0, newWidth, newHeight),
                            new Rectangle(0, 0, g_bmpOriginal.Width, g_bmpOriginal.Height), GraphicsUnit.Pixel);
                    }

                    // With AutoSize the picture box takes the new bitmap's size; the ROI
                    // conversions divide by that size, so it has to change before ResizeROI
                    // redraws.
                    picShowImage.Image = bmpNewImage;

                    // Scroll positions are set after the new image so the scroll range already
                    // covers the new size.
                    panelMain.HorizontalScroll.Value = oldPosH;
                    panelMain.VerticalScroll.Value = oldPosV;
                    panelMain.PerformLayout();
                    picShowImage.Refresh();

                    // The old size was read before the image was replaced, so the ratio reflects
                    // only this zoom step.
                    ResizeROI(oldPicWidth, oldPicHeight, newWidth, newHeight);
                }
                // The ratio is recorded even when the size checks skipped the rescale.
                g_ZoomRatio = nZoomRatio;
            }
            catch (Exception e)
            {
                MessageBox.Show("Zoom Fail!!" + Environment.NewLine + e.ToString());
                nResult = -1;
            }

            return nResult;

        }
        /// <summary>
        /// Rounds g_ZoomRatio down to a multiple of 5 and returns the step for its band: 5 up to
        /// 50%, 10 up to 100%, 25 up to 200%, 50 above. The step follows the current level, so 100
        /// zooms in to 110 and out to 90, but 110 zooms out by 25 to 85.
        /// </summary>
        private int GetZoomStep()
        {
            int nStepSize=0;
            g_ZoomRatio = g_ZoomRatio/5*5;                                   
            if (g_ZoomRatio <= 50)
            {
                nStepSize = 5;
            }
            else if (g_ZoomRatio <= 100)
            {
                nStepSize = 10;
            }
            else if (g_ZoomRatio <= 200)
            {
                nStepSize = 25;
            }
            else
            {
                nStepSize = 50;
            }
            return nStepSize;
        }
        public int GetZoomRatio()
        {
            return g_ZoomRatio; 
        }
        /// <summary>
        /// Raises the ratio by the band step and redisplays, returning DisplayImage_Zoom's result.
        /// </summary>
        public int ZoomIn()
        {
            int nStepSize=0;
            nStepSize = GetZoomStep();
            g_ZoomRatio = g_ZoomRatio + nStepSize;            
            return DisplayImage_Zoom(g_ZoomRatio);
        }
        /// <summary>
        /// Lowers the ratio by the band step with a floor of 5, so 5% stays at 5% since 5-5 = 0 is
        /// raised back.
        /// </summary>
        public int ZoomOut()
        {
            int nStepSize = 0;
            g_ZoomRatio = g_ZoomRatio/5*5;                                    
            nStepSize = GetZoomStep();
            g_ZoomRatio = g_ZoomRatio - nStepSize;
            if (g_ZoomRatio < 5)
            {
                g_ZoomRatio = 5;
            }
            return DisplayImage_Zoom(g_ZoomRatio);
        }
        #endregion
        #endregion        
        /// <summary>
        /// Scrolling repaints the picture box and wipes the overlay, so the finished layout is
        /// drawn again.
        /// </summary>
        private void panelMain_Scroll(object sender, ScrollEventArgs e)
        {
            Redraw_SelectROI();

        }
        //Resize
        private void FormShowImage_Resize(object sender, EventArgs e)
        {
            // Sizes the panel to fill the form with 8-pixel gaps around it above the status strip,
            // measured from the form's outer Size, borders and title bar included; a 684-wide form
            // gives a 668-wide panel.
            panelMain.Left = PANEL_SPACE_X;
            panelMain.Top = PANEL_SPACE_Y;
            panelMain.Width = this.Size.Width - PANEL_SPACE_X - PANEL_SPACE_X;
            panelMain.Height = this.Size.Height - statusMainStrip.Height - PANEL_SPACE_Y - PANEL_SPACE_Y;
        }
        /// <summary>
        /// Double-click cancels: erases the overlay, returns to NONE and restarts Q14 at the first
        /// anchor, leaving the stored ROI arrays as they were.
        /// </summary>
        private void picShowImage_MouseDoubleClick(object sender, MouseEventArgs e)
        {

            picShowImage.Invalidate();
            g_bAnalysisMouseDown = false;
            g_bAnalysisMouseDouble = true;
            g_roiSelectState = ROI_STATE.ROI_SELECT_NONE;
            g_nSelectNum = 0;
        }

        private void FormShowImage_Scroll(object sender, ScrollEventArgs e)
        {
        }

        private void panelMain_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When the window regains focus with a finished selection, finalization runs again,
        /// redrawing the layout and re-invoking the callback with this window's image and regions.
        /// </summary>
        private void FormShowImage_Activated(object sender, EventArgs e)
        {
            if (g_roiSelectState == ROI_STATE.ROI_SELECT_DONE)
            {
                DisplayROISelectInfo();
            }
        }

        private void FormShowImage_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Redraws a finished overlay whenever the form paints.
        /// </summary>
        private void FormShowImage_Paint(object sender, PaintEventArgs e)
        {
            if (g_roiSelectState == ROI_STATE.ROI_SELECT_DONE)
            {
                Redraw_SelectROI();
            }
        }
    }
}
