// Stand-in for the MS Chart control's series and data points: they keep what the code sets, fall
// back to the series for unset point styles, and repaint their chart when changed.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A named set of data points drawn one way (a Column chart unless told otherwise).
    /// </summary>
    public class Series
    {
        private string name;
        private SeriesChartType chartType = SeriesChartType.Column;
        private string chartArea = "";
        private Color color = Color.Empty;
        private MarkerStyle? markerStyle;
        private int markerSize = 5;
        private Color markerColor = Color.Empty;
        private int borderWidth = 1;
        private bool isVisibleInLegend = true;
        private AxisType yAxisType;
        internal Chart Chart;

        public Series() : this("")
        {
        }

        public Series(string name)
        {
            this.name = name;
            Points = new DataPointCollection(this);
            SmartLabelStyle = new SmartLabelStyle();
        }

        public string Name
        {
            get { return name; }
            set { name = value; Changed(); }
        }

        public SeriesChartType ChartType
        {
            get { return chartType; }
            set { chartType = value; Changed(); }
        }

        /// <summary>
        /// Name of the chart area to draw in; empty or unknown means the first.
        /// </summary>
        public string ChartArea
        {
            get { return chartArea; }
            set { chartArea = value ?? ""; Changed(); }
        }

        /// <summary>
        /// Name of the legend to list the series in (the chart shows its first legend).
        /// </summary>
        public string Legend { get; set; } = "";

        public DataPointCollection Points { get; }

        public int YValuesPerPoint { get; set; } = 1;

        /// <summary>
        /// The series colour; Color.Empty takes one from the chart's palette.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; Changed(); }
        }

        public MarkerStyle MarkerStyle
        {
            get { return markerStyle ?? MarkerStyle.None; }
            set { markerStyle = value; Changed(); }
        }

        public int MarkerSize
        {
            get { return markerSize; }
            set { markerSize = value; Changed(); }
        }

        public Color MarkerColor
        {
            get { return markerColor; }
            set { markerColor = value; Changed(); }
        }

        /// <summary>
        /// Line width in pixels.
        /// </summary>
        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; Changed(); }
        }

        public bool IsVisibleInLegend
        {
            get { return isVisibleInLegend; }
            set { isVisibleInLegend = value; Changed(); }
        }

        /// <summary>
        /// AxisType.Secondary plots the values against the area's AxisY2.
        /// </summary>
        public AxisType YAxisType
        {
            get { return yAxisType; }
            set { yAxisType = value; Changed(); }
        }

        public SmartLabelStyle SmartLabelStyle { get; }

        internal void Changed()
        {
            Chart?.Invalidate();
        }

        /// <summary>
        /// The point's marker, else the series', else a circle for Point charts.
        /// </summary>
        internal MarkerStyle MarkerOf(DataPoint p)
        {
            return p.markerStyle ?? markerStyle ?? (chartType == SeriesChartType.Point || chartType == SeriesChartType.ErrorBar ? MarkerStyle.Circle : MarkerStyle.None);
        }

        internal int MarkerSizeOf(DataPoint p)
        {
            return p.markerSize ?? markerSize;
        }

        internal Color MarkerColorOf(DataPoint p, Color shade)
        {
            return !p.markerColor.IsEmpty ? p.markerColor : !markerColor.IsEmpty ? markerColor : !p.color.IsEmpty ? p.color : shade;
        }
    }

    /// <summary>
    /// One X value with its Y values, and how it is drawn and labelled.
    /// </summary>
    public class DataPoint
    {
        private static readonly Font DefaultFont = new Font("Microsoft Sans Serif", 8f);
        internal Color color = Color.Empty;
        internal MarkerStyle? markerStyle;
        internal int? markerSize;
        internal Color markerColor = Color.Empty;
        private string label = "";
        private Font font;
        private Color labelForeColor = Color.Black;
        internal Series Owner;

        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        /// <summary>
        /// yValues is a comma separated list, e.g. "3,0".
        /// </summary>
        public DataPoint(double xValue, string yValues)
        {
            XValue = xValue;
            YValues = yValues.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        public double XValue { get; }

        public double[] YValues { get; }

        public string AxisLabel { get; set; } = "";

        /// <summary>
        /// The point's colour, else its series' colour.
        /// </summary>
        public Color Color
        {
            get { return color.IsEmpty && Owner != null ? Owner.Color : color; }
            set { color = value; Changed(); }
        }

        public MarkerStyle MarkerStyle
        {
            get { return Owner != null ? Owner.MarkerOf(this) : markerStyle ?? MarkerStyle.None; }
            set { markerStyle = value; Changed(); }
        }

        public int MarkerSize
        {
            get { return Owner != null ? Owner.MarkerSizeOf(this) : markerSize ?? 5; }
            set { markerSize = value; Changed(); }
        }

        public Color MarkerColor
        {
            get { return markerColor; }
            set { markerColor = value; Changed(); }
        }

        /// <summary>
        /// Text drawn above the point; empty for none.
        /// </summary>
        public string Label
        {
            get { return label; }
            set { label = value; Changed(); }
        }

        /// <summary>
        /// The label font, 8 pt sans serif until set.
        /// </summary>
        public Font Font
        {
            get { return font ?? DefaultFont; }
            set { font = value; Changed(); }
        }

        public Color LabelForeColor
        {
            get { return labelForeColor; }
            set { labelForeColor = value; Changed(); }
        }

        private void Changed()
        {
            Owner?.Changed();
        }
    }

    /// <summary>
    /// The points of a series, in the order added.
    /// </summary>
    public class DataPointCollection : ICollection<DataPoint>
    {
        private readonly Series series;
        internal readonly List<DataPoint> Items = new List<DataPoint>();

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        public DataPoint this[int index]
        {
            get { return Items[index]; }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        bool ICollection<DataPoint>.IsReadOnly
        {
            get { return false; }
        }

        public void Add(DataPoint item)
        {
            item.Owner = series;
            Items.Add(item);
            series.Changed();
        }

        /// <summary>
        /// Appends a point with one Y value and returns its index.
        /// </summary>
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Items.Count - 1;
        }

        void ICollection<DataPoint>.Clear()
        {
            Items.Clear();
            series.Changed();
        }

        bool ICollection<DataPoint>.Contains(DataPoint item)
        {
            return Items.Contains(item);
        }

        void ICollection<DataPoint>.CopyTo(DataPoint[] array, int arrayIndex)
        {
            Items.CopyTo(array, arrayIndex);
        }

        bool ICollection<DataPoint>.Remove(DataPoint item)
        {
            series.Changed();
            return Items.Remove(item);
        }

        IEnumerator<DataPoint> IEnumerable<DataPoint>.GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    /// <summary>
    /// Label placement settings; stored only, labels are drawn plainly above their points.
    /// </summary>
    public class SmartLabelStyle
    {
        internal SmartLabelStyle()
        {
        }

        public bool IsMarkerOverlappingAllowed { get; set; }

        public LabelOutsidePlotAreaStyle AllowOutsidePlotArea { get; set; }

        public bool IsOverlappedHidden { get; set; } = true;

        public Color CalloutBackColor { get; set; }

        public LabelCalloutStyle CalloutStyle { get; set; }

        public double MaxMovingDistance { get; set; }
    }
}
