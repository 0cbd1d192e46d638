// Stand-in for the MS Chart control's chart areas and axes: an area owns four axes, fits them to
// the data (or to the Minimum/Maximum set), places and draws their labels and maps values to pixels.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A plot area with its axes. Series name it by Name.
    /// </summary>
    public class ChartArea
    {
        private string name = "";
        internal Chart Chart;
        internal Rectangle Box;
        internal Rectangle Plot;
        internal bool ShowY2;

        public ChartArea()
        {
            AxisX = new Axis(this, false, false);
            AxisY = new Axis(this, true, false);
            AxisX2 = new Axis(this, false, true);
            AxisY2 = new Axis(this, true, true);
        }

        public string Name
        {
            get { return name; }
            set { name = value; Changed(); }
        }

        public Axis AxisX { get; }

        public Axis AxisY { get; }

        public Axis AxisX2 { get; }

        public Axis AxisY2 { get; }

        internal void Changed()
        {
            Chart?.Invalidate();
        }

        internal void Refresh()
        {
            Chart?.Arrange();
        }

        internal Axis YAxisOf(Series s)
        {
            return s.YAxisType == AxisType.Secondary ? AxisY2 : AxisY;
        }

        /// <summary>
        /// The pixel a point is drawn at.
        /// </summary>
        internal PointF Locate(Series s, DataPoint p)
        {
            return new PointF(AxisX.ToPixel(p.XValue), YAxisOf(s).ToPixel(p.YValues[0]));
        }

        /// <summary>
        /// Half a bar's width: bars take 0.8 of the smallest step between the series' X values.
        /// </summary>
        internal float ColumnHalfWidth(Series s)
        {
            double[] xs = s.Points.Items.Select(p => p.XValue).Distinct().OrderBy(v => v).ToArray();
            double step = 1;
            for (int i = 1; i < xs.Length; i++)
            {
                step = i == 1 ? xs[1] - xs[0] : Math.Min(step, xs[i] - xs[i - 1]);
            }
            return Math.Abs(AxisX.ToPixel(AxisX.Low + step) - AxisX.ToPixel(AxisX.Low)) * 0.4f;
        }

        /// <summary>
        /// A point's bar, from zero (or the nearest axis end) to its value.
        /// </summary>
        internal RectangleF BarOf(Series s, DataPoint p, float half)
        {
            Axis y = YAxisOf(s);
            PointF at = Locate(s, p);
            float zero = y.ToPixel(Math.Max(y.Low, Math.Min(y.High, 0)));
            return RectangleF.FromLTRB(at.X - half, Math.Min(at.Y, zero), at.X + half, Math.Max(at.Y, zero));
        }

        /// <summary>
        /// Fits the axes to the series and places the plot rectangle and axis labels inside box.
        /// </summary>
        internal void Arrange(Rectangle box, Font font, List<Series> series)
        {
            Box = box;
            List<Series> secondary = series.Where(s => s.YAxisType == AxisType.Secondary).ToList();
            List<Series> primary = series.Except(secondary).ToList();
            AxisX.Fit(series.SelectMany(s => s.Points.Items).Select(p => p.XValue), false);
            AxisX2.Fit(series.SelectMany(s => s.Points.Items).Select(p => p.XValue), false);
            AxisY.Fit(primary.SelectMany(s => s.Points.Items).Select(p => p.YValues[0]), primary.Any(s => s.ChartType == SeriesChartType.Column));
            AxisY2.Fit(secondary.SelectMany(s => s.Points.Items).Select(p => p.YValues[0]), secondary.Any(s => s.ChartType == SeriesChartType.Column));
            ShowY2 = secondary.Count > 0 && AxisY2.Enabled != AxisEnabled.False;

            int line = font.Height;
            int top = box.Top + line / 2 + 4;
            int bottom = box.Bottom - 6 - (AxisX.Title.Length > 0 ? line + 4 : 0) - (AxisX.LabelStyle.Enabled ? line + 2 : 0);
            bottom = Math.Max(top + 1, bottom);
            AxisY.Place(bottom, top, font);
            AxisY2.Place(bottom, top, font);
            int left = box.Left + 10 + AxisY.TitleHeight(font, bottom - top) + AxisY.LabelWidth(font);
            int right = box.Right - 12 - (ShowY2 ? AxisY2.LabelWidth(font) + 6 : 0);
            right = Math.Max(left + 1, right);
            AxisX.Place(left, right, font);
            AxisX2.Place(left, right, font);
            Plot = Rectangle.FromLTRB(left, top, right, bottom);
        }

        internal void Draw(Graphics g, Font font)
        {
            AxisX.Draw(g, Plot, Box, font);
            AxisY.Draw(g, Plot, Box, font);
            if (ShowY2)
            {
                AxisY2.Draw(g, Plot, Box, font);
            }
        }
    }

    /// <summary>
    /// An axis of a chart area. Minimum and Maximum are NaN until set; then the data's range is used.
    /// </summary>
    public class Axis
    {
        private readonly ChartArea area;
        private readonly bool vertical;
        private readonly bool secondary;
        private string title = "";
        private double minimum = double.NaN;
        private double maximum = double.NaN;
        private double intervalOffset;
        private AxisEnabled enabled;

        /// <summary>The range shown, and the pixels it spans (Start for Low, End for High).</summary>
        internal double Low;
        internal double High = 1;
        internal float Start;
        internal float End = 1;
        internal readonly List<KeyValuePair<double, string>> Labels = new List<KeyValuePair<double, string>>();

        internal Axis(ChartArea area, bool vertical, bool secondary)
        {
            this.area = area;
            this.vertical = vertical;
            this.secondary = secondary;
            MajorGrid = new Grid(this, true);
            MinorGrid = new Grid(this, false);
            MajorTickMark = new TickMark(this);
            LabelStyle = new LabelStyle(this);
            ScaleView = new AxisScaleView(this);
            CustomLabels = new CustomLabelsCollection(this);
        }

        public Grid MajorGrid { get; }

        public Grid MinorGrid { get; }

        public TickMark MajorTickMark { get; }

        public LabelStyle LabelStyle { get; }

        public AxisScaleView ScaleView { get; }

        public CustomLabelsCollection CustomLabels { get; }

        public string Title
        {
            get { return title; }
            set { title = value ?? ""; Changed(); }
        }

        public double Minimum
        {
            get { return minimum; }
            set { minimum = value; Changed(); }
        }

        public double Maximum
        {
            get { return maximum; }
            set { maximum = value; Changed(); }
        }

        /// <summary>
        /// When not 0, the first label sits this far above Minimum instead of on a whole step.
        /// </summary>
        public double IntervalOffset
        {
            get { return intervalOffset; }
            set { intervalOffset = value; Changed(); }
        }

        /// <summary>
        /// AxisEnabled.False hides the axis; the default (0) shows it when it is in use.
        /// </summary>
        public AxisEnabled Enabled
        {
            get { return enabled; }
            set { enabled = value; Changed(); }
        }

        public double PixelPositionToValue(double position)
        {
            area.Refresh();
            return Low + (position - Start) / (End - Start) * (High - Low);
        }

        public double ValueToPixelPosition(double axisValue)
        {
            area.Refresh();
            return ToPixel(axisValue);
        }

        internal void Changed()
        {
            area.Changed();
        }

        internal void Refresh()
        {
            area.Refresh();
        }

        /// <summary>
        /// The pixel of a value, kept within a range the graphics library can draw.
        /// </summary>
        internal float ToPixel(double value)
        {
            double pixel = Start + (value - Low) / (High - Low) * (End - Start);
            return (float)Math.Max(-1e5, Math.Min(1e5, pixel));
        }

        /// <summary>
        /// Sets the range shown: the zoomed view, else Minimum/Maximum, else the finite values (with zero for bars).
        /// </summary>
        internal void Fit(IEnumerable<double> values, bool withZero)
        {
            if (ScaleView.Start < ScaleView.End)
            {
                Low = ScaleView.Start;
                High = ScaleView.End;
                return;
            }
            List<double> finite = values.Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).ToList();
            if (withZero)
            {
                finite.Add(0);
            }
            Low = !double.IsNaN(minimum) ? minimum : finite.Count > 0 ? finite.Min() : 0;
            High = !double.IsNaN(maximum) ? maximum : finite.Count > 0 ? finite.Max() : Low + 1;
            if (!(High > Low))
            {
                High = Low + 1;
            }
        }

        /// <summary>
        /// Sets the pixels the range spans and the labels along it, at a step wide enough for the labels.
        /// </summary>
        internal void Place(float start, float end, Font font)
        {
            Start = start;
            End = end;
            Labels.Clear();
            if (!LabelStyle.Enabled)
            {
                return;
            }
            if (CustomLabels.Items.Count > 0)
            {
                Labels.AddRange(CustomLabels.Items.Where(label => label.Key >= Low && label.Key <= High));
                return;
            }
            float length = Math.Abs(end - start);
            double step = NiceStep((High - Low) / Math.Max(1, length / (vertical ? 40 : 80)));
            while (true)
            {
                double first = intervalOffset != 0 ? Low + intervalOffset : Math.Ceiling(Low / step) * step;
                string format = LabelStyle.Format.Length > 0 ? LabelStyle.Format : "G10";
                Labels.Clear();
                for (int k = 0; first + k * step <= High + step * 1e-9; k++)
                {
                    double value = first + k * step;
                    if (Math.Abs(value) < step * 1e-9)
                    {
                        value = 0;
                    }
                    Labels.Add(new KeyValuePair<double, string>(value, value.ToString(format)));
                }
                float room = (float)(step / (High - Low) * length);
                float need = vertical ? font.Height + 2 : Labels.Select(label => TextRenderer.MeasureText(label.Value, font).Width).DefaultIfEmpty(0).Max() + 12;
                if (room >= need || Labels.Count < 2)
                {
                    return;
                }
                step = NiceStep(step * 1.5);
            }
        }

        /// <summary>
        /// The height of the title block along the axis: the title wraps onto more lines when longer than the axis.
        /// </summary>
        internal int TitleHeight(Font font, int length)
        {
            return title.Length == 0 ? 0 : TextRenderer.MeasureText(title, font, new Size(Math.Max(1, length), 0), TextFormatFlags.WordBreak).Height + 4;
        }

        internal int LabelWidth(Font font)
        {
            return Labels.Count == 0 ? 0 : Labels.Max(label => TextRenderer.MeasureText(label.Value, font).Width);
        }

        internal void Draw(Graphics g, Rectangle plot, Rectangle box, Font font)
        {
            if (enabled == AxisEnabled.False)
            {
                return;
            }
            float inside = MajorTickMark.TickMarkStyle == TickMarkStyle.AcrossAxis ? 4 : 0;
            if (vertical)
            {
                float x = secondary ? plot.Right : plot.Left;
                float outward = secondary ? 1 : -1;
                foreach (KeyValuePair<double, string> label in Labels)
                {
                    float y = ToPixel(label.Key);
                    if (MajorGrid.Enabled && !secondary)
                    {
                        g.DrawLine(Pens.LightGray, plot.Left, y, plot.Right, y);
                    }
                    g.DrawLine(Pens.Black, x - outward * inside, y, x + outward * 4, y);
                    SizeF size = g.MeasureString(label.Value, font);
                    g.DrawString(label.Value, font, Brushes.Black, secondary ? x + 6 : x - 6 - size.Width, y - size.Height / 2);
                }
                g.DrawLine(Pens.Black, x, plot.Top, x, plot.Bottom);
                if (title.Length > 0 && !secondary)
                {
                    GraphicsState state = g.Save();
                    g.TranslateTransform(box.Left + 2, plot.Bottom);
                    g.RotateTransform(-90);
                    using (StringFormat centred = new StringFormat { Alignment = StringAlignment.Center })
                    {
                        g.DrawString(title, font, Brushes.Black, new RectangleF(0, 0, plot.Height, TitleHeight(font, plot.Height)), centred);
                    }
                    g.Restore(state);
                }
            }
            else
            {
                float y = secondary ? plot.Top : plot.Bottom;
                foreach (KeyValuePair<double, string> label in Labels)
                {
                    float x = ToPixel(label.Key);
                    if (MajorGrid.Enabled && !secondary)
                    {
                        g.DrawLine(Pens.LightGray, x, plot.Top, x, plot.Bottom);
                    }
                    g.DrawLine(Pens.Black, x, y - inside, x, y + 4);
                    g.DrawString(label.Value, font, Brushes.Black, x - g.MeasureString(label.Value, font).Width / 2, y + 5);
                }
                g.DrawLine(Pens.Black, plot.Left, y, plot.Right, y);
                if (title.Length > 0 && !secondary)
                {
                    g.DrawString(title, font, Brushes.Black, (plot.Left + plot.Right - g.MeasureString(title, font).Width) / 2, y + 7 + (Labels.Count > 0 ? font.Height : 0));
                }
            }
        }

        /// <summary>
        /// The smallest of 1, 2 or 5 times a power of ten that is at least raw.
        /// </summary>
        private static double NiceStep(double raw)
        {
            double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / power;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * power;
        }
    }

    public class Grid
    {
        private readonly Axis axis;
        private bool enabled;

        internal Grid(Axis axis, bool enabled)
        {
            this.axis = axis;
            this.enabled = enabled;
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; axis.Changed(); }
        }
    }

    public class TickMark
    {
        private readonly Axis axis;
        private TickMarkStyle tickMarkStyle;

        internal TickMark(Axis axis)
        {
            this.axis = axis;
        }

        /// <summary>
        /// AcrossAxis draws ticks on both sides of the axis line; the default only outside.
        /// </summary>
        public TickMarkStyle TickMarkStyle
        {
            get { return tickMarkStyle; }
            set { tickMarkStyle = value; axis.Changed(); }
        }
    }

    public class LabelStyle
    {
        private readonly Axis axis;
        private string format = "";
        private bool enabled = true;

        internal LabelStyle(Axis axis)
        {
            this.axis = axis;
        }

        /// <summary>
        /// A .NET numeric format string for the axis labels.
        /// </summary>
        public string Format
        {
            get { return format; }
            set { format = value ?? ""; axis.Changed(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; axis.Changed(); }
        }
    }

    /// <summary>
    /// The part of an axis' range in view; the whole range until Zoom is called.
    /// </summary>
    public class AxisScaleView
    {
        private readonly Axis axis;
        internal double Start = double.NaN;
        internal double End = double.NaN;

        internal AxisScaleView(Axis axis)
        {
            this.axis = axis;
        }

        public bool Zoomable { get; set; } = true;

        public double ViewMinimum
        {
            get { axis.Refresh(); return axis.Low; }
        }

        public double ViewMaximum
        {
            get { axis.Refresh(); return axis.High; }
        }

        public void Zoom(double viewStart, double viewEnd)
        {
            Start = viewStart;
            End = viewEnd;
            axis.Changed();
        }
    }

    /// <summary>
    /// Texts shown instead of the numbers, each centred on its range of the axis.
    /// </summary>
    public class CustomLabelsCollection
    {
        private readonly Axis axis;
        internal readonly List<KeyValuePair<double, string>> Items = new List<KeyValuePair<double, string>>();

        internal CustomLabelsCollection(Axis axis)
        {
            this.axis = axis;
        }

        public void Add(double fromPosition, double toPosition, string text)
        {
            Items.Add(new KeyValuePair<double, string>((fromPosition + toPosition) / 2, text));
            axis.Changed();
        }

        public void Clear()
        {
            Items.Clear();
            axis.Changed();
        }
    }
}
