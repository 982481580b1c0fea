// Stand-in for Telerik Reporting (Telerik.Reporting.Chart, Telerik.Reporting.Processing.Chart,
// Telerik.Reporting.Charting, Telerik.Reporting.Charting.Styles), written from its callers: the chart members that
// 006_reportlib's R1.InitializeComponent sets. Appearance objects are created up front so that designer chains
// like chart.PlotArea.XAxis.AxisLabel.Appearance.RotationAngle = x never meet a null. ChartRenderer.cs draws it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using Telerik.Reporting.Charting;
using Telerik.Reporting.Charting.Styles;

namespace Telerik.Reporting
{
    public class Chart : ReportItem
    {
        public ChartElementAppearance Appearance { get; } = new ChartElementAppearance();
        public float BitmapResolution { get; set; } = 96f;
        public ChartTitle ChartTitle { get; } = new ChartTitle();
        /// <summary>Kept for the designer; the stand-in always draws PNG (libgdiplus cannot encode EMF).</summary>
        public ImageFormat ImageFormat { get; set; } = ImageFormat.Png;
        public ChartLegend Legend { get; } = new ChartLegend();
        public ChartPlotArea PlotArea { get; } = new ChartPlotArea();
        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();
        public ChartSeriesOrientation SeriesOrientation { get; set; } = ChartSeriesOrientation.Vertical;
        public string SeriesPalette { get; set; }

        /// <summary>Raised when the chart is processed; the sender is a Processing.Chart whose DataSource the handler sets.</summary>
        public event EventHandler NeedDataSource;

        internal Processing.Chart Process()
        {
            var item = new Processing.Chart(this);
            NeedDataSource?.Invoke(item, EventArgs.Empty);
            return item;
        }
    }
}

namespace Telerik.Reporting.Processing
{
    /// <summary>The processed chart handed to NeedDataSource.</summary>
    public class Chart
    {
        internal Chart(Telerik.Reporting.Chart definition) { ItemDefinition = definition; }
        public Telerik.Reporting.Chart ItemDefinition { get; }
        public object DataSource { get; set; }
    }
}

namespace Telerik.Reporting.Charting
{
    public enum ChartSeriesOrientation { Horizontal, Vertical }

    public class ChartSeries
    {
        public string Name { get; set; }
        public string DataYColumn { get; set; }
        public SeriesAppearance Appearance { get; } = new SeriesAppearance();
    }

    public class ChartSeriesCollection : Collection<ChartSeries> { public void AddRange(ChartSeries[] series) { foreach (var s in series) Add(s); } }

