// Stand-in for Telerik Reporting (Telerik.Reporting, Telerik.Reporting.Data), written from its callers: the report
// object model that the reports' InitializeComponent builds (report, sections, panels, text boxes, groups,
// parameters). Processing lives in ReportProcessor.cs, the chart in Chart.cs.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Globalization;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting
{
    /// <summary>What a ReportViewer shows. Only Report implements it here.</summary>
    public interface IReportDocument { }

    public abstract class ReportItemBase
    {
        public string Name { get; set; }
        public Style Style { get; } = new Style();
        public ItemCollection Items { get; } = new ItemCollection();

        public class ItemCollection : Collection<ReportItemBase> { public void AddRange(ReportItemBase[] items) { foreach (var i in items) Add(i); } }
    }

    /// <summary>An item placed inside a section or panel.</summary>
    public abstract class ReportItem : ReportItemBase
    {
        public PointU Location { get; set; }
        public SizeU Size { get; set; }
    }

    public class Panel : ReportItem { }

    public class TextBox : ReportItem
    {
        /// <summary>Literal text, or an expression starting with '=' (=Fields.X, =Parameters.X.Value, =PageNumber ...).</summary>
        public string Value { get; set; } = "";
        /// <summary>A composite format applied to the value, e.g. "{0:N1}".</summary>
        public string Format { get; set; }
    }

    public abstract class ReportSectionBase : ReportItemBase
    {
        public Unit Height { get; set; }
    }

    public class ReportHeaderSection : ReportSectionBase { }
    public class ReportFooterSection : ReportSectionBase { }
    public class PageHeaderSection : ReportSectionBase { }
    public class PageFooterSection : ReportSectionBase { }
    public class GroupHeaderSection : ReportSectionBase { }
    public class GroupFooterSection : ReportSectionBase { }
    public class DetailSection : ReportSectionBase { }

    public class Group
    {
        public string Name { get; set; }
        public GroupHeaderSection GroupHeader { get; set; }
        public GroupFooterSection GroupFooter { get; set; }
        /// <summary>The expressions the data is grouped on, in order, e.g. "=Fields.xByDate".</summary>
        public Data.GroupingCollection Grouping { get; } = new Data.GroupingCollection();
    }

    public class GroupCollection : Collection<Group> { public void AddRange(Group[] groups) { foreach (var g in groups) Add(g); } }
    public enum ReportParameterType { String, DateTime, Integer, Float, Boolean }

    public class ReportParameter
    {
        public ReportParameter() { }
        public ReportParameter(string name, ReportParameterType type, object value) { Name = name; Type = type; Value = value; }
        public string Name { get; set; }
        public ReportParameterType Type { get; set; }
        public object Value { get; set; }
        /// <summary>The prompt shown for the parameter.</summary>
        public string Text { get; set; }
    }

    public class ReportParameterCollection : Collection<ReportParameter>
    {
        /// <summary>The parameter with this name, or null.</summary>
        public ReportParameter this[string name]
        {
            get
            {
                foreach (var p in this) if (p.Name == name) return p;
                foreach (var p in this) if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
                return null;
            }
        }

        public void AddRange(ReportParameter[] parameters) { foreach (var p in parameters) Add(p); }
    }

    public class PageSettings
    {
        public bool Landscape { get; set; }
        public MarginsU Margins { get; } = new MarginsU();
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
    }

    public class Report : ReportItemBase, IReportDocument, ISupportInitialize
    {
        /// <summary>A DataTable, DataView or DataSet (first table); null means one empty record.</summary>
        public object DataSource { get; set; }
        public CultureInfo Culture { get; set; }
        public PageSettings PageSettings { get; } = new PageSettings();
        public Unit Width { get; set; }
        public ReportParameterCollection ReportParameters { get; } = new ReportParameterCollection();
        public GroupCollection Groups { get; } = new GroupCollection();

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace Telerik.Reporting.Data
{
    public class Grouping
    {
        public Grouping(string expression) { Expression = expression; }
        public string Expression { get; set; }
    }

    public class GroupingCollection : Collection<Grouping>
    {
        public void Add(string expression) => Add(new Grouping(expression));
        public void AddRange(Grouping[] groupings) { foreach (var g in groupings) Add(g); }
    }
}
