// Stand-in for Telerik Reporting's web viewer (Telerik.ReportViewer.WebForms.ReportViewer), written from its callers
// (003_reportwebAppAjax's Default.aspx.cs sets Report and reads it back): a web control that renders the assigned
// report inline as plain HTML (see Telerik.Reporting.Processing.ReportProcessor), charts as PNG images.
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Reporting;
using Telerik.Reporting.Processing;

namespace Telerik.ReportViewer.WebForms
{
    [ToolboxData("<{0}:ReportViewer runat=\"server\"></{0}:ReportViewer>")]
    public class ReportViewer : WebControl
    {
        public ReportViewer() : base(HtmlTextWriterTag.Div) { }

        /// <summary>The report to show; null shows nothing. Processed when the control renders.</summary>
        public IReportDocument Report { get; set; }

        /// <summary>The HTML of a processed report (empty for null or a document that is not a Report).</summary>
        public static string RenderHtml(IReportDocument report) =>
            report is Report r ? ReportProcessor.Render(r) : "";

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer) => writer.Write(RenderHtml(Report));
    }
}
