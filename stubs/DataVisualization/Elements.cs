// Stand-in for the MS Chart control's collections, legends, titles, hit-test results and enums:
// live lists in the order of Add, and only the enum values the program uses.
using System.Collections.Generic;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Collections of areas, series, legends and titles that keep their elements in the order of
    /// Add, give each added element its Chart and ask the chart to redraw. Added names are not
    /// checked here, unlike MS Chart, which throws when an element's name is already in the
    /// collection.
    /// </summary>
    public class ChartAreaCollection
    {
        private readonly Chart chart;
        internal readonly List<ChartArea> Items = new List<ChartArea>();

        internal ChartAreaCollection(Chart chart)
        {
            this.chart = chart;
        }

        public ChartArea this[int index]
        {
            get { return Items[index]; }
        }

        public void Add(ChartArea item)
        {
            item.Chart = chart;
            Items.Add(item);
            chart.Invalidate();
        }
    }

    public class SeriesCollection
    {
        private readonly Chart chart;
        internal readonly List<Series> Items = new List<Series>();

        internal SeriesCollection(Chart chart)
        {
            this.chart = chart;
        }

        public Series this[int index]
        {
            get { return Items[index]; }
        }

        public void Add(Series item)
        {
            item.Chart = chart;
            Items.Add(item);
            chart.Invalidate();
        }

        public void Clear()
        {
            foreach (Series item in Items)
            {
                item.Chart = null;
            }
            Items.Clear();
            chart.Invalidate();
        }
    }

    public class LegendCollection
    {
        private readonly Chart chart;
        internal readonly List<Legend> Items = new List<Legend>();

        internal LegendCollection(Chart chart)
        {
            this.chart = chart;
        }

        public Legend this[int index]
        {
            get { return Items[index]; }
        }

        public void Add(Legend item)
        {
            item.Chart = chart;
            Items.Add(item);
            chart.Invalidate();
        }
    }

    public class TitleCollection
    {
        private readonly Chart chart;
        internal readonly List<Title> Items = new List<Title>();

        internal TitleCollection(Chart chart)
        {
            this.chart = chart;
        }

        public void Add(Title item)
        {
            item.Chart = chart;
            Items.Add(item);
            chart.Invalidate();
        }

        public void Clear()
        {
            Items.Clear();
            chart.Invalidate();
        }
    }

    /// <summary>
    /// Annotations; the program only clears them and never adds one.
    /// </summary>
    public class AnnotationCollection
    {
        internal AnnotationCollection()
        {
        }

        /// <summary>
        /// This does nothing here, unlike MS Chart, which removes every annotation; this stub's
        /// collection has no way to hold one.
        /// </summary>
        public void Clear()
        {
        }
    }

    /// <summary>
    /// The legend: a list of the chart's series names, drawn on the right.
    /// </summary>
    public class Legend
    {
        private bool enabled = true;
        internal Chart Chart;

        public string Name { get; set; } = "";

        public LegendSeparatorStyle HeaderSeparator { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Chart?.Invalidate(); }
        }
    }

    /// <summary>
    /// A line of text above the chart areas.
    /// </summary>
    public class Title
    {
        private string text = "";
        internal Chart Chart;

        public string Name { get; set; } = "";

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; Chart?.Invalidate(); }
        }
    }

    /// <summary>
    /// What Chart.HitTest found under a pixel.
    /// </summary>
    public class HitTestResult
    {
        internal HitTestResult(ChartElementType chartElementType, Series series, int pointIndex, ChartArea chartArea, object obj)
        {
            ChartElementType = chartElementType;
            Series = series;
            PointIndex = pointIndex;
            ChartArea = chartArea;
            Object = obj;
        }

        public ChartElementType ChartElementType { get; }

        public Series Series { get; }

        public int PointIndex { get; }

        public ChartArea ChartArea { get; }

        /// <summary>The data point hit, or null.</summary>
        public object Object { get; }
    }

    public class TextAnnotation
    {
    }

    public class LineAnnotation
    {
    }

    public class LegendItem
    {
    }

    public class ElementPosition
    {
    }

    public enum LegendCellType
    {
    }

    public enum TextOrientation
    {
    }

    public enum SeriesChartType
    {
        Point = 0,
        Line = 3,
        Column = 10,
        Area = 13,
        ErrorBar = 27
    }

    public enum MarkerStyle
    {
        None = 0,
        Circle = 2
    }

    public enum ChartElementType
    {
        Nothing = 0,
        DataPoint = 16
    }

    public enum ChartColorPalette
    {
        EarthTones = 6,
        SeaGreen = 11
    }

    public enum TickMarkStyle
    {
        AcrossAxis = 3
    }

    public enum LegendSeparatorStyle
    {
        DoubleLine = 3
    }

    public enum AxisType
    {
        Secondary = 1
    }

    public enum AxisEnabled
    {
        False = 2
    }

    public enum LabelOutsidePlotAreaStyle
    {
        Yes = 0
    }

    public enum LabelCalloutStyle
    {
        None = 0
    }
}
