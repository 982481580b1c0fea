// Stand-in for Telerik Reporting (report processing), written from its callers: turns a Report into plain HTML.
// The report header prints once, then the data is grouped by each Group's expressions in turn (header, inner
// groups or detail rows, footer), then the report footer; page header and footer frame it as one page. A null
// DataSource is one empty record, so the detail prints once with empty fields. TextBox values are literals or a
// small expression language (see Evaluate). Charts are drawn by ChartRenderer and embedded as data: PNGs.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting.Processing
{
    internal sealed class ReportProcessor
    {
        readonly Report report;
        readonly CultureInfo culture;
        readonly StringBuilder html = new StringBuilder();
        readonly List<Group> groups;

        ReportProcessor(Report report)
        {
            this.report = report;
            culture = report.Culture ?? CultureInfo.CurrentCulture;
            groups = report.Groups.ToList();
        }

        internal static string Render(Report report)
        {
            var p = new ReportProcessor(report);
            p.html.Append("<div class=\"rpt-report\"").Append(Attr("data-name", report.Name))
                .Append(StyleAttr(report.Style, report.Width.Value > 0 ? report.Width.Inches : 0)).Append(">\n");
            try
            {
                p.Run();
            }
            catch (Exception e)
            {
                p.html.Append("<div class=\"rpt-error\">").Append(Enc(ErrorText("Report", report.Name, e))).Append("</div>\n");
            }
            return p.html.Append("</div>\n").ToString();
        }

        void Run()
        {
            Section<PageHeaderSection>("pageheader", null);
            Section<ReportHeaderSection>("reportheader", null);
            Body(Rows(report.DataSource), 0);
            Section<ReportFooterSection>("reportfooter", null);
            Section<PageFooterSection>("pagefooter", null);
        }

        /// <summary>The records of the data source; null is one empty record (a null row).</summary>
        static List<DataRow> Rows(object source)
        {
            if (source == null) return new List<DataRow> { null };
            if (source is DataSet ds) source = ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
            if (source is DataTable t) return t.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
            if (source is DataView v) return v.Cast<DataRowView>().Select(r => r.Row).ToList();
            // Only a DataTable, DataView or DataSet binds here, while Telerik also binds other
            // sources such as object collections; any other source type throws, and Render shows
            // that as a report error block instead of output.
            throw new NotSupportedException("The stand-in binds only a DataTable, DataView or DataSet, not " + source.GetType().Name + ".");
        }

        void Body(List<DataRow> rows, int level)
        {
            if (level == groups.Count)
            {
                foreach (var row in rows) Section<DetailSection>("detail", row);
                return;
            }
            var g = groups[level];
            // Records with equal values of all the group's expressions form one group instance; instances come in
            // the order of their first record (as with Telerik, grouping does not sort).
            var parts = new List<List<DataRow>>();
            var byKey = new Dictionary<string, List<DataRow>>();
            foreach (var row in rows)
            {
                string key = string.Join("\u001f", g.Grouping.Select(x => Convert.ToString(Evaluate(x.Expression, row), CultureInfo.InvariantCulture)));
                if (!byKey.TryGetValue(key, out var part)) parts.Add(byKey[key] = part = new List<DataRow>());
                part.Add(row);
            }
            foreach (var part in parts)
            {
                Render(g.GroupHeader, "groupheader", part[0]);
                Body(part, level + 1);
                Render(g.GroupFooter, "groupfooter", part[part.Count - 1]);
            }
        }

        void Section<T>(string kind, DataRow row) where T : ReportSectionBase =>
            Render(report.Items.OfType<T>().FirstOrDefault(), kind, row);

        void Render(ReportSectionBase section, string kind, DataRow row)
        {
            if (section == null) return;
            html.Append("<div class=\"rpt-section rpt-").Append(kind).Append("\"").Append(Attr("data-name", section.Name))
                .Append(StyleAttr(section.Style, 0)).Append(">\n");
            Items(section.Items, 0, row);
            html.Append("</div>\n");
        }

        /// <summary>Lays out a container's items top to bottom: a panel is one table row, text boxes at the same
        /// top edge form one table row, a chart is an image.</summary>
        void Items(IEnumerable<ReportItemBase> items, double originX, DataRow row)
        {
            List<TextBox> line = null;
            double lineY = double.NaN;
            foreach (var item in items.OfType<ReportItem>().OrderBy(i => i.Location.Y.Inches).ThenBy(i => i.Location.X.Inches))
            {
                if (item is TextBox tb && line != null && Math.Abs(tb.Location.Y.Inches - lineY) < 0.05) { line.Add(tb); continue; }
                if (line != null) { Row(line, line.Select(b => originX + b.Location.X.Inches).ToList(), "row", row); line = null; }
                if (item is TextBox first) { line = new List<TextBox> { first }; lineY = first.Location.Y.Inches; }
                else if (item is Panel panel)
                {
                    var boxes = Flatten(panel, originX + panel.Location.X.Inches).ToList();
                    if (boxes.Count > 0) Row(boxes.Select(b => b.box).ToList(), boxes.Select(b => b.x).ToList(), "panel", row, panel);
                }
                else if (item is Telerik.Reporting.Chart chart) RenderChart(chart);
            }
            if (line != null) Row(line, line.Select(b => originX + b.Location.X.Inches).ToList(), "row", row);
        }

        static IEnumerable<(TextBox box, double x)> Flatten(ReportItemBase container, double originX)
        {
            foreach (var item in container.Items.OfType<ReportItem>().OrderBy(i => i.Location.X.Inches))
            {
                double x = originX + item.Location.X.Inches;
                if (item is TextBox tb) yield return (tb, x);
                else foreach (var inner in Flatten(item, x)) yield return inner;
            }
        }

        void Row(List<TextBox> boxes, List<double> xs, string kind, DataRow row, Panel panel = null)
        {
            var cells = new StringBuilder();
            double right = 0;
            for (int i = 0; i < boxes.Count; i++)
            {
                double gap = xs[i] - right, width = boxes[i].Size.Width.Inches;
                if (gap > 0.01) cells.Append("<td style=\"width:").Append(In(gap)).Append("\"></td>");
                cells.Append("<td").Append(Attr("data-name", boxes[i].Name)).Append(StyleAttr(boxes[i].Style, width)).Append(">")
                    .Append(Enc(Text(boxes[i], row))).Append("</td>");
                right = Math.Max(right, xs[i] + width);
            }
            html.Append("<table class=\"rpt-").Append(kind).Append("\"").Append(Attr("data-name", panel?.Name))
                .Append(" style=\"border-collapse:collapse;table-layout:fixed;").Append(Css(panel?.Style ?? new Style(), right)).Append("\"><tr>")
                .Append(cells).Append("</tr></table>\n");
        }

        void RenderChart(Telerik.Reporting.Chart chart)
        {
            string title = chart.ChartTitle.TextBlock.Text ?? chart.Name ?? "chart";
            try
            {
                var data = chart.Process().DataSource;
                var png = ChartRenderer.Png(chart, data, culture, out int w, out int h);
                html.Append("<div class=\"rpt-chart\"").Append(Attr("data-name", chart.Name)).Append("><img src=\"data:image/png;base64,")
                    .Append(Convert.ToBase64String(png)).Append("\"").Append(Attr("alt", title))
                    .Append(" width=\"").Append(w).Append("\" height=\"").Append(h).Append("\"></div>\n");
            }
            catch (Exception e)
            {
                html.Append("<div class=\"rpt-error\">").Append(Enc(ErrorText("Chart", chart.Name, e))).Append("</div>\n");
            }
        }

        string Text(TextBox box, DataRow row)
        {
            try
            {
                object value = Evaluate(box.Value, row);
                if (value == null) return "";
                if (!string.IsNullOrEmpty(box.Format))
                    try { return string.Format(culture, box.Format, value); } catch (FormatException) { }
                return Convert.ToString(value, culture);
            }
            catch (Exception e)
            {
                return "#ERROR: " + ErrorText("TextBox", box.Name, e);
            }
        }

        static string ErrorText(string kind, string name, Exception e) =>
            "An error has occurred while processing " + kind + " '" + name + "': " + (e.InnerException ?? e).Message;

        // ---- expressions ------------------------------------------------------------------------------------------

        static readonly Regex Embedded = new Regex(@"\{((?:Fields|Parameters)\.[\w.]+|PageNumber|PageCount|Now\(\))\}", RegexOptions.IgnoreCase);

        /// <summary>Text without a leading '=' is literal (with {Fields.X}-style embedded expressions replaced);
        /// after '=' come terms joined by '+': "text" or 'text', numbers, Fields.X, Parameters.X[.Value],
        /// PageNumber, PageCount, Now(), Today(). All-numeric terms add up; otherwise they concatenate.</summary>
        object Evaluate(string expression, DataRow row)
        {
            if (string.IsNullOrEmpty(expression)) return null;
            if (!expression.StartsWith("="))
                return Embedded.Replace(expression, m => Convert.ToString(Term(m.Groups[1].Value, row), culture));
            var terms = Split(expression.Substring(1)).Select(t => Term(t, row)).ToList();
            if (terms.Count == 1) return terms[0];
            if (terms.All(IsNumber)) return terms.Sum(t => Convert.ToDouble(t, CultureInfo.InvariantCulture));
            return string.Concat(terms.Select(t => Convert.ToString(t, culture)));
        }

        static bool IsNumber(object v) => v is double || v is float || v is decimal || v is int || v is long || v is short || v is byte;

        /// <summary>Splits on '+' outside quotes and parentheses.</summary>
        static List<string> Split(string s)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            char quote = '\0';
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quote != '\0') { if (c == quote) quote = '\0'; }
                else if (c == '"' || c == '\'') quote = c;
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == '+' && depth == 0) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(s.Substring(start));
            return parts;
        }

        object Term(string term, DataRow row)
        {
            string t = term.Trim();
            if (t.Length >= 2 && (t[0] == '"' || t[0] == '\'') && t[t.Length - 1] == t[0]) return t.Substring(1, t.Length - 2);
            if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)) return number;
            switch (t.ToLowerInvariant())
            {
                case "pagenumber": case "pagecount": return 1;
                case "now()": return DateTime.Now;
                case "today()": return DateTime.Today;
            }
            if (t.StartsWith("Fields.", StringComparison.OrdinalIgnoreCase))
            {
                string name = t.Substring(7).Trim('[', ']');
                if (row == null) return null;
                if (!row.Table.Columns.Contains(name))
                    throw new InvalidOperationException("The expression contains object '" + name + "' that is not defined in the current context.");
                object v = row[name];
                return v is DBNull ? null : v;
            }
            if (t.StartsWith("Parameters.", StringComparison.OrdinalIgnoreCase))
            {
                string name = t.Substring(11);
                if (name.EndsWith(".Value", StringComparison.OrdinalIgnoreCase)) name = name.Substring(0, name.Length - 6);
                var p = report.ReportParameters[name];
                if (p == null)
                    throw new InvalidOperationException("The expression contains object '" + name + "' that is not defined in the current context.");
                return ParameterValue(p);
            }
            // Anything beyond the terms handled above ends here, including Telerik's functions,
            // operators other than '+' and comparisons; in a text box Text turns the exception
            // into an #ERROR string, but in a group expression it escapes Body and stops the whole
            // report at Render's catch.
            throw new NotSupportedException("The expression '" + t + "' is not supported by the stand-in.");
        }

        /// <summary>The parameter's value converted to its declared type (pages set them as strings).</summary>
        object ParameterValue(ReportParameter p)
        {
            if (!(p.Value is string s)) return p.Value;
            switch (p.Type)
            {
                case ReportParameterType.DateTime: return DateTime.TryParse(s, culture, DateTimeStyles.None, out var d) ? d : (object)s;
                case ReportParameterType.Integer: return long.TryParse(s, NumberStyles.Integer, culture, out var l) ? l : (object)s;
                case ReportParameterType.Float: return double.TryParse(s, NumberStyles.Float, culture, out var f) ? f : (object)s;
                case ReportParameterType.Boolean: return bool.TryParse(s, out var b) ? b : (object)s;
                default: return s;
            }
        }

        // ---- HTML helpers -----------------------------------------------------------------------------------------

        static string Enc(string s) => HttpUtility.HtmlEncode(s ?? "");

        static string Attr(string name, string value) =>
            string.IsNullOrEmpty(value) ? "" : " " + name + "=\"" + HttpUtility.HtmlAttributeEncode(value) + "\"";

        static string In(double inches) => inches.ToString("0.###", CultureInfo.InvariantCulture) + "in";

        static string Hex(System.Drawing.Color c) => "#" + (c.ToArgb() & 0xFFFFFF).ToString("x6");

        static string StyleAttr(Style s, double widthInches)
        {
            string css = Css(s, widthInches);
            return css.Length == 0 ? "" : " style=\"" + css + "\"";
        }

        static string Css(Style s, double widthInches)
        {
            var css = new StringBuilder();
            if (widthInches > 0) css.Append("width:").Append(In(widthInches)).Append(";");
            if (!s.BackgroundColor.IsEmpty && s.BackgroundColor.A > 0) css.Append("background-color:").Append(Hex(s.BackgroundColor)).Append(";");
            if (!s.Color.IsEmpty) css.Append("color:").Append(Hex(s.Color)).Append(";");
            if (!string.IsNullOrEmpty(s.Font.Name)) css.Append("font-family:'").Append(s.Font.Name.Replace("'", "")).Append("';");
            if (s.Font.Size.Value > 0) css.Append("font-size:").Append((s.Font.Size.Inches * 72).ToString("0.#", CultureInfo.InvariantCulture)).Append("pt;");
            if (s.Font.Bold) css.Append("font-weight:bold;");
            if (s.Font.Italic) css.Append("font-style:italic;");
            if (s.Font.Underline) css.Append("text-decoration:underline;");
            if (s.TextAlign.HasValue) css.Append("text-align:").Append(s.TextAlign.Value.ToString().ToLowerInvariant()).Append(";");
            if (s.VerticalAlign.HasValue) css.Append("vertical-align:").Append(s.VerticalAlign.Value.ToString().ToLowerInvariant()).Append(";");
            if (s.BorderStyle.Default != BorderType.None) css.Append("border:1px ").Append(s.BorderStyle.Default.ToString().ToLowerInvariant()).Append(" #000;");
            return css.ToString();
        }
    }
}
