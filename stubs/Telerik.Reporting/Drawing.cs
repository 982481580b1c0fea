// Stand-in for Telerik Reporting (Telerik.Reporting.Drawing), written from its callers: the units, sizes and
// styles that a report's InitializeComponent sets on its sections and items.
using System.Drawing;
using System.Globalization;

namespace Telerik.Reporting.Drawing
{
    public enum UnitType { Pixel, Point, Inch, Mm, Cm }

    /// <summary>A length with its unit, as the designer writes it: new Unit(1D, UnitType.Inch).</summary>
    public struct Unit
    {
        public Unit(double value, UnitType type) { Value = value; Type = type; }
        public double Value { get; }
        public UnitType Type { get; }
        public static Unit Inch(double value) => new Unit(value, UnitType.Inch);

        internal double Inches =>
            Type == UnitType.Cm ? Value / 2.54 : Type == UnitType.Mm ? Value / 25.4
            : Type == UnitType.Point ? Value / 72 : Type == UnitType.Pixel ? Value / 96 : Value;

        public override string ToString()
        {
            string[] suffix = { "px", "pt", "in", "mm", "cm" };
            return Value.ToString(CultureInfo.InvariantCulture) + suffix[(int)Type];
        }
    }

    public struct PointU
    {
        public PointU(Unit x, Unit y) { X = x; Y = y; }
        public Unit X { get; }
        public Unit Y { get; }
    }

    public struct SizeU
    {
        public SizeU(Unit width, Unit height) { Width = width; Height = height; }
        public Unit Width { get; }
        public Unit Height { get; }
    }

    public class MarginsU
    {
        public Unit Bottom { get; set; } = Unit.Inch(1);
        public Unit Left { get; set; } = Unit.Inch(1);
        public Unit Right { get; set; } = Unit.Inch(1);
        public Unit Top { get; set; } = Unit.Inch(1);
    }

    public enum HorizontalAlign { Left, Center, Right, Justify }
    public enum VerticalAlign { Top, Middle, Bottom }
    public enum BorderType { None, Solid, Dashed, Dotted, Double }
    public class BorderStyle { public BorderType Default { get; set; } }

    /// <summary>A report font. Unset members (null name, zero size) are inherited from the containing item.</summary>
    public class Font
    {
        public string Name { get; set; }
        public Unit Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }

        public FontStyle Style
        {
            get { return (Bold ? FontStyle.Bold : 0) | (Italic ? FontStyle.Italic : 0) | (Underline ? FontStyle.Underline : 0); }
            set { Bold = (value & FontStyle.Bold) != 0; Italic = (value & FontStyle.Italic) != 0; Underline = (value & FontStyle.Underline) != 0; }
        }
    }

    public class Style
    {
        public Color BackgroundColor { get; set; }
        public Color Color { get; set; }
        public Font Font { get; } = new Font();
        public HorizontalAlign? TextAlign { get; set; }
        public VerticalAlign? VerticalAlign { get; set; }
        public BorderStyle BorderStyle { get; } = new BorderStyle();
    }
}