    public class SeriesAppearance
    {
        public TextAppearance TextAppearance { get; } = new TextAppearance();
        public FillStyle FillStyle { get; } = new FillStyle();
    }
    /// <summary>MainColor is the bar colour; empty means the palette's.</summary>
    public class FillStyle { public Color MainColor { get; set; } }
    public class TextProperties { public Color Color { get; set; } = Color.Black; public Font Font { get; set; } }
    public class TextAppearance
    {
        public TextProperties TextProperties { get; } = new TextProperties();
        public float RotationAngle { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class TextBlock { public string Text { get; set; } public TextAppearance Appearance { get; } = new TextAppearance(); }

    /// <summary>The appearance shared by the chart, its title, legend and plot area.</summary>
    public class ChartElementAppearance
    {
        public Corners Corners { get; set; } = new Corners();
        public ChartDimensions Dimensions { get; } = new ChartDimensions();
        public ChartBorder Border { get; } = new ChartBorder();
        public ChartPosition Position { get; } = new ChartPosition();
        public string SeriesPalette { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class ChartDimensions { public ChartMargins Margins { get; set; } = new ChartMargins(); }
    public class ChartBorder { public Color Color { get; set; } = Color.Gray; }
    public class ChartPosition { public AlignedPositions AlignedPosition { get; set; } = AlignedPositions.Right; }
    public class ChartTitle { public ChartElementAppearance Appearance { get; } = new ChartElementAppearance(); public TextBlock TextBlock { get; } = new TextBlock(); }
    public class ChartLegend { public ChartElementAppearance Appearance { get; } = new ChartElementAppearance(); }
    public class ChartEmptySeriesMessage
    {
        public bool Visible { get; set; } = true;
        public ChartElementAppearance Appearance { get; } = new ChartElementAppearance();
        public TextBlock TextBlock { get; } = new TextBlock { Text = "There is no or empty series" };
    }
    public class ChartPlotArea
    {
        public ChartElementAppearance Appearance { get; } = new ChartElementAppearance();
        public ChartEmptySeriesMessage EmptySeriesMessage { get; } = new ChartEmptySeriesMessage();
        public ChartAxis XAxis { get; } = new ChartAxis();
        public ChartAxis YAxis { get; } = new ChartAxis();
        public ChartAxis YAxis2 { get; } = new ChartAxis();
    }
    public class ChartAxisAppearance { public ChartValueFormat ValueFormat { get; set; } }
    public class ChartAxisLabel { public TextAppearance Appearance { get; } = new TextAppearance(); public TextBlock TextBlock { get; } = new TextBlock(); }

    public class ChartAxis
    {
        public ChartAxisAppearance Appearance { get; } = new ChartAxisAppearance();
        /// <summary>When true (the default) the value range comes from the data, not MinValue/MaxValue/Step.</summary>
        public bool AutoScale { get; set; } = true;
        public ChartAxisLabel AxisLabel { get; } = new ChartAxisLabel();
        /// <summary>The column whose values label the categories (x axis).</summary>
        public string DataLabelsColumn { get; set; }
        public bool IsZeroBased { get; set; } = true;
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public double Step { get; set; }
        public ChartAxisVisibleValues VisibleValues { get; set; }
    }
}

namespace Telerik.Reporting.Charting.Styles
{
    public enum CornerType { Rectangle, Round, Cut }

    public class Corners
    {
        public CornerType BottomLeft { get; set; }
        public CornerType BottomRight { get; set; }
        public CornerType TopLeft { get; set; }
        public CornerType TopRight { get; set; }
        public int RoundSize { get; set; } = 5;
    }

    public enum UnitType { Pixel, Percentage }

    /// <summary>A chart length: pixels, or a percentage of the chart's size. A class, serializable and convertible
    /// from strings such as "4%" or "10px", because designers store it in .resx files.</summary>
    [Serializable]
    [TypeConverter(typeof(UnitConverter))]
    public class Unit
    {
        public Unit() { }
        public Unit(double value, UnitType type) { Value = value; Type = type; }
        public double Value { get; set; }
        public UnitType Type { get; set; }

        public static Unit Parse(string text)
        {
            string s = (text ?? "").Trim();
            var type = s.EndsWith("%") ? UnitType.Percentage : UnitType.Pixel;
            s = s.TrimEnd('%');
            if (s.EndsWith("px", StringComparison.OrdinalIgnoreCase)) s = s.Substring(0, s.Length - 2);
            return new Unit(s.Length == 0 ? 0 : double.Parse(s, CultureInfo.InvariantCulture), type);
        }

        public Unit Clone() => new Unit(Value, Type);

        /// <summary>The length in pixels, a percentage being taken of <paramref name="total"/>.</summary>
        internal double ToPixels(double total) => Type == UnitType.Percentage ? Value * total / 100 : Value;

        public override string ToString() =>
            Value.ToString(CultureInfo.InvariantCulture) + (Type == UnitType.Percentage ? "%" : "px");
    }

    internal sealed class UnitConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            value is string s ? Unit.Parse(s) : base.ConvertFrom(context, culture, value);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
            destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) =>
            destinationType == typeof(string) && value is Unit u ? u.ToString() : base.ConvertTo(context, culture, value, destinationType);
    }

    public class ChartMargins
    {
        public Unit Bottom { get; set; }
        public Unit Left { get; set; }
        public Unit Right { get; set; }
        public Unit Top { get; set; }
    }

    public class ChartMarginsTitle : ChartMargins { }
    public enum AlignedPositions { None, Center, Top, Bottom, Left, Right, TopLeft, TopRight, BottomLeft, BottomRight }
    public enum ChartValueFormat { None, General, Number, Currency, Percent, Scientific, ShortDate, LongDate, ShortTime, LongTime }
    public enum ChartAxisVisibleValues { All, Positive, Negative, MinMax }
}
