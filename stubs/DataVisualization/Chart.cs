// Stand-in for the MS Chart control (System.Windows.Forms.DataVisualization.Charting), whose Mono
// assembly is an empty shell. The chart keeps the areas, series, legends and titles it is given,
// draws them plainly (axes, markers, lines, bars, labels, a text legend) and finds the data point
// under a pixel.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using ChartSeries = System.Windows.Forms.DataVisualization.Charting.Series;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A chart control: one or more chart areas with their series, titles on top, a legend on the right.
    /// </summary>
    public class Chart : Control, ISupportInitialize
    {
        /// <summary>Pixels around a marker or line that still count as a hit.</summary>
        private const int Tolerance = 3;

        private static readonly Color[] PlainColors = { Color.SteelBlue, Color.DarkOrange, Color.ForestGreen, Color.Firebrick, Color.SlateBlue, Color.Goldenrod };
        private static readonly Color[] EarthColors = { Color.SaddleBrown, Color.DarkGoldenrod, Color.Olive, Color.Chocolate, Color.Sienna, Color.Peru };
        private static readonly Color[] SeaColors = { Color.SeaGreen, Color.LightSeaGreen, Color.MediumSeaGreen, Color.Teal, Color.DarkSeaGreen, Color.CadetBlue };

        private ChartColorPalette palette;
        private Rectangle legendBox;
        private readonly List<ChartSeries> legendItems = new List<ChartSeries>();

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
            Legends = new LegendCollection(this);
            Titles = new TitleCollection(this);
            Annotations = new AnnotationCollection();
        }

        public ChartAreaCollection ChartAreas { get; }

        public SeriesCollection Series { get; }

        public LegendCollection Legends { get; }

        public TitleCollection Titles { get; }

        public AnnotationCollection Annotations { get; }

        /// <summary>
        /// Colours for series that have none of their own.
        /// </summary>
        public ChartColorPalette Palette
        {
            get { return palette; }
            set { palette = value; Invalidate(); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// The data point under the pixel. Off the points, a chart area (plot, axes) or the legend gives
        /// ChartElementType.Nothing with PointIndex -1, anywhere else PointIndex 0.
        /// </summary>
        public HitTestResult HitTest(int x, int y)
        {
            return Find(x, y, false, true);
        }

        /// <summary>
        /// The data point under the pixel (DataPoint is the only element asked for), or
        /// ChartElementType.Nothing with PointIndex 0.
        /// </summary>
        public HitTestResult HitTest(int x, int y, ChartElementType requestedElement)
        {
            return Find(x, y, false, false);
        }

        /// <summary>
        /// One result per requested element; with ignoreTransparent, fully transparent bars are not hit.
        /// </summary>
        public HitTestResult[] HitTest(int x, int y, bool ignoreTransparent, params ChartElementType[] requestedElement)
        {
            return requestedElement.Select(element => Find(x, y, ignoreTransparent, false)).ToArray();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Arrange();
            Graphics g = e.Graphics;
            float top = 6;
            foreach (Title title in Titles.Items)
            {
                SizeF size = g.MeasureString(title.Text, Font);
                g.DrawString(title.Text, Font, Brushes.Black, (ClientSize.Width - size.Width) / 2, top);
                top += Font.Height + 4;
            }
            foreach (ChartArea area in ChartAreas.Items)
            {
                DrawArea(g, area);
            }
            float y = legendBox.Top;
            foreach (ChartSeries s in legendItems)
            {
                using (SolidBrush brush = new SolidBrush(ColorOf(s)))
                {
                    g.FillRectangle(brush, legendBox.Left, y + 3, 14, 8);
                }
                SizeF size = g.MeasureString(s.Name, Font, legendBox.Width - 20);
                g.DrawString(s.Name, Font, Brushes.Black, new RectangleF(legendBox.Left + 20, y, legendBox.Width - 20, size.Height));
                y += size.Height + 4;
            }
        }

        /// <summary>
        /// Lays out titles, legend and chart areas for the current size and data, so painting,
        /// hit testing and the axis conversions agree.
        /// </summary>
        internal void Arrange()
        {
            Rectangle r = Rectangle.Inflate(ClientRectangle, -6, -6);
            int titles = Titles.Items.Count * (Font.Height + 4);
            r = new Rectangle(r.Left, r.Top + titles, r.Width, Math.Max(1, r.Height - titles));
            legendItems.Clear();
            if (Legends.Items.Count > 0 && Legends.Items[0].Enabled)
            {
                legendItems.AddRange(Series.Items.Where(s => s.IsVisibleInLegend));
            }
            legendBox = Rectangle.Empty;
            if (legendItems.Count > 0)
            {
                int width = Math.Min(r.Width / 3, legendItems.Max(s => TextRenderer.MeasureText(s.Name, Font).Width) + 26);
                legendBox = new Rectangle(r.Right - width, r.Top + 10, width, r.Height);
                r.Width = Math.Max(1, r.Width - width - 6);
            }
            int count = ChartAreas.Items.Count;
            for (int i = 0; i < count; i++)
            {
                ChartArea area = ChartAreas.Items[i];
                area.Arrange(new Rectangle(r.Left, r.Top + r.Height * i / count, r.Width, r.Height / count), Font, SeriesIn(area));
            }
        }

        /// <summary>
        /// The series drawn in an area: those naming it, and those naming no known area go to the first.
        /// </summary>
        private List<ChartSeries> SeriesIn(ChartArea area)
        {
            return Series.Items.Where(s => (ChartAreas.Items.FirstOrDefault(a => a.Name == s.ChartArea) ?? ChartAreas.Items[0]) == area).ToList();
        }

        /// <summary>
        /// The series' own colour, else the palette's colour for its place in the chart.
        /// </summary>
        private Color ColorOf(ChartSeries s)
        {
            if (!s.Color.IsEmpty)
            {
                return s.Color;
            }
            Color[] colors = palette == ChartColorPalette.EarthTones ? EarthColors : palette == ChartColorPalette.SeaGreen ? SeaColors : PlainColors;
            return colors[Math.Max(0, Series.Items.IndexOf(s)) % colors.Length];
        }

        private void DrawArea(Graphics g, ChartArea area)
        {
            area.Draw(g, Font);
            List<ChartSeries> list = SeriesIn(area);
            List<PointF[]> located = list.Select(s => s.Points.Items.Select(p => area.Locate(s, p)).ToArray()).ToList();
            g.SetClip(area.Plot);
            for (int k = 0; k < list.Count; k++)
            {
                ChartSeries s = list[k];
                Color shade = ColorOf(s);
                List<DataPoint> points = s.Points.Items;
                PointF[] at = located[k];
                if (s.ChartType == SeriesChartType.Column)
                {
                    float half = area.ColumnHalfWidth(s);
                    foreach (DataPoint p in points)
                    {
                        using (SolidBrush brush = new SolidBrush(p.Color.IsEmpty ? shade : p.Color))
                        {
                            RectangleF bar = area.BarOf(s, p, half);
                            if (!float.IsNaN(bar.X + bar.Y))
                            {
                                g.FillRectangle(brush, bar);
                            }
                        }
                    }
                }
                if (s.ChartType == SeriesChartType.Line || s.ChartType == SeriesChartType.Area)
                {
                    using (Pen pen = new Pen(shade, s.BorderWidth))
                    {
                        for (int i = 1; i < at.Length; i++)
                        {
                            if (!float.IsNaN(at[i - 1].X + at[i - 1].Y + at[i].X + at[i].Y))
                            {
                                g.DrawLine(pen, at[i - 1], at[i]);
                            }
                        }
                    }
                }
            }
            // Markers of points inside the plot are drawn whole, even where they reach past its edge.
            g.SetClip(area.Box);
            RectangleF inside = RectangleF.Inflate(area.Plot, 1, 1);
            for (int k = 0; k < list.Count; k++)
            {
                ChartSeries s = list[k];
                Color shade = ColorOf(s);
                List<DataPoint> points = s.Points.Items;
                PointF[] at = located[k];
                for (int i = 0; i < at.Length; i++)
                {
                    float size = s.MarkerSizeOf(points[i]);
                    if (s.MarkerOf(points[i]) == MarkerStyle.Circle && size > 0 && inside.Contains(at[i]))
                    {
                        using (SolidBrush brush = new SolidBrush(s.MarkerColorOf(points[i], shade)))
                        {
                            g.FillEllipse(brush, at[i].X - size / 2, at[i].Y - size / 2, size, size);
                        }
                    }
                }
            }
            g.ResetClip();
            // Labels go above their points; one that would cover a label already drawn goes up above
            // that label, so that every label stays readable.
            List<RectangleF> taken = new List<RectangleF>();
            for (int k = 0; k < list.Count; k++)
            {
                ChartSeries s = list[k];
                for (int i = 0; i < s.Points.Items.Count; i++)
                {
                    DataPoint p = s.Points.Items[i];
                    if (string.IsNullOrEmpty(p.Label))
                    {
                        continue;
                    }
                    PointF at = located[k][i];
                    if (s.ChartType == SeriesChartType.Column)
                    {
                        at.Y = area.BarOf(s, p, 0).Top;
                    }
                    SizeF size = g.MeasureString(p.Label, p.Font);
                    float x = Math.Max(0, Math.Min(ClientSize.Width - size.Width, at.X - size.Width / 2));
                    float half = s.MarkerSizeOf(p) / 2f;
                    RectangleF box = new RectangleF(x, Math.Max(0, at.Y - half - size.Height - 1), size.Width, size.Height);
                    for (int tries = 0; tries < 20 && taken.Any(r => r.IntersectsWith(box)); tries++)
                    {
                        box.Y = Math.Max(0, taken.Where(r => r.IntersectsWith(box)).Min(r => r.Top) - size.Height);
                    }
                    taken.Add(box);
                    using (SolidBrush brush = new SolidBrush(p.LabelForeColor))
                    {
                        g.DrawString(p.Label, p.Font, brush, box.X, box.Y);
                    }
                }
            }
        }

        private HitTestResult Find(int x, int y, bool ignoreTransparent, bool areas)
        {
            Arrange();
            for (int k = ChartAreas.Items.Count - 1; k >= 0; k--)
            {
                ChartArea area = ChartAreas.Items[k];
                if (Rectangle.Inflate(area.Plot, Tolerance, Tolerance).Contains(x, y))
                {
                    List<ChartSeries> list = SeriesIn(area);
                    for (int j = list.Count - 1; j >= 0; j--)
                    {
                        int index = PointAt(area, list[j], x, y, ignoreTransparent);
                        if (index >= 0)
                        {
                            return new HitTestResult(ChartElementType.DataPoint, list[j], index, area, list[j].Points[index]);
                        }
                    }
                }
                if (areas && area.Box.Contains(x, y))
                {
                    return new HitTestResult(ChartElementType.Nothing, null, -1, area, null);
                }
            }
            if (areas && legendBox.Contains(x, y))
            {
                return new HitTestResult(ChartElementType.Nothing, null, -1, null, null);
            }
            return new HitTestResult(ChartElementType.Nothing, null, 0, null, null);
        }

        /// <summary>
        /// Index of the topmost point of the series drawn at (x, y): its marker, for lines the half
        /// segments on either side of it, for columns its bar; -1 if none.
        /// </summary>
        private static int PointAt(ChartArea area, ChartSeries s, float x, float y, bool ignoreTransparent)
        {
            List<DataPoint> points = s.Points.Items;
            PointF[] at = points.Select(p => area.Locate(s, p)).ToArray();
            for (int i = at.Length - 1; i >= 0; i--)
            {
                float reach = (s.MarkerOf(points[i]) == MarkerStyle.Circle ? s.MarkerSizeOf(points[i]) / 2f : 0) + Tolerance;
                float dx = at[i].X - x, dy = at[i].Y - y;
                if (dx * dx + dy * dy <= reach * reach)
                {
                    return i;
                }
            }
            if (s.ChartType == SeriesChartType.Line || s.ChartType == SeriesChartType.Area)
            {
                float reach = s.BorderWidth / 2f + Tolerance;
                for (int i = at.Length - 2; i >= 0; i--)
                {
                    float t = Along(at[i], at[i + 1], x, y, reach);
                    if (!float.IsNaN(t))
                    {
                        return t < 0.5f ? i : i + 1;
                    }
                }
            }
            if (s.ChartType == SeriesChartType.Column)
            {
                float half = area.ColumnHalfWidth(s);
                for (int i = points.Count - 1; i >= 0; i--)
                {
                    Color c = points[i].Color;
                    if (!(ignoreTransparent && !c.IsEmpty && c.A == 0) && area.BarOf(s, points[i], half).Contains(x, y))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Where along segment a-b (0 to 1) the pixel lies if it is within reach of it, else NaN.
        /// </summary>
        private static float Along(PointF a, PointF b, float x, float y, float reach)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float length = dx * dx + dy * dy;
            float t = length > 0 ? Math.Max(0, Math.Min(1, ((x - a.X) * dx + (y - a.Y) * dy) / length)) : 0;
            float ex = a.X + t * dx - x, ey = a.Y + t * dy - y;
            return ex * ex + ey * ey <= reach * reach ? t : float.NaN;
        }
    }
}
