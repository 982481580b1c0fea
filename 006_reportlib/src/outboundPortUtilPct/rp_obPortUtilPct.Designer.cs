namespace report_lib.outboundPortUtilPct
{
    using Telerik.Reporting;
    using Telerik.Reporting.Drawing;

    /// <summary>The layout of the outbound port utilization report: the date range, a group per day
    /// (with the hour titles) and per agent, a row per port with its share of each hour, 6am to 6pm.</summary>
    public partial class rp_obPortUtilPct
    {
        private static Telerik.Reporting.TextBox Box(string name, string value, double left, double width) { return TableReport.Box(name, value, left, width); }

        private void InitializeComponent()
        {
            this.reportHeaderSection1 = new Telerik.Reporting.ReportHeaderSection { Name = "reportHeaderSection1", Height = new Unit(0.6, UnitType.Inch) };
            this.textBox1 = Box("textBox1", "Outbound port utilization", 0, 4);
            this.reportHeaderSection1.Items.Add(this.textBox1);
            this.textBox2 = Box("textBox2", "From", 4, 0.6);
            this.reportHeaderSection1.Items.Add(this.textBox2);
            this.textBox3 = Box("textBox3", "=Parameters.myStartDate.Value", 4.6, 1.7);
            this.reportHeaderSection1.Items.Add(this.textBox3);
            this.textBox4 = Box("textBox4", "=Parameters.myEndDate.Value", 6.3, 1.7);
            this.reportHeaderSection1.Items.Add(this.textBox4);
            this.panel1 = new Telerik.Reporting.Panel { Name = "panel1", Size = new SizeU(new Unit(9, UnitType.Inch), new Unit(0.25, UnitType.Inch)) };
            this.textBox5 = Box("textBox5", "=Fields.xByDate", 0, 1.2);
            this.panel1.Items.Add(this.textBox5);
            this.textBox6 = Box("textBox6", "6am", 1.7999999999999998, 0.6);
            this.panel1.Items.Add(this.textBox6);
            this.textBox7 = Box("textBox7", "7am", 2.4, 0.6);
            this.panel1.Items.Add(this.textBox7);
            this.textBox8 = Box("textBox8", "8am", 3.0, 0.6);
            this.panel1.Items.Add(this.textBox8);
            this.textBox9 = Box("textBox9", "9am", 3.5999999999999996, 0.6);
            this.panel1.Items.Add(this.textBox9);
            this.textBox10 = Box("textBox10", "10am", 4.2, 0.6);
            this.panel1.Items.Add(this.textBox10);
            this.textBox11 = Box("textBox11", "11am", 4.8, 0.6);
            this.panel1.Items.Add(this.textBox11);
            this.textBox12 = Box("textBox12", "12pm", 5.4, 0.6);
            this.panel1.Items.Add(this.textBox12);
            this.textBox13 = Box("textBox13", "1pm", 6.0, 0.6);
            this.panel1.Items.Add(this.textBox13);
            this.textBox14 = Box("textBox14", "2pm", 6.6, 0.6);
            this.panel1.Items.Add(this.textBox14);
            this.textBox15 = Box("textBox15", "3pm", 7.2, 0.6);
            this.panel1.Items.Add(this.textBox15);
            this.textBox16 = Box("textBox16", "4pm", 7.8, 0.6);
            this.panel1.Items.Add(this.textBox16);
            this.textBox17 = Box("textBox17", "5pm", 8.399999999999999, 0.6);
            this.panel1.Items.Add(this.textBox17);
            this.textBox18 = Box("textBox18", "6pm", 9.0, 0.6);
            this.panel1.Items.Add(this.textBox18);
            this.groupHeaderSection1 = new Telerik.Reporting.GroupHeaderSection { Name = "groupHeaderSection1", Height = new Unit(0.25, UnitType.Inch) };
            this.groupHeaderSection1.Items.Add(this.panel1);
            this.groupFooterSection1 = new Telerik.Reporting.GroupFooterSection { Name = "groupFooterSection1", Height = new Unit(0.1, UnitType.Inch) };
            this.group1 = new Telerik.Reporting.Group { Name = "group1", GroupHeader = this.groupHeaderSection1, GroupFooter = this.groupFooterSection1 };
            this.group1.Grouping.Add("=Fields.xByDate");
            this.panel2 = new Telerik.Reporting.Panel { Name = "panel2", Size = new SizeU(new Unit(9, UnitType.Inch), new Unit(0.25, UnitType.Inch)) };
            this.textBox35 = Box("textBox35", "=Fields.xAgentName", 0, 1.2);
            this.panel2.Items.Add(this.textBox35);
            this.textBox36 = Box("textBox36", "Port", 1.2, 0.6);
            this.panel2.Items.Add(this.textBox36);
            this.groupHeaderSection2 = new Telerik.Reporting.GroupHeaderSection { Name = "groupHeaderSection2", Height = new Unit(0.25, UnitType.Inch) };
            this.groupHeaderSection2.Items.Add(this.panel2);
            this.groupFooterSection2 = new Telerik.Reporting.GroupFooterSection { Name = "groupFooterSection2", Height = new Unit(0.1, UnitType.Inch) };
            this.group2 = new Telerik.Reporting.Group { Name = "group2", GroupHeader = this.groupHeaderSection2, GroupFooter = this.groupFooterSection2 };
            this.group2.Grouping.Add("=Fields.xAgentName");
            this.detail = new Telerik.Reporting.DetailSection { Name = "detail", Height = new Unit(0.25, UnitType.Inch) };
            this.textBox19 = Box("textBox19", "=Fields.xPortNo", 1.2, 0.6);
            this.detail.Items.Add(this.textBox19);
            this.textBox20 = Box("textBox20", "=Fields.x6am", 1.7999999999999998, 0.6);
            this.detail.Items.Add(this.textBox20);
            this.textBox21 = Box("textBox21", "=Fields.x7am", 2.4, 0.6);
            this.detail.Items.Add(this.textBox21);
            this.textBox22 = Box("textBox22", "=Fields.x8am", 3.0, 0.6);
            this.detail.Items.Add(this.textBox22);
            this.textBox23 = Box("textBox23", "=Fields.x9am", 3.5999999999999996, 0.6);
            this.detail.Items.Add(this.textBox23);
            this.textBox24 = Box("textBox24", "=Fields.x10am", 4.2, 0.6);
            this.detail.Items.Add(this.textBox24);
            this.textBox25 = Box("textBox25", "=Fields.x11am", 4.8, 0.6);
            this.detail.Items.Add(this.textBox25);
            this.textBox26 = Box("textBox26", "=Fields.x12pm", 5.4, 0.6);
            this.detail.Items.Add(this.textBox26);
            this.textBox27 = Box("textBox27", "=Fields.x13pm", 6.0, 0.6);
            this.detail.Items.Add(this.textBox27);
            this.textBox28 = Box("textBox28", "=Fields.x14pm", 6.6, 0.6);
            this.detail.Items.Add(this.textBox28);
            this.textBox29 = Box("textBox29", "=Fields.x15pm", 7.2, 0.6);
            this.detail.Items.Add(this.textBox29);
            this.textBox30 = Box("textBox30", "=Fields.x16pm", 7.8, 0.6);
            this.detail.Items.Add(this.textBox30);
            this.textBox31 = Box("textBox31", "=Fields.x17pm", 8.399999999999999, 0.6);
            this.detail.Items.Add(this.textBox31);
            this.textBox32 = Box("textBox32", "=Fields.x18pm", 9.0, 0.6);
            this.detail.Items.Add(this.textBox32);
            this.pageHeader = new Telerik.Reporting.PageHeaderSection { Name = "pageHeader", Height = new Unit(0.1, UnitType.Inch) };
            this.panel3 = new Telerik.Reporting.Panel { Name = "panel3", Size = new SizeU(new Unit(9, UnitType.Inch), new Unit(0.25, UnitType.Inch)) };
            this.textBox33 = Box("textBox33", "=Now()", 0, 3);
            this.panel3.Items.Add(this.textBox33);
            this.pageInfoTextBox = Box("pageInfoTextBox", "=PageNumber", 7, 2);
            this.panel3.Items.Add(this.pageInfoTextBox);
            this.pageFooter = new Telerik.Reporting.PageFooterSection { Name = "pageFooter", Height = new Unit(0.25, UnitType.Inch) };
            this.pageFooter.Items.Add(this.panel3);
            this.Groups.AddRange(new Telerik.Reporting.Group[] { this.group1, this.group2 });
            this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] { this.reportHeaderSection1, this.pageHeader, this.detail, this.pageFooter });
            this.ReportParameters.AddRange(new Telerik.Reporting.ReportParameter[]
            {
                new Telerik.Reporting.ReportParameter("myStartDate", Telerik.Reporting.ReportParameterType.String, null),
                new Telerik.Reporting.ReportParameter("myEndDate", Telerik.Reporting.ReportParameterType.String, null)
            });
            this.PageSettings.Landscape = true;
            this.Width = new Unit(9, UnitType.Inch);
        }
    }
}
