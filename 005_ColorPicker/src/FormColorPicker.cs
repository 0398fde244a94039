/*
 * Once per timer tick, copies a 100x80 block of the screen centred on the cursor into a reused
 * bitmap, shows it in the picture box, and averages the central 20x20 square of it. The tick
 * handler passes the cursor position to GetColorAt, which fills the standard-deviation labels and
 * outlines the sampled square. The handler then shows the averaged colour as R, G, B and passes it
 * to the two static converters for the L*a*b* and HSV labels. The screenPixel bitmap is shared by
 * every capture and the picture box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ColorPicker
{
    public class FormColorPicker : Form
    {
        /// <summary>
        /// Container that owns timer1, so disposing it in Dispose also disposes the timer.
        /// </summary>
        private IContainer components;
        private Timer timer1;
        private Label labelR;
        private Label labelG;
        private Label labelB;
        private PictureBox pictureBox1;
        private Label labelL;
        private Label label_a;
        private Label label_b;
        private Label labelStdR;
        private Label labelStdG;
        private Label labelStdB;
        private Label label_H;
        private Label label_S;
        private Label label_V;

        #region Disable
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Point lpPoint);
        /// <summary>
        /// Copies a rectangle of pixels from one device context to another; GetColorAt uses it to
        /// copy from the screen into screenPixel.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);

        #endregion
        /// <summary>
        /// With these values the sampled square runs over x 40..59 and y 30..49, which is 400
        /// pixels.
        /// </summary>
        int CaptureWidth = 100, CaptureHeight = 80; int CalculateSize = 20;
        /// <summary>
        /// Its size must stay equal to CaptureWidth by CaptureHeight, because BitBlt and the
        /// sampling loops index it using those fields.
        /// </summary>
        Bitmap screenPixel = new Bitmap(100, 80, PixelFormat.Format32bppArgb);
        public FormColorPicker()
        {            
            InitializeComponent();
        }

        /// <summary>
        /// Returns the mean colour of the central CalculateSize square around the given screen
        /// point, and updates the std labels and preview as side effects.
        /// </summary>
        public Color GetColorAt(Point location)
        {
            using (Graphics gdest = Graphics.FromImage(screenPixel))
            {
                // A Graphics built from a null window handle draws on the whole desktop, so BitBlt
                // reads in screen coordinates.
                using (Graphics gsrc = Graphics.FromHwnd(IntPtr.Zero))
                {
                    IntPtr hSrcDC = gsrc.GetHdc();
                    IntPtr hDC = gdest.GetHdc();
                    // The source is offset by half the capture size to centre the cursor, e.g.
                    // cursor (500,300) copies from (450,260).
                    int retval = BitBlt(hDC, 0, 0, CaptureWidth, CaptureHeight, hSrcDC,
                        location.X - (CaptureWidth / 2), location.Y - (CaptureHeight / 2), (int)CopyPixelOperation.SourceCopy);
                    // Each handle from GetHdc is released before the using blocks dispose its
                    // Graphics.
                    gdest.ReleaseHdc();
                    gsrc.ReleaseHdc();
                }
            }
            pictureBox1.Image = screenPixel;

            int AverageR, AverageG, AverageB;
            AverageR = 0; AverageG = 0; AverageB = 0;
            // Sums stay in int: at most 400 × 255 = 102000 per channel.
            for (int i = CaptureWidth/2 - CalculateSize/2; i < CaptureWidth/2 + CalculateSize/2; i++)
            {
                for (int j = CaptureHeight / 2 - CalculateSize / 2; j < CaptureHeight / 2 + CalculateSize / 2; j++)
                {
                    AverageR += screenPixel.GetPixel(i, j).R;
                    AverageG += screenPixel.GetPixel(i, j).G;
                    AverageB += screenPixel.GetPixel(i, j).B;
                }
            }
            // Integer division truncates, e.g. a sum of 50050 gives 125.
            AverageR /= (CalculateSize * CalculateSize);
            AverageG /= (CalculateSize * CalculateSize);
            AverageB /= (CalculateSize * CalculateSize);

            double stdR, stdG, stdB;
            stdR = 0; stdG = 0; stdB = 0;
            // Second pass over the same square, measuring spread around the truncated integer
            // mean.
            for (int i = CaptureWidth / 2 - CalculateSize / 2; i < CaptureWidth / 2 + CalculateSize / 2; i++)
            {
                for (int j = CaptureHeight / 2 - CalculateSize / 2; j < CaptureHeight / 2 + CalculateSize / 2; j++)
                {
                    stdR += ((screenPixel.GetPixel(i, j).R - AverageR) * (screenPixel.GetPixel(i, j).R - AverageR));
                    stdG += ((screenPixel.GetPixel(i, j).G - AverageG) * (screenPixel.GetPixel(i, j).G - AverageG));
                    stdB += ((screenPixel.GetPixel(i, j).B - AverageB) * (screenPixel.GetPixel(i, j).B - AverageB));
                }
            }
            // Divides by N rather than N−1, giving the population standard deviation.
            stdR = Math.Sqrt(stdR / (CalculateSize * CalculateSize));
            stdG = Math.Sqrt(stdG / (CalculateSize * CalculateSize));
            stdB = Math.Sqrt(stdB / (CalculateSize * CalculateSize));
            labelStdR.Text = "std : " + stdR.ToString("f2");
            labelStdG.Text = "std : " + stdG.ToString("f2");
            labelStdB.Text = "std : " + stdB.ToString("f2");

            // The outline is drawn only after both sampling passes, so its black pixels never
            // enter the averages; its right and bottom edges at x 60 and y 50 lie just outside the
            // sampled pixels.
            Graphics searchOption = Graphics.FromImage(pictureBox1.Image);
            Pen yP = new Pen(Color.Black, 1);
            searchOption.DrawLine(yP, CaptureWidth / 2 - CalculateSize / 2,   CaptureHeight / 2 - CalculateSize / 2, CaptureWidth / 2 - CalculateSize / 2, CaptureHeight / 2 + CalculateSize / 2);
            searchOption.DrawLine(yP, CaptureWidth / 2 - CalculateSize / 2,   CaptureHeight / 2 - CalculateSize / 2, CaptureWidth / 2 + CalculateSize / 2, CaptureHeight / 2 - CalculateSize / 2);
            searchOption.DrawLine(yP, CaptureWidth / 2 + CalculateSize / 2,   CaptureHeight / 2 - CalculateSize / 2, CaptureWidth / 2 + CalculateSize / 2, CaptureHeight / 2 + CalculateSize / 2);
            searchOption.DrawLine(yP, CaptureWidth / 2 - CalculateSize / 2,   CaptureHeight / 2 + CalculateSize / 2, CaptureWidth / 2 + CalculateSize / 2, CaptureHeight / 2 + CalculateSize / 2);

            // The three-argument FromArgb gives an opaque colour.
            return Color.FromArgb(AverageR, AverageG, AverageB);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            Point pt = new Point();
            // Screen coordinates, matching the desktop device context used in GetColorAt.
            pt = Cursor.Position;
            Color temp = GetColorAt(pt);

            labelR.Text = "R : " + temp.R;
            labelG.Text = "G : " + temp.G;
            labelB.Text = "B : " + temp.B;

            double L = 0, a = 0, b = 0;
            double H = 0, S = 0, V = 0;
            RGB2CIELab(temp.R, temp.G, temp.B, ref L, ref a, ref b);
            RGB2hsv(temp.R, temp.G, temp.B, ref H, ref S, ref V);

            labelL.Text = "L* : " + L.ToString("f2");
            label_a.Text = "a* : " + a.ToString("f2");
            label_b.Text = "b* : " + b.ToString("f2");
            label_H.Text = "H  : " + H.ToString("f2");
            label_S.Text = "S  : " + S.ToString("f2");
            label_V.Text = "V  : " + V.ToString("f2");
        }

        /// <summary>
        /// Applies the sRGB transfer curve, converts linear RGB to XYZ, divides by the white point
        /// and applies the Lab cube-root curve. White (255,255,255) gives X, Y and Z of 1 after
        /// scaling, so L* is 100 and a* and b* are 0. Black gives f = 0.13793 on every axis and L*
        /// ≈ 0.
        /// </summary>
        public static void RGB2CIELab(int R, int G, int B, ref double vL, ref double va, ref double vb)
        {
            double tR, tG, tB;
            tR = R / 255.0; tG = G / 255.0; tB = B / 255.0;
            // Values at or below 0.04045 lie on the linear part of the sRGB curve.
            if (tR > 0.04045f)
                tR = (float)Math.Pow((tR + 0.055f) / 1.055f, 2.4f);
            else
                tR = tR / 12.92f;
            if (tG > 0.04045f)
                tG = (float)Math.Pow((tG + 0.055f) / 1.055f, 2.4f);
            else
                tG = tG / 12.92f;
            if (tB > 0.04045f)
                tB = (float)Math.Pow((tB + 0.055f) / 1.055f, 2.4f);
            else
                tB = tB / 12.92f;

            double X, Y, Z;
            X = tR * 0.4124f + tG * 0.3576f + tB * 0.1805f;
            Y = tR * 0.2126f + tG * 0.7152f + tB * 0.0722f;
            Z = tR * 0.0193f + tG * 0.1192f + tB * 0.9505f;

            // Dividing by the white point makes white map to 1 on each axis; 1.0890 is the Z row
            // sum.
            X /= (0.9505f);
            Y /= (1.0000);
            Z /= (1.0890f);
            // Below this threshold a linear segment replaces the cube root.
            if (X > 0.008856452f)
                X = Math.Pow(X, (1.0f / 3.0f));
            else
                X = 7.787037f * X + 0.13793103f;
            if (Y > 0.008856452f)
                Y = Math.Pow(Y, (1.0f / 3.0f));
            else
                Y = 7.787037f * Y + 0.13793103f;
            if (Z > 0.008856452f)
                Z = Math.Pow(Z, (1.0f / 3.0f));
            else
                Z = 7.787037f * Z + 0.13793103f;

            vL = 116 * Y - 16;
            va = 500 * (X - Y);
            vb = 200 * (Y - Z);
        }


        /// <summary>
        /// Inputs are 0–255. V is returned as the raw maximum on that scale, S is in 0..1, and H is
        /// in degrees 0..360.
        /// </summary>
        public static void RGB2hsv(int R, int G, int B, ref double H, ref double S, ref double V)
        {
            double minRGB = R < G ? R : G;
            minRGB = minRGB < B ? minRGB : B;

            double maxRGB = R > G ? R : G;
            maxRGB = maxRGB > B ? maxRGB : B;

            V = maxRGB;
            double delta = maxRGB - minRGB;
            // Any grey, including black, returns here with H and S both 0.
            if (delta < 0.00001)
            {
                S = 0;
                H = 0;
                return;
            }
            if (maxRGB > 0)
            {
                S = (delta / maxRGB); //Saturation
            }
            else
            {
                // r = g = b = 0 // s = 0, v is undefined
                S = 0;
                H = -1;
                return;
            }
            // R is tested first, so ties give the red-sector formula. Example: (0,0,255) reaches
            // the last branch and gives 4, which becomes 240°.
            if (R >= maxRGB)   // yellow, magenta color
                H = (G - B) / delta;
            else if (G >= maxRGB)
                H = 2.0 + (B - R) / delta;  // cyan color
            else
                H = 4 + (R - G) / delta;

            H *= 60.0;			// H in degree

            // Example: (255,0,128) gives −0.502 × 60 ≈ −30.1, which wraps to 329.9.
            if (H < 0)
                H += 360.0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The timer is enabled here, so ticks begin once the form's message loop runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormColorPicker));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.labelR = new System.Windows.Forms.Label();
            this.labelG = new System.Windows.Forms.Label();
            this.labelB = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelL = new System.Windows.Forms.Label();
            this.label_a = new System.Windows.Forms.Label();
            this.label_b = new System.Windows.Forms.Label();
            this.labelStdR = new System.Windows.Forms.Label();
            this.labelStdG = new System.Windows.Forms.Label();
            this.labelStdB = new System.Windows.Forms.Label();
            this.label_H = new System.Windows.Forms.Label();
            this.label_S = new System.Windows.Forms.Label();
            this.label_V = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // labelR
            // 
            this.labelR.AutoSize = true;
            this.labelR.Font = new System.Drawing.Font("Times New Roman", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labelR.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelR.Location = new System.Drawing.Point(122, 8);
            this.labelR.Name = "labelR";
            this.labelR.Size = new System.Drawing.Size(28, 15);
            this.labelR.TabIndex = 0;
            this.labelR.Text = "R : ";
            // 
            // labelG
            // 
            this.labelG.AutoSize = true;
            this.labelG.Font = new System.Drawing.Font("Times New Roman", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labelG.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelG.Location = new System.Drawing.Point(122, 33);
            this.labelG.Name = "labelG";
            this.labelG.Size = new System.Drawing.Size(29, 15);
            this.labelG.TabIndex = 1;
            this.labelG.Text = "G : ";
            // 
            // labelB
            // 
            this.labelB.AutoSize = true;
            this.labelB.Font = new System.Drawing.Font("Times New Roman", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labelB.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelB.Location = new System.Drawing.Point(122, 59);
            this.labelB.Name = "labelB";
            this.labelB.Size = new System.Drawing.Size(28, 15);
            this.labelB.TabIndex = 2;
            this.labelB.Text = "B : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(12, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // labelL
            // 
            this.labelL.AutoSize = true;
            this.labelL.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labelL.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelL.Location = new System.Drawing.Point(9, 85);
            this.labelL.Name = "labelL";
            this.labelL.Size = new System.Drawing.Size(34, 14);
            this.labelL.TabIndex = 4;
            this.labelL.Text = "L* : ";
            // 
            // label_a
            // 
            this.label_a.AutoSize = true;
            this.label_a.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_a.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label_a.Location = new System.Drawing.Point(83, 85);
            this.label_a.Name = "label_a";
            this.label_a.Size = new System.Drawing.Size(32, 14);
            this.label_a.TabIndex = 5;
            this.label_a.Text = "a* : ";
            // 
            // label_b
            // 
            this.label_b.AutoSize = true;
            this.label_b.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_b.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label_b.Location = new System.Drawing.Point(164, 85);
            this.label_b.Name = "label_b";
            this.label_b.Size = new System.Drawing.Size(33, 14);
            this.label_b.TabIndex = 6;
            this.label_b.Text = "b* : ";
            // 
            // labelStdR
            // 
            this.labelStdR.AutoSize = true;
            this.labelStdR.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labelStdR.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.labelStdR.Location = new System.Drawing.Point(176, 8);
            this.labelStdR.Name = "labelStdR";
            this.labelStdR.Size = new System.Drawing.Size(23, 12);
            this.labelStdR.TabIndex = 7;
            this.labelStdR.Text = "Std:";
            // 
            // labelStdG
            // 
            this.labelStdG.AutoSize = true;
            this.labelStdG.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labelStdG.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.labelStdG.Location = new System.Drawing.Point(176, 34);
            this.labelStdG.Name = "labelStdG";
            this.labelStdG.Size = new System.Drawing.Size(23, 12);
            this.labelStdG.TabIndex = 8;
            this.labelStdG.Text = "Std:";
            // 
            // labelStdB
            // 
            this.labelStdB.AutoSize = true;
            this.labelStdB.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labelStdB.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.labelStdB.Location = new System.Drawing.Point(176, 61);
            this.labelStdB.Name = "labelStdB";
            this.labelStdB.Size = new System.Drawing.Size(23, 12);
            this.labelStdB.TabIndex = 9;
            this.labelStdB.Text = "Std:";
            // 
            // label_H
            // 
            this.label_H.AutoSize = true;
            this.label_H.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_H.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label_H.Location = new System.Drawing.Point(9, 101);
            this.label_H.Name = "label_H";
            this.label_H.Size = new System.Drawing.Size(28, 14);
            this.label_H.TabIndex = 10;
            this.label_H.Text = "H : ";
            // 
            // label_S
            // 
            this.label_S.AutoSize = true;
            this.label_S.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_S.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label_S.Location = new System.Drawing.Point(83, 101);
            this.label_S.Name = "label_S";
            this.label_S.Size = new System.Drawing.Size(26, 14);
            this.label_S.TabIndex = 11;
            this.label_S.Text = "S : ";
            // 
            // label_V
            // 
            this.label_V.AutoSize = true;
            this.label_V.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_V.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label_V.Location = new System.Drawing.Point(164, 101);
            this.label_V.Name = "label_V";
            this.label_V.Size = new System.Drawing.Size(28, 14);
            this.label_V.TabIndex = 12;
            this.label_V.Text = "V : ";
            // 
            // FormColorPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlText;
            this.ClientSize = new System.Drawing.Size(261, 125);
            this.Controls.Add(this.label_V);
            this.Controls.Add(this.label_S);
            this.Controls.Add(this.label_H);
            this.Controls.Add(this.labelStdB);
            this.Controls.Add(this.labelStdG);
            this.Controls.Add(this.labelStdR);
            this.Controls.Add(this.label_b);
            this.Controls.Add(this.label_a);
            this.Controls.Add(this.labelL);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelB);
            this.Controls.Add(this.labelG);
            this.Controls.Add(this.labelR);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormColorPicker";
            this.Text = "Color Picker";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
