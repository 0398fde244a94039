// Stand-in for the Windows Forms Chart control (System.Windows.Forms.DataVisualization), whose
// Mono copy throws NotImplementedException as soon as a ChartArea or Series is added. A plain
// control that keeps chart areas, series and points and draws them simply: axes with their
// minimum and maximum, lines, columns, points and point labels. It answers HitTest and
// Axis.PixelPositionToValue from the plot area it drew last. Only the members the program uses.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType
    {
        Point,
        FastPoint,
        Line,
        FastLine,
        Spline,
        Column,
    }

    public enum AreaAlignmentOrientations
    {
        None,
        Vertical,
        Horizontal,
        All,
    }

    public enum GradientStyle
    {
        None,
        TopBottom,
    }

    public enum ChartImageAlignmentStyle
    {
        TopLeft,
        TopRight,
    }

    public enum DateTimeIntervalType
    {
        Auto,
        Number,
    }

    public enum ChartDashStyle
    {
        NotSet,
        Dash,
        DashDot,
        DashDotDot,
        Dot,
        Solid,
    }

    public enum TextOrientation
    {
        Auto,
        Horizontal,
    }

    [Flags]
    public enum LabelAutoFitStyles
    {
        None = 0,
    }

    public enum MarkerStyle
    {
        None,
        Square,
        Circle,
        Diamond,
        Triangle,
        Cross,
        Star4,
        Star5,
        Star6,
        Star10,
    }

    public enum Docking
    {
        Top,
        Right,
        Bottom,
        Left,
    }

    public enum LabelOutsidePlotAreaStyle
    {
        Yes,
        No,
        Partial,
    }

    public class SmartLabelStyle
    {
        public LabelOutsidePlotAreaStyle AllowOutsidePlotArea { get; set; }

        public bool IsMarkerOverlappingAllowed { get; set; }

        public bool IsOverlappedHidden { get; set; }

        public double MaxMovingDistance { get; set; }
    }

    public class Grid
    {
        public Color LineColor { get; set; } = Color.Black;

        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public enum ChartElementType
    {
        Nothing,
        PlottingArea,
    }

    public class ElementPosition
    {
        public bool Auto { get; set; } = true;

        public float X { get; set; }

        public float Y { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }
    }

    public class NamedCollection<T> : Collection<T>
    {
        private readonly Func<T, string> m_Name;

        internal NamedCollection(Func<T, string> name)
        {
            m_Name = name;
        }

        public T this[string name]
        {
            get { return this.First(item => m_Name(item) == name); }
        }

        internal event EventHandler Changed;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class LabelStyle
    {
        public string Format { get; set; } = "";

        public bool IsEndLabelVisible { get; set; } = true;

        public Font Font { get; set; }
    }

    /// <summary>
    /// Interval, the label font, the title and MajorGrid are stored but never drawn here, and only
    /// each axis's minimum and maximum get a label. The library draws titles, grid lines and labels
    /// at each interval.
    /// </summary>
    public class Axis
    {
        internal Func<Rectangle> PlotArea;
        internal bool Vertical;
        internal double DrawnMinimum;
        internal double DrawnMaximum = 1;

        public double Minimum { get; set; } = double.NaN;

        public double Maximum { get; set; } = double.NaN;

        public double Interval { get; set; }

        public DateTimeIntervalType IntervalType { get; set; }

        public LabelStyle LabelStyle { get; set; } = new LabelStyle();

        public string Title { get; set; } = "";

        public Font TitleFont { get; set; }

        public TextOrientation TextOrientation { get; set; }

        public LabelAutoFitStyles LabelAutoFitStyle { get; set; }

        public Grid MajorGrid { get; } = new Grid();

        /// <summary>
        /// The axis value at a pixel of the chart, from the plot area drawn last.
        /// </summary>
        public double PixelPositionToValue(double position)
        {
            Rectangle plot = PlotArea();
            double ratio = Vertical ? (plot.Bottom - position) / plot.Height : (position - plot.Left) / plot.Width;
            return DrawnMinimum + ratio * (DrawnMaximum - DrawnMinimum);
        }

        internal float ValueToPixel(double value)
        {
            Rectangle plot = PlotArea();
            double ratio = (value - DrawnMinimum) / (DrawnMaximum - DrawnMinimum);
            return (float)(Vertical ? plot.Bottom - ratio * plot.Height : plot.Left + ratio * plot.Width);
        }
    }

    public class ChartArea
    {
        public ChartArea()
        {
            AxisX = new Axis();
            AxisY = new Axis { Vertical = true };
            AxisX.PlotArea = AxisY.PlotArea = () => DrawnPlotArea;
        }

        internal Rectangle DrawnPlotArea = new Rectangle(0, 0, 1, 1);

        public string Name { get; set; } = "";

        public Axis AxisX { get; private set; }

        public Axis AxisY { get; private set; }

        public AreaAlignmentOrientations AlignmentOrientation { get; set; }

        public Color BackColor { get; set; } = Color.White;

        public GradientStyle BackGradientStyle { get; set; }

        public ChartImageAlignmentStyle BackImageAlignment { get; set; }

        public Color BackImageTransparentColor { get; set; }

        public ElementPosition InnerPlotPosition { get; } = new ElementPosition();

        public ElementPosition Position { get; } = new ElementPosition();

        public bool IsSameFontSizeForAllAxes { get; set; }
    }

    /// <summary>
    /// Legends are kept but never drawn by this Chart. The library draws each enabled legend beside
    /// its chart area.
    /// </summary>
    public class Legend
    {
        public string Name { get; set; } = "";

        public Font Font { get; set; }

        public bool IsTextAutoFit { get; set; } = true;

        public bool Enabled { get; set; } = true;

        public Docking Docking { get; set; } = Docking.Right;

        public string DockedToChartArea { get; set; } = "";

        public ElementPosition Position { get; } = new ElementPosition();
    }

    public class DataPoint
    {
        public double XValue { get; set; }

        public double[] YValues { get; set; } = new double[1];

        public string Label { get; set; } = "";

        public string ToolTip { get; set; } = "";

        /// <summary>
        /// The name and value are discarded here. The library's DataPoint stores them as custom
        /// properties, which can change how the point is drawn.
        /// </summary>
        public void SetCustomProperty(string name, string value)
        {
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        internal Series Owner;

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            Owner.Redraw();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Owner.Redraw();
        }

        public int AddXY(object xValue, params object[] yValue)
        {
            Add(new DataPoint { XValue = Convert.ToDouble(xValue), YValues = yValue.Select(y => Convert.ToDouble(y)).ToArray() });
            return Count - 1;
        }
    }

    public class Series
    {
        private bool m_Enabled = true;

        internal Chart Owner;

        public Series()
        {
            Points = new DataPointCollection { Owner = this };
        }

        public Series(string name)
            : this()
        {
            Name = name;
        }

        /// <summary>
        /// yValues is ignored here, while the library sets YValuesPerPoint from it. Each point
        /// keeps as many Y values as AddXY is given, and only the first is drawn.
        /// </summary>
        public Series(string name, int yValues)
            : this()
        {
            Name = name;
        }

        public string Name { get; set; } = "";

        public string ChartArea { get; set; } = "";

        public string Legend { get; set; } = "";

        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;

        public Color Color { get; set; } = Color.Empty;

        public Font Font { get; set; }

        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; Redraw(); }
        }

        public bool IsVisibleInLegend { get; set; } = true;

        public int BorderWidth { get; set; } = 1;

        public ChartDashStyle BorderDashStyle { get; set; } = ChartDashStyle.Solid;

        public MarkerStyle MarkerStyle { get; set; }

        public int MarkerSize { get; set; } = 5;

        public SmartLabelStyle SmartLabelStyle { get; } = new SmartLabelStyle();

        /// <summary>
        /// Tool tips of series and points are kept but never shown here. The library shows them
        /// when the mouse rests on the element.
        /// </summary>
        public string ToolTip { get; set; } = "";

        public DataPointCollection Points { get; private set; }

        internal void Redraw()
        {
            if (Owner != null && Owner.IsHandleCreated)
            {
                Owner.Invalidate();
            }
        }
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; }

        public ChartArea ChartArea { get; internal set; }
    }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            Series.Changed += (sender, e) =>
            {
                foreach (Series series in Series)
                {
                    series.Owner = this;
                }
                if (IsHandleCreated)
                {
                    Invalidate();
                }
            };
        }

        public NamedCollection<ChartArea> ChartAreas { get; } = new NamedCollection<ChartArea>(area => area.Name);

        public NamedCollection<Series> Series { get; } = new NamedCollection<Series>(series => series.Name);

        /// <summary>
        /// The border line is never drawn here. The library draws it around the chart when
        /// BorderlineDashStyle is set.
        /// </summary>
        public Color BorderlineColor { get; set; }

        public ChartDashStyle BorderlineDashStyle { get; set; }

        public NamedCollection<Legend> Legends { get; } = new NamedCollection<Legend>(legend => legend.Name);

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// The chart area whose plot area, as drawn last, holds the point.
        /// </summary>
        public HitTestResult[] HitTest(int x, int y, bool ignoreTransparent, params ChartElementType[] requestedElements)
        {
            foreach (ChartArea area in ChartAreas)
            {
                if (area.DrawnPlotArea.Contains(x, y) && requestedElements.Contains(ChartElementType.PlottingArea))
                {
                    return new[] { new HitTestResult { ChartElementType = ChartElementType.PlottingArea, ChartArea = area } };
                }
            }
            return new[] { new HitTestResult { ChartElementType = ChartElementType.Nothing } };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0)
            {
                return;
            }
            Graphics g = e.Graphics;
            Font font = Font;
            int areaHeight = ClientSize.Height / ChartAreas.Count;
            for (int a = 0; a < ChartAreas.Count; a++)
            {
                ChartArea area = ChartAreas[a];
                // Chart areas are stacked in equal strips of the control's height, and each area's
                // Position is ignored. The library places an area by its Position when Auto is
                // false.
                Rectangle bounds = new Rectangle(0, a * areaHeight, ClientSize.Width, areaHeight);
                if (!area.InnerPlotPosition.Auto)
                {
                    area.DrawnPlotArea = Rectangle.Round(new RectangleF(
                        bounds.X + bounds.Width * area.InnerPlotPosition.X / 100, bounds.Y + bounds.Height * area.InnerPlotPosition.Y / 100,
                        bounds.Width * area.InnerPlotPosition.Width / 100, bounds.Height * area.InnerPlotPosition.Height / 100));
                }
                else
                {
                    area.DrawnPlotArea = Rectangle.FromLTRB(bounds.Left + 50, bounds.Top + 10, bounds.Right - 15, bounds.Bottom - 25);
                }
                Rectangle plot = area.DrawnPlotArea;
                if (plot.Width < 2 || plot.Height < 2)
                {
                    continue;
                }
                Series[] series = Series.Where(s => s.Enabled && (s.ChartArea == area.Name || (a == 0 && s.ChartArea == ""))).ToArray();
                SetRange(area.AxisX, series.SelectMany(s => s.Points).Select(p => p.XValue));
                SetRange(area.AxisY, series.SelectMany(s => s.Points).Select(p => p.YValues[0]));
                using (Brush back = new SolidBrush(area.BackColor))
                {
                    g.FillRectangle(back, plot);
                }
                g.DrawRectangle(Pens.Black, plot);
                g.DrawString(Label(area.AxisX, area.AxisX.DrawnMinimum), font, Brushes.Black, plot.Left, plot.Bottom + 2);
                g.DrawString(Label(area.AxisX, area.AxisX.DrawnMaximum), font, Brushes.Black, plot.Right - 30, plot.Bottom + 2);
                g.DrawString(Label(area.AxisY, area.AxisY.DrawnMinimum), font, Brushes.Black, bounds.Left, plot.Bottom - font.Height);
                g.DrawString(Label(area.AxisY, area.AxisY.DrawnMaximum), font, Brushes.Black, bounds.Left, plot.Top);
                Region clip = g.Clip;
                g.SetClip(plot);
                foreach (Series s in series)
                {
                    DrawSeries(g, area, s);
                }
                g.Clip = clip;
            }
        }

        private static void SetRange(Axis axis, System.Collections.Generic.IEnumerable<double> values)
        {
            double[] all = values.Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).ToArray();
            axis.DrawnMinimum = !double.IsNaN(axis.Minimum) ? axis.Minimum : (all.Length > 0 ? Math.Min(0, all.Min()) : 0);
            axis.DrawnMaximum = !double.IsNaN(axis.Maximum) ? axis.Maximum : (all.Length > 0 ? all.Max() : 1);
            if (axis.DrawnMaximum <= axis.DrawnMinimum)
            {
                axis.DrawnMaximum = axis.DrawnMinimum + 1;
            }
        }

        private static string Label(Axis axis, double value)
        {
            string format = axis.LabelStyle.Format;
            if (string.IsNullOrEmpty(format))
            {
                return value.ToString("0.##");
            }
            // Integer formats such as "D" apply to the rounded value.
            return format.StartsWith("D") ? ((long)Math.Round(value)).ToString(format) : value.ToString(format);
        }

        private void DrawSeries(Graphics g, ChartArea area, Series series)
        {
            Color color = series.Color.IsEmpty ? Color.SteelBlue : series.Color;
            PointF[] points = series.Points.Select(p => new PointF(area.AxisX.ValueToPixel(p.XValue), area.AxisY.ValueToPixel(p.YValues[0]))).ToArray();
            using (Pen pen = new Pen(color, Math.Max(1, series.BorderWidth)))
            using (Brush brush = new SolidBrush(color))
            {
                switch (series.ChartType)
                {
                    case SeriesChartType.Line:
                    case SeriesChartType.FastLine:
                    // Spline draws straight segments here, the same as Line. The library draws a
                    // smoothed curve through the points.
                    case SeriesChartType.Spline:
                        if (points.Length > 1)
                        {
                            g.DrawLines(pen, points);
                        }
                        break;
                    case SeriesChartType.Column:
                        float width = Math.Max(1, area.DrawnPlotArea.Width / Math.Max(1, points.Length) - 1);
                        float zero = area.AxisY.ValueToPixel(Math.Max(area.AxisY.DrawnMinimum, 0));
                        foreach (PointF p in points)
                        {
                            g.FillRectangle(brush, p.X - width / 2, Math.Min(p.Y, zero), width, Math.Abs(zero - p.Y));
                        }
                        break;
                    // Point and FastPoint are drawn as filled 6-pixel circles whatever the series'
                    // MarkerStyle and MarkerSize are. The library uses those two settings to
                    // choose the marker's shape and size.
                    default:
                        foreach (PointF p in points)
                        {
                            g.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                        }
                        break;
                }
                for (int i = 0; i < points.Length; i++)
                {
                    if (!string.IsNullOrEmpty(series.Points[i].Label))
                    {
                        g.DrawString(series.Points[i].Label, series.Font ?? Font, brush, points[i]);
                    }
                }
            }
        }
    }
}
