/*
 * Shows a bitmap scaled to fit a picture box, lets the user drag out a 6 by 4 color checker grid
 * over it, and averages each patch's pixels into RGB and CIELab values. Mouse down, move and up
 * redraw the grid through DrawColorCheckerROI, which also fills m_rectSelect in full-image pixels.
 * Mouse up then computes the colors and seeds m_ccSelectROI. The scroll bars edit that ROI's top
 * and bottom widths and patch scale, and SetColorCheckerROI redraws it as a trapezoid through
 * DrawColorCheckerROIAdvance and recomputes the colors. Callers pass an ROI in before the form is
 * shown and read results back through the Get methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CCMAnalyzer
{
    /// <summary>
    /// Describes the grid as a top edge and a bottom edge, each given by a center point and a
    /// width, plus a patch scale; centers and widths are in picture-box pixels when set by the
    /// mouse handler.
    /// </summary>
    public class ColorCheckerROI
    {
    	public Point UpCenter;
    	public Point DownCenter;
    	public int UpWidth ;
    	public int DownWidth ;
    	public int BlockSize ;
    	
    	public ColorCheckerROI()
    	{
    		UpCenter = Point.Empty;
    		DownCenter = Point.Empty;
    		UpWidth = 0;
    		DownWidth = 0;
    		// Percent of the grid cell size; SetColorCheckerROI divides by 100, so 100 draws
    		// patches at full cell size and 50 at half size around the same centers.
    		BlockSize = 100;	// 100%
    	}
    }
    /// <summary>
    /// Summary description for FormLoadImage.
    /// </summary>
    public class FormLoadImage : System.Windows.Forms.Form
    {
        /// <summary>
        /// 6 columns times 4 rows; both draw methods write at most this many rectangles, in
        /// row-major order.
        /// </summary>
        private const int COLOR_CHECKER_ROI_NUM = 24;
        private Point m_ptSelectP0 = Point.Empty;
        private Point m_ptSelectP1 = Point.Empty;
        private Point m_ptUpCenter = Point.Empty;
        private Point m_ptDownCenter = Point.Empty;
        private bool m_bSelectsDown = false;
        /// <summary>
        /// Patch rectangles in full-resolution image pixels, ready for GetPixel sampling.
        /// </summary>
        private Rectangle[] m_rectSelect = new Rectangle[COLOR_CHECKER_ROI_NUM];
        private Rectangle[] m_rectTarget = new Rectangle[COLOR_CHECKER_ROI_NUM];
        /// <summary>
        /// Replaced in the Load handler by arrays of m_SelectROINum entries; only that many of the
        /// 24 rectangles are averaged.
        /// </summary>
        private IspUtility.RGBColor[] m_SelectRgb = new IspUtility.RGBColor[18];
        private IspUtility.LabColor[] m_SelectLab = new IspUtility.LabColor[18];
        private int m_SelectROINum = 18;
        private Bitmap m_SelectImage;
        /// <summary>
        /// Size of the scaled bitmap shown in the picture box; display coordinates map to image
        /// coordinates as display * image size / this size.
        /// </summary>
        private Rectangle m_rectZoomDisplay;
        /// <summary>
        /// Stays at all-zero centers until a drag or SetSelectRectange fills it; the Shown handler
        /// uses that to decide whether to draw a preset ROI.
        /// </summary>
        private ColorCheckerROI m_ccSelectROI = new ColorCheckerROI();
        
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox picSelectImage;
        private System.Windows.Forms.Label lbSelectROI;
        private System.Windows.Forms.Button btnSelectOk;
        private System.Windows.Forms.Label lbUpXWidth;
        private System.Windows.Forms.HScrollBar hsbUpXWidth;
        private System.Windows.Forms.Panel pnAdjustROI;
        private System.Windows.Forms.HScrollBar hsbDownXWidth;
        private System.Windows.Forms.Label lbDownXWith;
        private System.Windows.Forms.HScrollBar hsbBlockSize;
        private System.Windows.Forms.Label lbBlockSize;
        
        public FormLoadImage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        public FormLoadImage(Bitmap bmpImage, int nRoiNum)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_SelectImage = bmpImage;
            m_SelectROINum = nRoiNum;
            // OK closes the dialog with DialogResult.OK, and stays disabled until a selection with
            // a non-empty first patch exists.
            btnSelectOk.DialogResult = DialogResult.OK;
            btnSelectOk.Enabled = false;
        }
        /// <summary>
        /// Returns an empty string on success, or an error message when either size is zero or
        /// drawing throws.
        /// </summary>
        private string ShowImage(PictureBox picShowBox, Bitmap bmpImage, ref Rectangle rectZoom)
        {
        	string strErrorMsg = "";
            try
            {
                if (bmpImage.Width > 0 && bmpImage.Height > 0 && picShowBox.Width > 0 && picShowBox.Height > 0)
                {                      	
    				int width,height;
    				// Scale factors are fixed point with 1024 meaning 1.0, and the smaller one is
    				// kept so both dimensions fit with the aspect ratio kept; for a 640x480 box
    				// and a 1920x1080 image, 341 beats 455, giving 639x359.
    				int ratioWidth = picShowBox.Width*1024/bmpImage.Width;
    				int ratioHeight = picShowBox.Height*1024/bmpImage.Height;
    				int xRatio;
    				if (ratioWidth > ratioHeight)
    				{
    					xRatio = ratioHeight;
    				}
    				else
    				{
    					xRatio = ratioWidth;
    				}
    				width = bmpImage.Width*xRatio/1024;
    				height = bmpImage.Height*xRatio/1024;
            		Bitmap bmpDisplay = new Bitmap(width, height);
            		using(Graphics gr = Graphics.FromImage(bmpDisplay))
            		{
						// Nearest-neighbor sampling copies source pixels rather than blending
						// neighbors.
						gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
						gr.DrawImage(bmpImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, bmpImage.Width, bmpImage.Height), GraphicsUnit.Pixel);            			
            		}
    				// The drawn bitmap starts at the origin, so later code treats mouse positions
    				// as pixels of this scaled image.
    				rectZoom.X = 0;
    				rectZoom.Y = 0;
    				rectZoom.Width = bmpDisplay.Width;
    				rectZoom.Height = bmpDisplay.Height;
            		picShowBox.Image = bmpDisplay;  
                    picShowBox.Refresh();
                }
                else
                {
                    strErrorMsg = "Show image fail !!";
                }
            }
            catch (Exception e)
            {
                strErrorMsg = "Show image error !!" + Environment.NewLine + e.ToString();
            }        	
            return strErrorMsg;
        }
        /// <summary>
        /// Draws the grid inside the rectangle spanned by p0 and p1 on the displayed image and
        /// stores each patch scaled to full-image pixels in pSelectRect.
        /// </summary>
        private void DrawColorCheckerROI(Graphics gr, Bitmap bmpFullImage, Rectangle rectZoom, Point p0, Point p1, Rectangle[] pSelectRect)
        {
        	float BLOCK_RATIO = 1.8f;
        	int BLOCK_NUM_X, BLOCK_NUM_Y;
        	float BLOCK_WIDTH, BLOCK_HEIGHT;
        	int nRectIndex = 0;
        	
       		BLOCK_NUM_X = 6;
       		BLOCK_NUM_Y = 4;
       		
        	// Min and max let the drag run in any direction.
        	int left = Math.Min(p0.X, p1.X), right = Math.Max(p0.X, p1.X);
        	int top = Math.Min(p0.Y, p1.Y), bottom = Math.Max(p0.Y, p1.Y);
        	
        	int width = right - left;
        	int height = bottom - top;
        	
        	// A row spans 6 patches and 5 gaps of 1.8 patches each, or 15 patch widths; a
        	// 300-pixel drag gives 20-pixel patches on a 56-pixel pitch. Vertically 4 + 3 * 1.8 =
        	// 9.4 units.
        	BLOCK_WIDTH = width/(BLOCK_NUM_X + (BLOCK_NUM_X - 1)*BLOCK_RATIO);
        	BLOCK_HEIGHT = height/(BLOCK_NUM_Y + (BLOCK_NUM_Y - 1)*BLOCK_RATIO);
        	
			using (Pen pen = new Pen(Color.Red, 0f))
			{
            	for (int j = 0; j<BLOCK_NUM_Y; j++)
            	{
            		for (int i = 0 ; i<BLOCK_NUM_X; i++)
            		{
            			float x = left+(BLOCK_WIDTH)*(1+BLOCK_RATIO)*i;
            			float y = top+(BLOCK_HEIGHT)*(1+BLOCK_RATIO)*j;
           	    		gr.DrawRectangle(pen, x, y, BLOCK_WIDTH, BLOCK_HEIGHT);
           	    		if (nRectIndex<pSelectRect.Length)
           	    		{	// 掠到的點是相對於 picSelectimage，因此顯示適用於相對於圖片並提供給 DCR 使用
           	    			// Rounds to integers first, then scales with integer division: x = 100
           	    			// on a 639-wide display of a 1920-wide image gives 100 * 1920 / 639 =
           	    			// 300.
           	    			pSelectRect[nRectIndex].X = Convert.ToInt32(x)*bmpFullImage.Width/rectZoom.Width;
           	    			pSelectRect[nRectIndex].Y = Convert.ToInt32(y)*bmpFullImage.Height/rectZoom.Height;
           	    			pSelectRect[nRectIndex].Width = Convert.ToInt32(BLOCK_WIDTH)*bmpFullImage.Width/rectZoom.Width;
           	    			pSelectRect[nRectIndex].Height = Convert.ToInt32(BLOCK_HEIGHT)*bmpFullImage.Height/rectZoom.Height;
           	    		}
           	    		nRectIndex++;
            		}
            	}
            }
        }
        /************************************************************/
        // Draw ColorChecker ROI Advance
        /************************************************************/
        // p0,	p1, 	p2,		p3
        // |upC-|		   |downC|
        // |-----upWidth-----|
        //					|----downWidth----|
        // |--				 --|
        private void DrawColorCheckerROIAdvance(Graphics gr, Bitmap bmpFullImage, Rectangle rectZoom, Point[] pCorner, float blockRatio, Rectangle[] pSelectRect)
        {
        	// Corners 0 and 1 end the top edge, 2 and 3 end the bottom edge; each row's left side
        	// and width are interpolated between the two edges, so the grid can be a trapezoid.
        	// Patch height and row pitch use only the Y values of corners 0 and 2.
        	float BLOCK_RATIO = 1.8f;
        	int BLOCK_NUM_X, BLOCK_NUM_Y;
        	float BLOCK_WIDTH, BLOCK_HEIGHT;
        	int nRectIndex = 0;
        	int left;
       		BLOCK_NUM_X = 6;
       		BLOCK_NUM_Y = 4;
        	int upL = Math.Min(pCorner[0].X, pCorner[1].X), upR = Math.Max(pCorner[0].X, pCorner[1].X);
        	int downL = Math.Min(pCorner[2].X, pCorner[3].X), downR = Math.Max(pCorner[2].X, pCorner[3].X);
        	int top = Math.Min(pCorner[0].Y, pCorner[2].Y), bottom = Math.Max(pCorner[0].Y, pCorner[2].Y);
        	int width = upR - upL;
        	int height = bottom - top;
        	
        	BLOCK_WIDTH = width/(BLOCK_NUM_X + (BLOCK_NUM_X - 1)*BLOCK_RATIO);
        	BLOCK_HEIGHT = height/(BLOCK_NUM_Y + (BLOCK_NUM_Y - 1)*BLOCK_RATIO);
        	
			using (Pen pen = new Pen(Color.Red, 0f))
			{
            	for (int j = 0; j < BLOCK_NUM_Y; j++)
            	{
            		// Linear interpolation with row 0 on the top edge and row 3 on the bottom; upL
            		// = 100 and downL = 130 place row 1 at 100 + 30 / 3 = 110.
            		left = upL + ((downL - upL)*j)/(BLOCK_NUM_Y - 1);
            		width =(upR  + ((downR - upR)*j)/(BLOCK_NUM_Y - 1)) - left;
        			// Recomputed per row, so patch width follows that row's span.
        			BLOCK_WIDTH = width/(BLOCK_NUM_X + (BLOCK_NUM_X - 1)*BLOCK_RATIO);
            		for (int i = 0 ; i<BLOCK_NUM_X; i++)
            		{
            			float x = left+(BLOCK_WIDTH)*(1+BLOCK_RATIO)*i;
            			float y = top+(BLOCK_HEIGHT)*(1+BLOCK_RATIO)*j;
            			float xCenter;
            			float yCenter;
            			float drawWidth;
            			float drawHeight;
            			// Scales the patch about its cell center while the grid pitch stays the
            			// same; blockRatio 0.5 draws a half-size patch in the middle of the cell.
            			drawWidth = BLOCK_WIDTH*blockRatio;
            			drawHeight = BLOCK_HEIGHT*blockRatio;
            			xCenter = x + BLOCK_WIDTH/2;
            			yCenter = y + BLOCK_HEIGHT/2;
            			x = xCenter - drawWidth/2;
            			y = yCenter - drawHeight/2;

           	    		gr.DrawRectangle(pen, x, y, drawWidth, drawHeight);
           	    		if (nRectIndex<pSelectRect.Length)
           	    		{	// 掠到的點是相對於 picSelectimage，因此顯示適用於相對於圖片並提供給 DCR 使用
           	    			pSelectRect[nRectIndex].X = Convert.ToInt32(x)*bmpFullImage.Width/rectZoom.Width;
           	    			pSelectRect[nRectIndex].Y = Convert.ToInt32(y)*bmpFullImage.Height/rectZoom.Height;
           	    			pSelectRect[nRectIndex].Width = Convert.ToInt32(drawWidth)*bmpFullImage.Width/rectZoom.Width;
           	    			pSelectRect[nRectIndex].Height = Convert.ToInt32(drawHeight)*bmpFullImage.Height/rectZoom.Height;
           	    		}
           	    		nRectIndex++;
            		}
            	}
			}
        }
        /// <summary>
        /// Starts a drag; the anchor is in picture-box client pixels.
        /// </summary>
        private void picSelectImage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_bSelectsDown = true;
            m_ptSelectP0 = e.Location;
        }
        private void picSelectImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			try
			{
	            PictureBox pb = (PictureBox) sender;
	            // Only positions inside the displayed image update the corner, so the grid cannot
	            // be dragged past the image edge during a move.
	            if ((pb.Image != null) && (e.X >= 0) && (e.Y >= 0) && (e.X < pb.Image.Width) && (e.Y < pb.Image.Height))
	            {
	            	if (m_bSelectsDown == true)
	            	{
		                m_ptSelectP1 = e.Location;
						// Refresh repaints the plain image first, erasing the previous grid before
						// the new one is drawn on a CreateGraphics surface.
						pb.Refresh();
						Graphics gr = pb.CreateGraphics();
						DrawColorCheckerROI(gr, m_SelectImage, m_rectZoomDisplay, m_ptSelectP0, m_ptSelectP1, m_rectSelect);
	            	}
	            }
			}
			catch
			{
				Console.WriteLine("draw out of range!");
			}
        }
        private void picSelectImage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			try
			{
	            PictureBox pb = (PictureBox) sender;
				
				if (m_bSelectsDown == true)
	            {
	            	m_bSelectsDown = false;
					m_ptSelectP1 = e.Location;
					pb.Refresh();
					Graphics gr = pb.CreateGraphics();
					DrawColorCheckerROI(gr, m_SelectImage, m_rectZoomDisplay, m_ptSelectP0, m_ptSelectP1, m_rectSelect);
					// A zero or negative first patch means the drag covered no area, so no colors
					// are sampled.
					if (m_rectSelect[0].Width <= 0 || m_rectSelect[0].Height <= 0)
					{
						btnSelectOk.Enabled = false;
						return;
					}
					GetColorMatrixData(m_SelectImage, m_rectSelect, m_SelectRgb);
					GetColorMatrixLab(m_SelectRgb, m_SelectLab);
					m_ptUpCenter = new Point( (m_ptSelectP0.X + m_ptSelectP1.X)/2,  m_ptSelectP0.Y);
					m_ptDownCenter = new Point((m_ptSelectP0.X + m_ptSelectP1.X)/2, m_ptSelectP1.Y);
					// Converts the dragged box into center-and-width form: both centers use the
					// horizontal midpoint, the top edge takes the start Y and the bottom edge the
					// end Y.
					m_ccSelectROI.UpCenter = new Point( (m_ptSelectP0.X + m_ptSelectP1.X)/2,  m_ptSelectP0.Y);
					m_ccSelectROI.DownCenter = new Point((m_ptSelectP0.X + m_ptSelectP1.X)/2, m_ptSelectP1.Y);
					m_ccSelectROI.UpWidth = m_ptSelectP1.X - m_ptSelectP0.X;
					m_ccSelectROI.DownWidth = m_ptSelectP1.X - m_ptSelectP0.X;
					m_ccSelectROI.BlockSize = 100;
					
					// Assigning a value outside a scroll bar's Minimum to Maximum range throws,
					// for example a negative width from a right-to-left drag; the catch below then
					// leaves OK disabled.
					hsbUpXWidth.Value = m_ccSelectROI.UpWidth;
					hsbDownXWidth.Value = m_ccSelectROI.DownWidth;
					hsbBlockSize.Value = m_ccSelectROI.BlockSize;
					btnSelectOk.Enabled = true;
	            }
			}
			catch
			{
				Console.WriteLine("constraint width");
			}
        }
        /// <summary>
        /// For each of rgbData.Length patches, averages R, G and B over every pixel of the matching
        /// rectangle, so rectSelect needs at least that many entries and each rectangle must lie
        /// inside the bitmap.
        /// </summary>
        private void GetColorMatrixData(Bitmap bmpImage, Rectangle[] rectSelect, IspUtility.RGBColor[] rgbData)
        {
        	int nROI = rgbData.Length;
        	int index = 0;
        	
        	for(int i = 0; i<nROI; i++)
        	{
        		double r = 0,g = 0,b = 0;
        		int n = 0;
        		for(int y=rectSelect[i].Y; y<rectSelect[i].Y + rectSelect[i].Height; y++)
        		{
        			for(int x = rectSelect[i].X; x<rectSelect[i].X + rectSelect[i].Width; x++)
        			{
        				Color color = bmpImage.GetPixel(x,y);
        				r += color.R;
        				g += color.G;
        				b += color.B;
        				n++;
        			}
        		}
        		r /= n;
        		g /= n;
        		b /= n;
        		
        		rgbData[index].R = r;
        		rgbData[index].G = g;
        		rgbData[index].B = b;
        		index++;
        	}
        }
        /// <summary>
        /// Converts each averaged RGB entry through ImageAnalysis.RGB2CIELab; labData needs at
        /// least as many entries as rgbData.
        /// </summary>
        private void  GetColorMatrixLab(IspUtility.RGBColor[] rgbData, IspUtility.LabColor[] labData)
        {
        	for (int i = 0; i<rgbData.Length; i++)
        	{
        		double L=0, a=0, b=0;
        		IspUtility.ImageAnalysis.RGB2CIELab(rgbData[i].R, rgbData[i].G, rgbData[i].B, ref L, ref a, ref b);
        		labData[i].L = L;
        		labData[i].a = a;
        		labData[i].b = b;
        	}
        }
        /// <summary>
        /// Builds new RGBColor and LabColor values from the stored components for the caller.
        /// </summary>
        public void GetColorMatrixInfo(out IspUtility.RGBColor[] rgbData, out IspUtility.LabColor[] labData)
        {
        	rgbData = new IspUtility.RGBColor[m_SelectRgb.Length];
        	labData = new IspUtility.LabColor[m_SelectLab.Length];
        	for (int i = 0; i<m_SelectRgb.Length; i++)
        	{
        		rgbData[i] = new IspUtility.RGBColor(m_SelectRgb[i].R, m_SelectRgb[i].G, m_SelectRgb[i].B);
        		labData[i] = new IspUtility.LabColor(m_SelectLab[i].L, m_SelectLab[i].a, m_SelectLab[i].b);
        	}
        }
        /********************************************************/
        // Exterior Interface
        /********************************************************/
        //	Event
        private void FormLoadImage_Load(object sender, System.EventArgs e)
        {
        	int nShowHeight;
        	int nGap=10;
        	// Sizes the color arrays to the ROI count given to the constructor and fills them with
        	// zero values before any selection.
        	m_SelectRgb = new IspUtility.RGBColor[m_SelectROINum];
        	m_SelectLab = new IspUtility.LabColor[m_SelectROINum];
			for (int i = 0; i<m_SelectRgb.Length; i++)
			{
				m_SelectRgb[i] = new IspUtility.RGBColor(0, 0, 0);
				m_SelectLab[i] = new IspUtility.LabColor(0, 0, 0);
			}

            ShowImage(picSelectImage, m_SelectImage, ref m_rectZoomDisplay);
            // The extra 2 pixels make room for the single-pixel border on each side of the picture
            // box.
            picSelectImage.Width = m_rectZoomDisplay.Width +2;
            picSelectImage.Height = m_rectZoomDisplay.Height+2;
            // With LargeChange 1, a scroll bar reaches its full Maximum, so widths range up to the
            // display width minus 10.
            hsbUpXWidth.Maximum = m_rectZoomDisplay.Width - 10;
            hsbDownXWidth.Maximum = m_rectZoomDisplay.Width - 10;
            // Starts the patch scale at 100 percent; the designer default is 50.
            hsbBlockSize.Value = 100;
            //根據 picSelectimage 尺寸定位
			pnAdjustROI.Location = new Point(pnAdjustROI.Location.X, picSelectImage.Location.Y + picSelectImage.Height + nGap);
            btnSelectOk.Location = new Point(btnSelectOk.Location.X, picSelectImage.Location.Y + picSelectImage.Height + nGap);
            nShowHeight = btnSelectOk.Location.Y + pnAdjustROI.Height + nGap;
            // Adds the frame's non-client height so the client area ends just below the adjustment
            // panel.
            this.Height = nShowHeight + (this.Height - this.ClientSize.Height);
        }
        public void GetSelectRectange(ref Point ptSelectP0, ref Point ptSelectP1)
        {
            ptSelectP0 = m_ptSelectP0;
            ptSelectP1 = m_ptSelectP1;
        }
        public void SetSelectRectange(Point ptSelectP0, Point ptSelectP1)
        {
            m_ptSelectP0 = ptSelectP0;
            m_ptSelectP1 = ptSelectP1;
        }
        /// <summary>
        /// Hands out the form's own ColorCheckerROI instance, so the caller sees later slider
        /// changes.
        /// </summary>
        public void GetSelectRectange(ref ColorCheckerROI ccSelectROI)
        {
            ccSelectROI = m_ccSelectROI;
        }
        /// <summary>
        /// Stores the caller's instance as is; it must be set before the form is shown for the
        /// Shown handler to draw it.
        /// </summary>
        public void SetSelectRectange(ColorCheckerROI ccSelectROI)
        {
        	try
        	{
        		m_ccSelectROI = ccSelectROI;
        	}
        	catch
        	{
        		Console.WriteLine("over range!!");
        	}
        }
        /// <summary>
        /// Rectangles are value types, so the caller gets an independent copy of all 24 patch
        /// rectangles.
        /// </summary>
        public void GetSelectROI(out Rectangle[] pRectROI)
        {
        	pRectROI = new Rectangle[m_rectSelect.Length];
        	for (int i = 0; i  <m_rectSelect.Length; i ++)
        	{
        		pRectROI[i] = m_rectSelect[i];
        	}
        }
        // from config ccSelectROI
        private void SetColorCheckerROI()
        {
        	Point[] pCorners = new Point[4];
        	float ratio = 1f;
        	
            picSelectImage.Refresh();
			Graphics gr = picSelectImage.CreateGraphics();
			pCorners[0] = new Point( (m_ccSelectROI.UpCenter.X - m_ccSelectROI.UpWidth/2),  m_ccSelectROI.UpCenter.Y);
			pCorners[1] = new Point((m_ccSelectROI.UpCenter.X + m_ccSelectROI.UpWidth/2), m_ccSelectROI.UpCenter.Y);
			pCorners[2] = new Point((m_ccSelectROI.DownCenter.X - m_ccSelectROI.DownWidth/2), m_ccSelectROI.DownCenter.Y);
			pCorners[3] = new Point((m_ccSelectROI.DownCenter.X + m_ccSelectROI.DownWidth/2), m_ccSelectROI.DownCenter.Y);
			ratio = m_ccSelectROI.BlockSize/100f;
			// Redraws the grid and refreshes m_rectSelect before sampling, since the color pass
			// reads those rectangles.
			DrawColorCheckerROIAdvance(gr, m_SelectImage, m_rectZoomDisplay, pCorners, ratio, m_rectSelect);
        	GetColorMatrixData(m_SelectImage, m_rectSelect, m_SelectRgb);
        	GetColorMatrixLab(m_SelectRgb, m_SelectLab);
        }
        /// <summary>
        /// Returns the source bitmap itself, the top edge's X range, and the Y values of the two
        /// centers, all in the same coordinates as m_ccSelectROI.
        /// </summary>
        public void  GetSelectROIPic(out Bitmap bROI, ref int x1, ref int x2, ref int y1, ref int y2)
        {
        	bROI = m_SelectImage;
        	x1 = m_ccSelectROI.UpCenter.X - m_ccSelectROI.UpWidth/2;
        	x2 = m_ccSelectROI.UpCenter.X + m_ccSelectROI.UpWidth/2;
        	y1 = m_ccSelectROI.UpCenter.Y;
        	y2 = m_ccSelectROI.DownCenter.Y;
        }
        //  from src select pic
        private void FormLoadImage_Shown(object sender, System.EventArgs e)
        {
			if (m_ccSelectROI.UpCenter != Point.Empty && m_ccSelectROI.DownCenter != Point.Empty)
			{
				hsbUpXWidth.Value = m_ccSelectROI.UpWidth;
				hsbDownXWidth.Value = m_ccSelectROI.DownWidth;
				hsbBlockSize.Value = m_ccSelectROI.BlockSize;
				SetColorCheckerROI();
				btnSelectOk.Enabled = true;
			}
        }
        // 色板調整
        private void hsbUpXWidth_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
			try
			{
				m_ccSelectROI.UpWidth = hsbUpXWidth.Value;
				m_ccSelectROI.DownWidth = hsbDownXWidth.Value;
				m_ccSelectROI.BlockSize = hsbBlockSize.Value;
				SetColorCheckerROI();
			}
			catch
			{
				Console.WriteLine("Out of range!");
			}
        }
        
        /// <summary>
        /// Releases designer-created components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Builds the controls and wires the picture box mouse events, the Load and Shown events,
        /// and all three Scroll events to one shared handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.picSelectImage = new System.Windows.Forms.PictureBox();
            this.lbSelectROI = new System.Windows.Forms.Label();
            this.btnSelectOk = new System.Windows.Forms.Button();
            this.lbUpXWidth = new System.Windows.Forms.Label();
            this.hsbUpXWidth = new System.Windows.Forms.HScrollBar();
            this.pnAdjustROI = new System.Windows.Forms.Panel();
            this.hsbBlockSize = new System.Windows.Forms.HScrollBar();
            this.lbBlockSize = new System.Windows.Forms.Label();
            this.hsbDownXWidth = new System.Windows.Forms.HScrollBar();
            this.lbDownXWith = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectImage)).BeginInit();
            this.pnAdjustROI.SuspendLayout();
            this.SuspendLayout();
            // 
            // picSelectImage
            // 
            this.picSelectImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picSelectImage.Location = new System.Drawing.Point(3, 38);
            this.picSelectImage.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.picSelectImage.Name = "picSelectImage";
            this.picSelectImage.Size = new System.Drawing.Size(640, 480);
            this.picSelectImage.TabIndex = 0;
            this.picSelectImage.TabStop = false;
            this.picSelectImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSelectImage_MouseDown);
            this.picSelectImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSelectImage_MouseMove);
            this.picSelectImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSelectImage_MouseUp);
            // 
            // lbSelectROI
            // 
            this.lbSelectROI.AutoSize = true;
            this.lbSelectROI.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSelectROI.ForeColor = System.Drawing.Color.Red;
            this.lbSelectROI.Location = new System.Drawing.Point(16, 11);
            this.lbSelectROI.Name = "lbSelectROI";
            this.lbSelectROI.Size = new System.Drawing.Size(206, 22);
            this.lbSelectROI.TabIndex = 14;
            this.lbSelectROI.Text = "Please select ROI first.";
            // 
            // btnSelectOk
            // 
            this.btnSelectOk.BackColor = System.Drawing.Color.White;
            this.btnSelectOk.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSelectOk.Location = new System.Drawing.Point(512, 562);
            this.btnSelectOk.Name = "btnSelectOk";
            this.btnSelectOk.Size = new System.Drawing.Size(75, 32);
            this.btnSelectOk.TabIndex = 15;
            this.btnSelectOk.Text = "OK";
            this.btnSelectOk.UseVisualStyleBackColor = false;
            // 
            // lbUpXWidth
            // 
            this.lbUpXWidth.AutoSize = true;
            this.lbUpXWidth.Location = new System.Drawing.Point(3, 12);
            this.lbUpXWidth.Name = "lbUpXWidth";
            this.lbUpXWidth.Size = new System.Drawing.Size(73, 15);
            this.lbUpXWidth.TabIndex = 16;
            this.lbUpXWidth.Text = "Up X Width: ";
            // 
            // hsbUpXWidth
            // 
            this.hsbUpXWidth.LargeChange = 1;
            this.hsbUpXWidth.Location = new System.Drawing.Point(102, 12);
            this.hsbUpXWidth.Maximum = 600;
            this.hsbUpXWidth.Name = "hsbUpXWidth";
            this.hsbUpXWidth.Size = new System.Drawing.Size(204, 17);
            this.hsbUpXWidth.TabIndex = 17;
            this.hsbUpXWidth.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hsbUpXWidth_Scroll);
            // 
            // pnAdjustROI
            // 
            this.pnAdjustROI.Controls.Add(this.hsbBlockSize);
            this.pnAdjustROI.Controls.Add(this.lbBlockSize);
            this.pnAdjustROI.Controls.Add(this.hsbDownXWidth);
            this.pnAdjustROI.Controls.Add(this.lbDownXWith);
            this.pnAdjustROI.Controls.Add(this.lbUpXWidth);
            this.pnAdjustROI.Controls.Add(this.hsbUpXWidth);
            this.pnAdjustROI.Location = new System.Drawing.Point(3, 526);
            this.pnAdjustROI.Name = "pnAdjustROI";
            this.pnAdjustROI.Size = new System.Drawing.Size(342, 84);
            this.pnAdjustROI.TabIndex = 18;
            // 
            // hsbBlockSize
            // 
            this.hsbBlockSize.Location = new System.Drawing.Point(102, 61);
            this.hsbBlockSize.Maximum = 150;
            this.hsbBlockSize.Minimum = 50;
            this.hsbBlockSize.Name = "hsbBlockSize";
            this.hsbBlockSize.Size = new System.Drawing.Size(204, 17);
            this.hsbBlockSize.TabIndex = 21;
            this.hsbBlockSize.Value = 50;
            this.hsbBlockSize.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hsbUpXWidth_Scroll);
            // 
            // lbBlockSize
            // 
            this.lbBlockSize.AutoSize = true;
            this.lbBlockSize.Location = new System.Drawing.Point(3, 61);
            this.lbBlockSize.Name = "lbBlockSize";
            this.lbBlockSize.Size = new System.Drawing.Size(69, 15);
            this.lbBlockSize.TabIndex = 20;
            this.lbBlockSize.Text = "Block Size: ";
            // 
            // hsbDownXWidth
            // 
            this.hsbDownXWidth.LargeChange = 1;
            this.hsbDownXWidth.Location = new System.Drawing.Point(102, 36);
            this.hsbDownXWidth.Name = "hsbDownXWidth";
            this.hsbDownXWidth.Size = new System.Drawing.Size(204, 15);
            this.hsbDownXWidth.TabIndex = 19;
            this.hsbDownXWidth.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hsbUpXWidth_Scroll);
            // 
            // lbDownXWith
            // 
            this.lbDownXWith.AutoSize = true;
            this.lbDownXWith.Location = new System.Drawing.Point(3, 36);
            this.lbDownXWith.Name = "lbDownXWith";
            this.lbDownXWith.Size = new System.Drawing.Size(89, 15);
            this.lbDownXWith.TabIndex = 18;
            this.lbDownXWith.Text = "Down X Width: ";
            // 
            // FormLoadImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(647, 613);
            this.Controls.Add(this.pnAdjustROI);
            this.Controls.Add(this.picSelectImage);
            this.Controls.Add(this.btnSelectOk);
            this.Controls.Add(this.lbSelectROI);
            this.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormLoadImage";
            this.Text = "FormLoadImage";
            this.Load += new System.EventHandler(this.FormLoadImage_Load);
            this.Shown += new System.EventHandler(this.FormLoadImage_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.picSelectImage)).EndInit();
            this.pnAdjustROI.ResumeLayout(false);
            this.pnAdjustROI.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
