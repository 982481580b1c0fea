// Stand-in for Telerik's RadGrid: GridTableView (MasterTableView), the column types declared in
// markup, the row model (GridItem / GridDataItem / GridHeaderItem) and the grid events.
//
// Data: NeedDataSource is raised when the grid needs data — at PreRender when it has not been bound
// yet (first load, or a postback before any binding) and on Rebind(). Rows, their cell texts and
// data keys are kept in ViewState, so SelectedItems / Items / item["col"].Text work on postbacks
// without rebinding. With AllowCustomPaging the data source is the current page and
// VirtualItemCount the total; otherwise the grid pages (and, unless AllowCustomSorting, sorts a
// DataTable/DataView or list by SortExpressions) itself. Cells of empty values hold "&nbsp;". A row's
// style (such as Font.Bold set when it is bound) is rendered on its <tr>.
// A GridCheckBoxColumn cell holds a disabled CheckBox and carries its value as the cell attribute
// "value" ("True"/"False"), read as item["col"].Attributes["value"] (Admin/GlobalSetting/BlackListPubForm).
//
// HTTP post format (grid UniqueID e.g. "grdAddrBook"):
//   row selection: one checkbox per row, name "<grid UniqueID>$sel", value = row index (0-based,
//                  in the current page); every post carries the selection (unchecked = not sent).
//   sort         : __EVENTTARGET=<grid UniqueID>  __EVENTARGUMENT=Sort|<SortExpression>
//                  (cycles None -> Ascending -> Descending -> None; ItemCommand then SortCommand)
//   page         : __EVENTARGUMENT=Page|<page index 0-based>   (or Page|Next, Page|Prev, Page|First, Page|Last)
//   page size    : __EVENTARGUMENT=PageSize|<n>
//   item command : __EVENTARGUMENT=Cmd|<CommandName>|<row index>|<command argument>
//                  (GridButtonColumn links post this; "Select", "Delete", "Edit"... raise their events too)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridItemType { Header, Item, AlternatingItem, Footer, Pager, EditItem, SelectedItem, CommandItem, NoRecordsItem, FilteringItem, GroupHeader, GroupFooter, Separator, EditFormItem, NestedView, Unknown }
    public enum GridSortOrder { None, Ascending, Descending }
    public enum GridButtonColumnType { LinkButton, PushButton, ImageButton, FontIconButton }
    public enum GridRebindReason { InitialLoad, PostBackEvent, ExplicitRebind, DetailTableBinding, PostbackViewStateNotPersisted }
    public enum GridPagerMode { NextPrev, NumericPages, NextPrevAndNumeric, Advanced, NextPrevNumericAndAdvanced, Slider }
    public enum GridCommandItemDisplay { None, Top, Bottom, TopAndBottom }
    public enum GridEditMode { InPlace, EditForms, PopUp, Batch }
    public enum GridTableLayout { Auto, Fixed }

    // ---------------- sort expressions ----------------

    public class GridSortExpression
    {
        public GridSortExpression() { }
        public GridSortExpression(string fieldName, GridSortOrder order) { FieldName = fieldName; SortOrder = order; }
        public string FieldName { get; set; }
        public GridSortOrder SortOrder { get; set; }
        public override string ToString()
        {
            return SortOrder == GridSortOrder.None ? FieldName : FieldName + (SortOrder == GridSortOrder.Descending ? " DESC" : " ASC");
        }
    }

    public class GridSortExpressionCollection : Collection<GridSortExpression>
    {
        public void AddSortExpression(GridSortExpression expression)
        {
            for (int i = Count - 1; i >= 0; i--) if (this[i].FieldName == expression.FieldName) RemoveAt(i);
            Add(expression);
        }

        public void AddSortExpression(string expression)
        {
            var parts = expression.Trim().Split(' ');
            var order = parts.Length > 1 && parts[parts.Length - 1].Equals("DESC", StringComparison.OrdinalIgnoreCase) ? GridSortOrder.Descending : GridSortOrder.Ascending;
            AddSortExpression(new GridSortExpression(parts[0], order));
        }

        public GridSortExpression this[string fieldName]
        {
            get { foreach (var e in this) if (e.FieldName == fieldName) return e; return null; }
        }

        public string GetSortString()
        {
            var list = new List<string>();
            foreach (var e in this) if (e.SortOrder != GridSortOrder.None) list.Add(e.ToString());
            return string.Join(", ", list.ToArray());
        }

        internal string Save()
        {
            var sb = new StringBuilder();
            foreach (var e in this) sb.Append(e.FieldName).Append('\u0001').Append((int)e.SortOrder).Append('\u0002');
            return sb.ToString();
        }

        internal void Load(string s)
        {
            Clear();
            foreach (var part in s.Split(new[] { '\u0002' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var p = part.Split('\u0001');
                Add(new GridSortExpression(p[0], (GridSortOrder)int.Parse(p[1])));
            }
        }
    }

    // ---------------- columns ----------------

    public class GridColumn
    {
        private TableItemStyle _headerStyle, _itemStyle, _footerStyle;

        public GridTableView OwnerTableView { get; internal set; }
        internal bool AddedInCode;
        public string UniqueName { get; set; }
        public string HeaderText { get; set; }
        public string HeaderTooltip { get; set; }
        public string FooterText { get; set; }
        public virtual string SortExpression { get; set; }
        public bool Visible { get; set; } = true;
        public bool Display { get; set; } = true;
        public bool AllowSorting { get; set; } = true;
        public bool AllowFiltering { get; set; } = true;
        public bool ShowSortIcon { get; set; } = true;
        public bool ShowFilterIcon { get; set; } = true;
        public bool AutoPostBackOnFilter { get; set; }
        public bool Groupable { get; set; } = true;
        public bool Resizable { get; set; } = true;
        public bool Reorderable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool Exportable { get; set; } = true;
        public bool IsAutoGenerated { get; internal set; }
        public string CurrentFilterFunction { get; set; }
        public string CurrentFilterValue { get; set; }
        public Unit FilterControlWidth { get; set; }
        public string GroupByExpression { get; set; }
        public int OrderIndex { get; set; }
        public string ColumnGroupName { get; set; }
        public virtual string ColumnType { get { return GetType().Name; } }
        public virtual string EditFormColumnIndex { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle HeaderStyle { get { return _headerStyle ?? (_headerStyle = new TableItemStyle()); } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle ItemStyle { get { return _itemStyle ?? (_itemStyle = new TableItemStyle()); } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle FooterStyle { get { return _footerStyle ?? (_footerStyle = new TableItemStyle()); } }

        /// <summary>The data field a cell of this column shows, if any.</summary>
        internal virtual string BoundField { get { return null; } }

        /// <summary>Creates the cell's controls (template, link, image...) before data is bound.</summary>
        public virtual void InitializeCell(TableCell cell, int columnIndex, GridItem inItem) { }

        /// <summary>Fills a data cell from its row.</summary>
        internal virtual void FillCell(TableCell cell, GridDataItem item, object row) { }

        public virtual GridColumn Clone()
        {
            return (GridColumn)MemberwiseClone();
        }

        internal static string Format(object value, string format)
        {
            if (value == null || value is DBNull) return string.Empty;
            if (!string.IsNullOrEmpty(format)) return string.Format(CultureInfo.CurrentCulture, format, value);
            return Data.ToText(value);
        }
    }

    public class GridBoundColumn : GridColumn
    {
        public string DataField { get; set; }
        public string DataFormatString { get; set; }
        public bool HtmlEncode { get; set; }
        public string EmptyDataText { get; set; } = "&nbsp;";
        public bool ConvertEmptyStringToNull { get; set; } = true;
        public Type DataType { get; set; }
        public int MaxLength { get; set; }
        public override string SortExpression { get { return base.SortExpression ?? DataField; } set { base.SortExpression = value; } }
        internal override string BoundField { get { return DataField; } }

        internal override void FillCell(TableCell cell, GridDataItem item, object row)
        {
            var v = Format(Data.Eval(row, DataField), DataFormatString);
            if (HtmlEncode) v = System.Web.HttpUtility.HtmlEncode(v);
            cell.Text = v.Length == 0 ? EmptyDataText : v;
        }
    }

    public class GridDateTimeColumn : GridBoundColumn
    {
        public string PickerType { get; set; }
        public string DataFormatStringValue { get; set; }
    }

    public class GridNumericColumn : GridBoundColumn
    {
        public string NumericType { get; set; }
        public int DecimalDigits { get; set; }
    }

    public class GridCheckBoxColumn : GridBoundColumn
    {
        public override void InitializeCell(TableCell cell, int columnIndex, GridItem inItem)
        {
            if (inItem is GridDataItem) cell.Controls.Add(new CheckBox { Enabled = false });
        }

        internal override void FillCell(TableCell cell, GridDataItem item, object row)
        {
            var v = Data.Eval(row, DataField);
            bool b = v != null && !(v is DBNull) && (v is bool ? (bool)v : Data.ToText(v) == "1" || Data.ToText(v).Equals("true", StringComparison.OrdinalIgnoreCase));
            if (cell.Controls.Count > 0 && cell.Controls[0] is CheckBox) ((CheckBox)cell.Controls[0]).Checked = b;
            // The value as "True"/"False" for code that reads item["col"].Attributes["value"] (kept in ViewState like the cell text).
            cell.Attributes["value"] = b.ToString();
        }
    }

    public class GridTemplateColumn : GridColumn
    {
        public string DataField { get; set; }
        public string DataType { get; set; }
        public override string SortExpression { get { return base.SortExpression ?? DataField; } set { base.SortExpression = value; } }
        internal override string BoundField { get { return DataField; } }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate ItemTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate HeaderTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate EditItemTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate FooterTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate InsertItemTemplate { get; set; }

        public override void InitializeCell(TableCell cell, int columnIndex, GridItem inItem)
        {
            // Only ItemTemplate (in data rows) and HeaderTemplate are instantiated.
            // EditItemTemplate, FooterTemplate and InsertItemTemplate are never used by this stub,
            // whereas Telerik instantiates them in edit, footer and insert items.
            if (inItem is GridDataItem && ItemTemplate != null) ItemTemplate.InstantiateIn(cell);
            else if (inItem is GridHeaderItem && HeaderTemplate != null) HeaderTemplate.InstantiateIn(cell);
        }
    }

    /// <summary>Its cells hold a CheckBox (the page may add attributes such as onclick); the grid
    /// renders it as the row's selection box.</summary>
    public class GridClientSelectColumn : GridColumn
    {
        public override string SortExpression { get { return null; } set { } }

        public override void InitializeCell(TableCell cell, int columnIndex, GridItem inItem)
        {
            if (inItem is GridDataItem || inItem is GridHeaderItem) cell.Controls.Add(new CheckBox());
        }
    }

    public class GridRowIndicatorColumn : GridColumn { }

    public class GridButtonColumn : GridColumn
    {
        public string CommandName { get; set; }
        public string CommandArgument { get; set; }
        public string Text { get; set; }
        public string DataTextField { get; set; }
        public string DataTextFormatString { get; set; }
        public GridButtonColumnType ButtonType { get; set; }
        public string ImageUrl { get; set; }
        public string ConfirmText { get; set; }
        public string ConfirmDialogType { get; set; }
        public string ConfirmTitle { get; set; }
        public string ButtonCssClass { get; set; }
        public override string SortExpression { get { return base.SortExpression ?? DataTextField; } set { base.SortExpression = value; } }

        internal override void FillCell(TableCell cell, GridDataItem item, object row)
        {
            var grid = item.OwnerTableView == null ? null : item.OwnerTableView.OwnerGrid;
            string text = string.IsNullOrEmpty(DataTextField) ? Text : Format(Data.Eval(row, DataTextField), DataTextFormatString);
            string arg = string.Format("Cmd|{0}|{1}|{2}", CommandName, item.ItemIndex, CommandArgument);
            string click = grid == null ? string.Empty : grid.Page.ClientScript.GetPostBackEventReference(grid, arg);
            if (!string.IsNullOrEmpty(ConfirmText)) click = "if(!confirm(" + Shim.JsString(ConfirmText) + "))return false;" + click;
            // Only ImageButton gets its own markup. LinkButton, PushButton and FontIconButton all
            // render as the same text link here, while Telerik renders a PushButton as a button.
            // ConfirmDialogType and ConfirmTitle are ignored, and the browser's plain confirm box
            // is always used.
            if (ButtonType == GridButtonColumnType.ImageButton)
                cell.Text = string.Format("<a href=\"#\" onclick=\"{0};return false;\"><img src=\"{1}\" alt=\"{2}\" /></a>",
                    System.Web.HttpUtility.HtmlAttributeEncode(click), System.Web.HttpUtility.HtmlAttributeEncode(grid == null ? ImageUrl : grid.ResolveClientUrl(ImageUrl ?? string.Empty)), System.Web.HttpUtility.HtmlAttributeEncode(text));
            else
                cell.Text = string.Format("<a href=\"#\" onclick=\"{0};return false;\">{1}</a>", System.Web.HttpUtility.HtmlAttributeEncode(click), System.Web.HttpUtility.HtmlEncode(text ?? string.Empty));
        }
    }

    public class GridEditCommandColumn : GridButtonColumn
    {
        public GridEditCommandColumn() { CommandName = "Edit"; Text = "Edit"; }
        public string EditText { get { return Text; } set { Text = value; } }
        public string UpdateText { get; set; }
        public string CancelText { get; set; }
        public string InsertText { get; set; }
    }

    public class GridHyperLinkColumn : GridColumn
    {
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataNavigateUrlFields { get; set; }
        public string DataNavigateUrlFormatString { get; set; }
        public string DataTextField { get; set; }
        public string DataTextFormatString { get; set; }
        public string NavigateUrl { get; set; }
        public string Text { get; set; }
        public string Target { get; set; }
        public override string SortExpression { get { return base.SortExpression ?? DataTextField; } set { base.SortExpression = value; } }

        public override void InitializeCell(TableCell cell, int columnIndex, GridItem inItem)
        {
            if (inItem is GridDataItem) cell.Controls.Add(new HyperLink());
        }

        internal override void FillCell(TableCell cell, GridDataItem item, object row)
        {
            var link = (HyperLink)cell.Controls[0];
            link.Text = string.IsNullOrEmpty(DataTextField) ? Text : Format(Data.Eval(row, DataTextField), DataTextFormatString);
            if (DataNavigateUrlFields != null && DataNavigateUrlFields.Length > 0)
            {
                var values = new object[DataNavigateUrlFields.Length];
                for (int i = 0; i < values.Length; i++) values[i] = Data.Eval(row, DataNavigateUrlFields[i]);
                link.NavigateUrl = string.Format(CultureInfo.CurrentCulture, DataNavigateUrlFormatString ?? "{0}", values);
            }
            else link.NavigateUrl = NavigateUrl;
            if (!string.IsNullOrEmpty(Target)) link.Target = Target;
        }
    }

    public class GridImageColumn : GridColumn
    {
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataImageUrlFields { get; set; }
        public string DataImageUrlFormatString { get; set; }
        public string ImageUrl { get; set; }
        public string AlternateText { get; set; }
        public string DataAlternateTextField { get; set; }
        public string DataAlternateTextFormatString { get; set; }
        public Unit ImageWidth { get; set; }
        public Unit ImageHeight { get; set; }
        public ImageAlign ImageAlign { get; set; }

        public override void InitializeCell(TableCell cell, int columnIndex, GridItem inItem)
        {
            if (inItem is GridDataItem) cell.Controls.Add(new Image { AlternateText = AlternateText ?? string.Empty, ImageUrl = ImageUrl ?? string.Empty, Width = ImageWidth, Height = ImageHeight });
        }

        internal override void FillCell(TableCell cell, GridDataItem item, object row)
        {
            var img = (Image)cell.Controls[0];
            if (DataImageUrlFields != null && DataImageUrlFields.Length > 0)
            {
                var values = new object[DataImageUrlFields.Length];
                for (int i = 0; i < values.Length; i++) values[i] = Data.Eval(row, DataImageUrlFields[i]);
                img.ImageUrl = string.Format(CultureInfo.CurrentCulture, DataImageUrlFormatString ?? "{0}", values);
            }
            if (!string.IsNullOrEmpty(DataAlternateTextField)) img.AlternateText = Format(Data.Eval(row, DataAlternateTextField), DataAlternateTextFormatString);
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        internal GridTableView Owner;

        protected override void InsertItem(int index, GridColumn item)
        {
            item.OwnerTableView = Owner;
            // A column a page adds from code (once the grid keeps its state) is kept in ViewState.
            item.AddedInCode = Owner != null && Owner.OwnerGrid != null && Owner.OwnerGrid.Tracking;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, GridColumn item)
        {
            item.OwnerTableView = Owner;
            base.SetItem(index, item);
        }

        public GridColumn FindByUniqueName(string uniqueName)
        {
            var c = FindByUniqueNameSafe(uniqueName);
            if (c == null) throw new GridException("Cannot find a column with UniqueName '" + uniqueName + "'");
            return c;
        }

        public GridColumn FindByUniqueNameSafe(string uniqueName)
        {
            foreach (var c in this) if (c.UniqueName == uniqueName) return c;
            foreach (var c in this) if (string.Equals(c.UniqueName, uniqueName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        public GridColumn FindByDataField(string dataField)
        {
            var c = FindByDataFieldSafe(dataField);
            if (c == null) throw new GridException("Cannot find a column with DataField '" + dataField + "'");
            return c;
        }

        public GridColumn FindByDataFieldSafe(string dataField)
        {
            foreach (var c in this) if (c.BoundField == dataField) return c;
            foreach (var c in this) if (string.Equals(c.BoundField, dataField, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        public int FindIndex(Predicate<GridColumn> match)
        {
            for (int i = 0; i < Count; i++) if (match(this[i])) return i;
            return -1;
        }

        public void AddAt(int index, GridColumn column) { Insert(index, column); }
    }

    public class GridException : Exception
    {
        public GridException(string message) : base(message) { }
    }

    // ---------------- settings ----------------

    public class GridClientEvents
    {
        public string OnRowDblClick { get; set; }
        public string OnRowClick { get; set; }
        public string OnRowSelected { get; set; }
        public string OnRowDeselected { get; set; }
        public string OnRowSelecting { get; set; }
        public string OnGridCreated { get; set; }
        public string OnCommand { get; set; }
        public string OnRowContextMenu { get; set; }
        public string OnRowDataBound { get; set; }
    }

    public class GridSelectingSettings
    {
        public bool AllowRowSelect { get; set; }
        public bool EnableDragToSelectRows { get; set; }
        public bool UseClientSelectColumnOnly { get; set; }
        public string CellSelectionMode { get; set; }
    }

    public class GridScrollingSettings
    {
        public bool AllowScroll { get; set; }
        public bool UseStaticHeaders { get; set; }
        public bool SaveScrollPosition { get; set; }
        public Unit ScrollHeight { get; set; }
        public int FrozenColumnsCount { get; set; }
    }

    public class GridResizingSettings
    {
        public bool AllowColumnResize { get; set; }
        public bool AllowRowResize { get; set; }
        public bool ResizeGridOnColumnResize { get; set; }
        public bool EnableRealTimeResize { get; set; }
        public bool ClipCellContentOnResize { get; set; }
        public bool AllowResizeToFit { get; set; }
    }

    public class GridClientSettings
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridClientEvents ClientEvents { get; } = new GridClientEvents();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridSelectingSettings Selecting { get; } = new GridSelectingSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridScrollingSettings Scrolling { get; } = new GridScrollingSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridResizingSettings Resizing { get; } = new GridResizingSettings();
        public bool EnableRowHoverStyle { get; set; }
        public bool AllowColumnsReorder { get; set; }
        public bool ReorderColumnsOnClient { get; set; }
        public bool EnablePostBackOnRowClick { get; set; }
        public bool AllowKeyboardNavigation { get; set; }
        public bool AllowDragToGroup { get; set; }
    }

    public class GridPagerStyle : TableItemStyle
    {
        public GridPagerMode Mode { get; set; } = GridPagerMode.NextPrevAndNumeric;
        public int PageButtonCount { get; set; } = 10;
        public bool AlwaysVisible { get; set; }
        public string Position { get; set; }
        public string PageSizeLabelText { get; set; }
        public string PagerTextFormat { get; set; }
        public bool ShowPagerText { get; set; } = true;
        public string PageSizes { get; set; }
        public string PageSizeControlType { get; set; }
        public new bool Visible { get; set; } = true;
    }

    public class GridGroupingSettings
    {
        public bool ShowUnGroupButton { get; set; }
        public string GroupContinuesFormatString { get; set; }
    }

    public class GridExportSettings
    {
        public bool IgnorePaging { get; set; }
        public bool OpenInNewWindow { get; set; }
        public bool ExportOnlyData { get; set; }
        public string FileName { get; set; }
    }

    public class GridSortingSettings
    {
        public string SortedAscToolTip { get; set; }
        public string SortedDescToolTip { get; set; }
        public string SortToolTip { get; set; }
        public bool EnableSkinSortStyles { get; set; }
    }

    // ---------------- table view ----------------

    [ParseChildren(true)]
    public class GridTableView
    {
        private readonly GridColumnCollection _columns = new GridColumnCollection();
        private readonly GridSortExpressionCollection _sort = new GridSortExpressionCollection();
        private TableItemStyle _headerStyle, _itemStyle, _altStyle;

        public GridTableView() { _columns.Owner = this; }
        internal GridTableView(RadGrid owner) : this() { OwnerGrid = owner; }

        public RadGrid OwnerGrid { get; internal set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridColumnCollection Columns { get { return _columns; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridSortExpressionCollection SortExpressions { get { return _sort; } }

        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataKeyNames { get; set; } = new string[0];
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] ClientDataKeyNames { get; set; } = new string[0];

        public string Name { get; set; }
        public string DataMember { get; set; }
        public string FilterExpression { get; set; }
        public bool AllowCustomSorting { get; set; }
        public bool AllowMultiColumnSorting { get; set; }
        public bool AllowNaturalSort { get; set; } = true;
        /// <summary>
        /// No filter row is rendered, whatever AllowFilteringByColumn, CurrentFilterFunction or
        /// CurrentFilterValue hold. Telerik adds a row of filter boxes under the header when
        /// filtering by column is allowed.
        /// </summary>
        public bool AllowFilteringByColumn { get; set; }
        public bool? AutoGenerateColumns { get; set; }
        public bool ShowHeader { get; set; } = true;
        /// <summary>
        /// This stub renders no footer row, so ShowFooter, FooterText and FooterStyle change
        /// nothing in the output. Telerik adds a footer row to the table when ShowFooter is true.
        /// </summary>
        public bool ShowFooter { get; set; }
        public bool ShowHeadersWhenNoRecords { get; set; } = true;
        public string NoMasterRecordsText { get; set; } = "No records to display.";
        public string NoDetailRecordsText { get; set; }
        public bool EnableNoRecordsTemplate { get; set; } = true;
        /// <summary>
        /// No command item is ever rendered here, whatever CommandItemDisplay or
        /// CommandItemTemplate hold. Telerik shows the command item above and/or below the rows as
        /// CommandItemDisplay says.
        /// </summary>
        public GridCommandItemDisplay CommandItemDisplay { get; set; }
        public GridEditMode EditMode { get; set; }
        public GridTableLayout TableLayout { get; set; }
        public Unit Width { get; set; }
        public Unit Height { get; set; }
        public string CssClass { get; set; }
        public string Caption { get; set; }
        public string Summary { get; set; }
        public bool EnableViewState { get; set; } = true;
        public bool EnableHeaderContextMenu { get; set; }
        public string HierarchyLoadMode { get; set; }
        public string GroupLoadMode { get; set; }
        public string InsertItemDisplay { get; set; }
        public string ClientDataKeyNamesString { get; set; }
        public bool? AllowPaging { get; set; }
        public bool? AllowSorting { get; set; }
        public bool? AllowCustomPaging { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle HeaderStyle { get { return _headerStyle ?? (_headerStyle = new TableItemStyle()); } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle ItemStyle { get { return _itemStyle ?? (_itemStyle = new TableItemStyle()); } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle AlternatingItemStyle { get { return _altStyle ?? (_altStyle = new TableItemStyle()); } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridPagerStyle PagerStyle { get { return OwnerGrid != null ? OwnerGrid.PagerStyle : new GridPagerStyle(); } }

        /// <summary>
        /// NoRecordsTemplate is never instantiated, so an empty grid here always shows
        /// NoMasterRecordsText. Telerik shows the template instead when one is set and
        /// EnableNoRecordsTemplate is true.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate NoRecordsTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate CommandItemTemplate { get; set; }

        public int PageSize { get { return OwnerGrid.PageSize; } set { OwnerGrid.PageSize = value; } }
        public int CurrentPageIndex { get { return OwnerGrid.CurrentPageIndex; } set { OwnerGrid.CurrentPageIndex = value; } }
        public int VirtualItemCount { get { return OwnerGrid.VirtualItemCount; } set { OwnerGrid.VirtualItemCount = value; } }
        public int PageCount { get { return OwnerGrid.PageCount; } }
        public object DataSource { get { return OwnerGrid.DataSource; } set { OwnerGrid.DataSource = value; } }

        /// <summary>All columns that render: declared ones then auto-generated ones.</summary>
        public IList<GridColumn> RenderColumns { get { return OwnerGrid == null ? (IList<GridColumn>)_columns : OwnerGrid.AllColumns; } }
        public IList<GridColumn> AutoGeneratedColumns { get { return OwnerGrid == null ? new List<GridColumn>() : OwnerGrid.AutoColumns; } }

        public GridDataItemCollection Items { get { return OwnerGrid.Items; } }

        public GridItem[] GetItems(params GridItemType[] types)
        {
            var list = new List<GridItem>();
            var set = new HashSet<GridItemType>(types);
            foreach (var i in OwnerGrid.AllItems) if (set.Contains(i.ItemType)) list.Add(i);
            return list.ToArray();
        }

        public GridItem[] GetItems(GridItemType type) { return GetItems(new[] { type }); }

        public void Rebind() { OwnerGrid.Rebind(); }
        public void DataBind() { OwnerGrid.DataBind(); }
        public void ClearSelectedItems() { foreach (GridDataItem i in Items) i.Selected = false; }

        public GridTableView Clone()
        {
            var v = (GridTableView)MemberwiseClone();
            return v;
        }
    }

    // ---------------- items ----------------

    public class GridItem : TableRow, INamingContainer
    {
        private bool _selected;

        public GridItem(GridTableView ownerTableView, int itemIndex, int dataSetIndex, GridItemType itemType)
        {
            OwnerTableView = ownerTableView;
            ItemIndex = itemIndex;
            DataSetIndex = dataSetIndex;
            ItemType = itemType;
        }

        public GridItem(GridTableView owner, GridItemType itemType) : this(owner, -1, -1, itemType) { }

        public GridTableView OwnerTableView { get; private set; }
        public GridItemType ItemType { get; internal set; }
        public int ItemIndex { get; internal set; }
        public int DataSetIndex { get; internal set; }
        public string ItemIndexHierarchical { get { return ItemIndex.ToString(CultureInfo.InvariantCulture); } }
        public object DataItem { get; set; }
        public bool IsDataBound { get { return DataItem != null; } }
        public bool Display { get; set; } = true;
        public bool Edit { get; set; }
        public bool Expanded { get; set; }
        public bool IsInEditMode { get { return Edit; } }
        public virtual bool Selected { get { return _selected; } set { _selected = value; } }

        public void FireCommandEvent(string commandName, object commandArgument)
        {
            if (OwnerTableView != null && OwnerTableView.OwnerGrid != null)
                OwnerTableView.OwnerGrid.HandleCommand(this, this, new CommandEventArgs(commandName, commandArgument));
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            var ce = args as CommandEventArgs;
            if (ce != null && OwnerTableView != null && OwnerTableView.OwnerGrid != null)
            {
                OwnerTableView.OwnerGrid.HandleCommand(this, source, ce);
                return true;
            }
            return false;
        }

        internal TableCell CellFor(GridColumn column)
        {
            var cols = OwnerTableView.RenderColumns;
            int i = cols.IndexOf(column);
            if (i < 0 || i >= Cells.Count) throw new GridException("Cannot find a cell bound to column '" + (column == null ? null : column.UniqueName) + "'");
            return Cells[i];
        }

        internal TableCell CellFor(string uniqueName)
        {
            var cols = OwnerTableView.RenderColumns;
            int i = -1;
            for (int k = 0; k < cols.Count; k++) if (cols[k].UniqueName == uniqueName) { i = k; break; }
            if (i < 0) for (int k = 0; k < cols.Count; k++) if (string.Equals(cols[k].UniqueName, uniqueName, StringComparison.OrdinalIgnoreCase)) { i = k; break; }
            if (i < 0 || i >= Cells.Count) throw new GridException("Cannot find a cell bound to column name '" + uniqueName + "'");
            return Cells[i];
        }
    }

    public class GridHeaderItem : GridItem
    {
        public GridHeaderItem(GridTableView owner) : base(owner, -1, -1, GridItemType.Header) { }
        public TableCell this[string columnUniqueName] { get { return CellFor(columnUniqueName); } }
        public TableCell this[GridColumn column] { get { return CellFor(column); } }
    }

    public class GridFooterItem : GridItem
    {
        public GridFooterItem(GridTableView owner) : base(owner, -1, -1, GridItemType.Footer) { }
        public TableCell this[string columnUniqueName] { get { return CellFor(columnUniqueName); } }
    }

    public class GridPagerItem : GridItem
    {
        public GridPagerItem(GridTableView owner) : base(owner, -1, -1, GridItemType.Pager) { }
    }

    public class GridCommandItem : GridItem
    {
        public GridCommandItem(GridTableView owner) : base(owner, -1, -1, GridItemType.CommandItem) { }
    }

    public class GridNoRecordsItem : GridItem
    {
        public GridNoRecordsItem(GridTableView owner) : base(owner, -1, -1, GridItemType.NoRecordsItem) { }
    }

    public class GridEditableItem : GridItem
    {
        public GridEditableItem(GridTableView owner, int itemIndex, int dataSetIndex, GridItemType itemType) : base(owner, itemIndex, dataSetIndex, itemType) { }

        public TableCell this[string columnUniqueName] { get { return CellFor(columnUniqueName); } }
        public TableCell this[GridColumn column] { get { return CellFor(column); } }

        public object GetDataKeyValue(string keyName)
        {
            var grid = OwnerTableView.OwnerGrid;
            return grid == null ? null : grid.GetDataKeyValue(ItemIndex, keyName);
        }

        /// <summary>
        /// Each read returns a new, empty Hashtable in this stub. Telerik's holds the values the
        /// item had when it entered edit mode.
        /// </summary>
        public IDictionary SavedOldValues { get { return new Hashtable(); } }

        /// <summary>
        /// Here each bound column's cell Text is copied as rendered, so a value may be formatted,
        /// HTML-encoded or the "&amp;nbsp;" of an empty cell. Telerik's ExtractValues reads the
        /// values from the editors of an item in edit mode.
        /// </summary>
        public void ExtractValues(IDictionary newValues)
        {
            var cols = OwnerTableView.RenderColumns;
            for (int i = 0; i < cols.Count && i < Cells.Count; i++)
                if (!string.IsNullOrEmpty(cols[i].BoundField)) newValues[cols[i].BoundField] = Cells[i].Text;
        }
    }

    public class GridDataItem : GridEditableItem
    {
        public GridDataItem(GridTableView owner, int itemIndex, int dataSetIndex, GridItemType itemType) : base(owner, itemIndex, dataSetIndex, itemType) { }
        public GridDataItem(GridTableView owner, int itemIndex, int dataSetIndex) : this(owner, itemIndex, dataSetIndex, itemIndex % 2 == 0 ? GridItemType.Item : GridItemType.AlternatingItem) { }
        public string ClientID2 { get { return ClientID; } }
    }

    public class GridItemCollection : ReadOnlyCollection<GridItem>
    {
        public GridItemCollection(IList<GridItem> list) : base(list) { }

        /// <summary>Lets code assign the selection to a GridDataItem[] (Admin/Services/Queue does).</summary>
        public static implicit operator GridDataItem[](GridItemCollection items)
        {
            var list = new List<GridDataItem>();
            foreach (var i in items) { var d = i as GridDataItem; if (d != null) list.Add(d); }
            return list.ToArray();
        }
    }

    public class GridDataItemCollection : ReadOnlyCollection<GridDataItem>
    {
        public GridDataItemCollection(IList<GridDataItem> list) : base(list) { }

        /// <summary>The item whose hierarchical index (here: row index) is given.</summary>
        public GridDataItem this[string hierarchicalIndex]
        {
            get { foreach (var i in this) if (i.ItemIndexHierarchical == hierarchicalIndex) return i; return null; }
        }
    }

    // ---------------- event arguments ----------------

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item) { Item = item; }
        public GridItem Item { get; private set; }
        public bool Canceled { get; set; }
    }

    public class GridNeedDataSourceEventArgs : EventArgs
    {
        public GridNeedDataSourceEventArgs(GridRebindReason reason) { RebindReason = reason; }
        public GridRebindReason RebindReason { get; private set; }
        /// <summary>
        /// This is always false because the stub has no detail tables. Telerik sets it to true when
        /// a detail table asks for its data.
        /// </summary>
        public bool IsFromDetailTable { get { return false; } }
    }

    public class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, object commandSource, CommandEventArgs originalArgs) : base(originalArgs)
        {
            Item = item;
            CommandSource = commandSource;
        }
        public GridItem Item { get; private set; }
        public object CommandSource { get; private set; }
        public bool Canceled { get; set; }
        /// <summary>
        /// In this stub it does nothing and returns true. Telerik's ExecuteCommand runs the grid's
        /// default handling of the command.
        /// </summary>
        public bool ExecuteCommand(object source) { return true; }
    }

    public class GridSortCommandEventArgs : GridCommandEventArgs
    {
        public GridSortCommandEventArgs(GridItem item, string sortExpression, GridSortOrder oldOrder, GridSortOrder newOrder)
            : base(item, item, new CommandEventArgs("Sort", sortExpression))
        {
            SortExpression = sortExpression; OldSortOrder = oldOrder; NewSortOrder = newOrder;
        }
        public string SortExpression { get; private set; }
        public GridSortOrder OldSortOrder { get; private set; }
        public GridSortOrder NewSortOrder { get; private set; }
    }

    public class GridPageChangedEventArgs : GridCommandEventArgs
    {
        public GridPageChangedEventArgs(GridItem item, int newPageIndex) : base(item, item, new CommandEventArgs("Page", newPageIndex)) { NewPageIndex = newPageIndex; }
        public int NewPageIndex { get; private set; }
    }

    public class GridPageSizeChangedEventArgs : GridCommandEventArgs
    {
        public GridPageSizeChangedEventArgs(GridItem item, int newPageSize) : base(item, item, new CommandEventArgs("ChangePageSize", newPageSize)) { NewPageSize = newPageSize; }
        public int NewPageSize { get; private set; }
    }

    public class GridColumnCreatedEventArgs : EventArgs
    {
        public GridColumnCreatedEventArgs(GridColumn column, GridTableView ownerTableView) { Column = column; OwnerTableView = ownerTableView; }
        public GridColumn Column { get; private set; }
        public GridTableView OwnerTableView { get; private set; }
    }

    public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);
    public delegate void GridNeedDataSourceEventHandler(object sender, GridNeedDataSourceEventArgs e);
    public delegate void GridCommandEventHandler(object sender, GridCommandEventArgs e);
    public delegate void GridSortCommandEventHandler(object sender, GridSortCommandEventArgs e);
    public delegate void GridPageChangedEventHandler(object sender, GridPageChangedEventArgs e);
    public delegate void GridPageSizeChangedEventHandler(object sender, GridPageSizeChangedEventArgs e);
    public delegate void GridColumnCreatedEventHandler(object sender, GridColumnCreatedEventArgs e);

    // ---------------- the grid ----------------

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadGrid : WebControl, INamingContainer, IPostBackEventHandler, IPostBackDataHandler
    {
        private static readonly object EvNeedDataSource = new object(), EvItemDataBound = new object(), EvItemCreated = new object(),
            EvItemCommand = new object(), EvSortCommand = new object(), EvPageIndexChanged = new object(), EvPageSizeChanged = new object(),
            EvColumnCreated = new object(), EvDeleteCommand = new object(), EvUpdateCommand = new object(), EvInsertCommand = new object(),
            EvEditCommand = new object(), EvCancelCommand = new object(), EvDataBound = new object();

        private readonly GridTableView _master;
        private readonly GridPagerStyle _pagerStyle = new GridPagerStyle();
        private readonly List<GridColumn> _autoColumns = new List<GridColumn>();
        private readonly List<GridItem> _allItems = new List<GridItem>();
        private readonly List<GridDataItem> _dataItems = new List<GridDataItem>();
        private List<object[]> _keys = new List<object[]>();
        private HashSet<int> _postedSelection;
        private Table _table;
        private bool _bound;

        public RadGrid() : base(HtmlTextWriterTag.Div)
        {
            _master = new GridTableView(this);
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridTableView MasterTableView { get { return _master; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridClientSettings ClientSettings { get; } = new GridClientSettings();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridPagerStyle PagerStyle { get { return _pagerStyle; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridGroupingSettings GroupingSettings { get; } = new GridGroupingSettings();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridExportSettings ExportSettings { get; } = new GridExportSettings();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridSortingSettings SortingSettings { get; } = new GridSortingSettings();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle HeaderStyle { get { return _master.HeaderStyle; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle ItemStyle { get { return _master.ItemStyle; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle AlternatingItemStyle { get { return _master.AlternatingItemStyle; } }

        public GridColumnCollection Columns { get { return _master.Columns; } }
        public object DataSource { get; set; }
        /// <summary>
        /// The stub never reads DataSourceID; binding uses only DataSource or what NeedDataSource
        /// sets. Telerik binds to the data source control it names.
        /// </summary>
        public string DataSourceID { get; set; }
        public string DataMember { get; set; }
        public string Skin { get; set; }
        public bool AllowPaging { get { return (bool?)ViewState["AllowPaging"] ?? false; } set { ViewState["AllowPaging"] = value; } }
        public bool AllowCustomPaging { get { return (bool?)ViewState["AllowCustomPaging"] ?? false; } set { ViewState["AllowCustomPaging"] = value; } }
        public bool AllowSorting { get { return (bool?)ViewState["AllowSorting"] ?? false; } set { ViewState["AllowSorting"] = value; } }
        public bool AllowMultiRowSelection { get; set; }
        public bool AllowFilteringByColumn { get; set; }
        public bool AllowAutomaticDeletes { get; set; }
        public bool AllowAutomaticInserts { get; set; }
        public bool AllowAutomaticUpdates { get; set; }
        public bool AutoGenerateColumns { get; set; } = true;
        public bool EnableLinqExpressions { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowStatusBar { get; set; }
        public bool ShowHeader { get { return _master.ShowHeader; } set { _master.ShowHeader = value; } }
        public bool ShowFooter { get { return _master.ShowFooter; } set { _master.ShowFooter = value; } }
        public bool GroupingEnabled { get; set; }
        public bool EnableHeaderContextMenu { get; set; }
        public bool EnableEmbeddedSkins { get; set; }
        public GridLines GridLines { get; set; }
        public int PageSize { get { return (int?)ViewState["PageSize"] ?? 10; } set { ViewState["PageSize"] = value; } }
        public int CurrentPageIndex { get { return (int?)ViewState["CurrentPageIndex"] ?? 0; } set { ViewState["CurrentPageIndex"] = value; } }
        public int VirtualItemCount { get { return (int?)ViewState["VirtualItemCount"] ?? 0; } set { ViewState["VirtualItemCount"] = value; } }
        public int ItemCount { get { return (int?)ViewState["_total"] ?? 0; } }
        public int PageCount
        {
            get
            {
                if (!AllowPaging || PageSize <= 0) return 1;
                return Math.Max(1, (ItemCount + PageSize - 1) / PageSize);
            }
        }

        public event GridNeedDataSourceEventHandler NeedDataSource { add { Events.AddHandler(EvNeedDataSource, value); } remove { Events.RemoveHandler(EvNeedDataSource, value); } }
        public event GridItemEventHandler ItemDataBound { add { Events.AddHandler(EvItemDataBound, value); } remove { Events.RemoveHandler(EvItemDataBound, value); } }
        public event GridItemEventHandler ItemCreated { add { Events.AddHandler(EvItemCreated, value); } remove { Events.RemoveHandler(EvItemCreated, value); } }
        public event GridCommandEventHandler ItemCommand { add { Events.AddHandler(EvItemCommand, value); } remove { Events.RemoveHandler(EvItemCommand, value); } }
        public event GridCommandEventHandler DeleteCommand { add { Events.AddHandler(EvDeleteCommand, value); } remove { Events.RemoveHandler(EvDeleteCommand, value); } }
        public event GridCommandEventHandler UpdateCommand { add { Events.AddHandler(EvUpdateCommand, value); } remove { Events.RemoveHandler(EvUpdateCommand, value); } }
        public event GridCommandEventHandler InsertCommand { add { Events.AddHandler(EvInsertCommand, value); } remove { Events.RemoveHandler(EvInsertCommand, value); } }
        public event GridCommandEventHandler EditCommand { add { Events.AddHandler(EvEditCommand, value); } remove { Events.RemoveHandler(EvEditCommand, value); } }
        public event GridCommandEventHandler CancelCommand { add { Events.AddHandler(EvCancelCommand, value); } remove { Events.RemoveHandler(EvCancelCommand, value); } }
        public event GridSortCommandEventHandler SortCommand { add { Events.AddHandler(EvSortCommand, value); } remove { Events.RemoveHandler(EvSortCommand, value); } }
        public event GridPageChangedEventHandler PageIndexChanged { add { Events.AddHandler(EvPageIndexChanged, value); } remove { Events.RemoveHandler(EvPageIndexChanged, value); } }
        public event GridPageSizeChangedEventHandler PageSizeChanged { add { Events.AddHandler(EvPageSizeChanged, value); } remove { Events.RemoveHandler(EvPageSizeChanged, value); } }
        public event GridColumnCreatedEventHandler ColumnCreated { add { Events.AddHandler(EvColumnCreated, value); } remove { Events.RemoveHandler(EvColumnCreated, value); } }
        public event EventHandler DataBound { add { Events.AddHandler(EvDataBound, value); } remove { Events.RemoveHandler(EvDataBound, value); } }

        internal IList<GridColumn> AllColumns
        {
            get
            {
                var list = new List<GridColumn>(_master.Columns);
                list.AddRange(_autoColumns);
                return list;
            }
        }

        internal List<GridColumn> AutoColumns { get { return _autoColumns; } }

        internal List<GridItem> AllItems { get { EnsureChildControls(); return _allItems; } }

        public GridDataItemCollection Items { get { EnsureChildControls(); return new GridDataItemCollection(_dataItems); } }

        public GridItemCollection SelectedItems
        {
            get
            {
                EnsureChildControls();
                var list = new List<GridItem>();
                foreach (var i in _dataItems) if (i.Selected) list.Add(i);
                return new GridItemCollection(list);
            }
        }

        public int[] SelectedIndexes
        {
            get { var l = new List<int>(); foreach (GridDataItem i in SelectedItems) l.Add(i.ItemIndex); return l.ToArray(); }
        }

        public string SelectedValue
        {
            get
            {
                var s = SelectedItems;
                if (s.Count == 0 || _master.DataKeyNames.Length == 0) return null;
                return Data.ToText(GetDataKeyValue(s[0].ItemIndex, _master.DataKeyNames[0]));
            }
        }

        /// <summary>The keys a row keeps: DataKeyNames, then the ClientDataKeyNames (which its client data reads) not among them.</summary>
        private string[] KeyNames
        {
            get { var names = _master.DataKeyNames ?? new string[0]; return names.Concat((_master.ClientDataKeyNames ?? new string[0]).Except(names, StringComparer.OrdinalIgnoreCase)).ToArray(); }
        }

        internal object GetDataKeyValue(int itemIndex, string keyName)
        {
            var names = KeyNames;
            int k = Array.FindIndex(names, n => string.Equals(n, keyName, StringComparison.OrdinalIgnoreCase));
            if (k < 0 || itemIndex < 0 || itemIndex >= _keys.Count) return null;
            var row = _keys[itemIndex];
            return k < row.Length ? row[k] : null;
        }

        // ---------------- binding ----------------

        public void Rebind()
        {
            OnNeedDataSource(new GridNeedDataSourceEventArgs(_bound || (Page != null && Page.IsPostBack) ? GridRebindReason.ExplicitRebind : GridRebindReason.InitialLoad));
            DataBind();
        }

        protected virtual void OnNeedDataSource(GridNeedDataSourceEventArgs e)
        {
            var h = (GridNeedDataSourceEventHandler)Events[EvNeedDataSource];
            if (h != null) h(this, e);
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            if (DataSource == null && Events[EvNeedDataSource] != null && !_bound)
            {
                // Page.DataBind() before the grid has data: leave it to NeedDataSource at PreRender.
                return;
            }
            _bound = true;
            var rows = new List<object>();
            foreach (var r in Data.Enumerate(DataSource)) rows.Add(r);
            rows = SortAndFilter(rows);

            int total = AllowCustomPaging ? VirtualItemCount : rows.Count;
            ViewState["_total"] = total;
            IList<object> page = rows;
            if (AllowPaging && !AllowCustomPaging && PageSize > 0)
            {
                int pc = Math.Max(1, (rows.Count + PageSize - 1) / PageSize);
                if (CurrentPageIndex >= pc) CurrentPageIndex = pc - 1;
                if (CurrentPageIndex < 0) CurrentPageIndex = 0;
                page = rows.GetRange(CurrentPageIndex * PageSize, Math.Min(PageSize, rows.Count - CurrentPageIndex * PageSize));
            }

            // auto-generated columns
            _autoColumns.Clear();
            var autoNames = new List<string>();
            bool auto = _master.AutoGenerateColumns ?? AutoGenerateColumns;
            if (auto) foreach (var name in FieldNames(DataSource, rows)) autoNames.Add(name);
            ViewState["_auto"] = autoNames.ToArray();
            CreateAutoColumns(autoNames);

            BuildItems(page, page.Count);
            var hb = (EventHandler)Events[EvDataBound];
            if (hb != null) hb(this, EventArgs.Empty);
        }

        private void CreateAutoColumns(IEnumerable<string> names)
        {
            _autoColumns.Clear();
            foreach (var n in names)
            {
                var c = new GridBoundColumn { DataField = n, UniqueName = n, HeaderText = n, IsAutoGenerated = true, OwnerTableView = _master };
                _autoColumns.Add(c);
                var h = (GridColumnCreatedEventHandler)Events[EvColumnCreated];
                if (h != null) h(this, new GridColumnCreatedEventArgs(c, _master));
            }
        }

        private static IEnumerable<string> FieldNames(object source, List<object> rows)
        {
            if (source is DataSet && ((DataSet)source).Tables.Count > 0) source = ((DataSet)source).Tables[0];
            if (source is DataView) source = ((DataView)source).Table;
            if (source is DataTable)
            {
                foreach (DataColumn c in ((DataTable)source).Columns) yield return c.ColumnName;
                yield break;
            }
            if (rows.Count > 0 && rows[0] != null)
            {
                if (rows[0] is DataRowView) { foreach (DataColumn c in ((DataRowView)rows[0]).DataView.Table.Columns) yield return c.ColumnName; yield break; }
                foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(rows[0])) yield return p.Name;
            }
        }

        private List<object> SortAndFilter(List<object> rows)
        {
            var table = DataSource as DataTable ?? (DataSource is DataView ? ((DataView)DataSource).Table : null);
            if (table != null && (!string.IsNullOrEmpty(_master.FilterExpression) || (!_master.AllowCustomSorting && _master.SortExpressions.Count > 0)))
            {
                try
                {
                    var view = new DataView(table);
                    if (!string.IsNullOrEmpty(_master.FilterExpression)) view.RowFilter = _master.FilterExpression;
                    if (!_master.AllowCustomSorting) view.Sort = _master.SortExpressions.GetSortString();
                    var list = new List<object>();
                    foreach (DataRowView r in view) list.Add(r);
                    return list;
                }
                catch (Exception) { return rows; }
            }
            if (!_master.AllowCustomSorting && _master.SortExpressions.Count > 0)
            {
                var exprs = new List<GridSortExpression>(_master.SortExpressions);
                var sorted = new List<object>(rows);
                var idx = new Dictionary<object, int>();
                for (int i = 0; i < sorted.Count; i++) if (sorted[i] != null && !idx.ContainsKey(sorted[i])) idx[sorted[i]] = i;
                sorted.Sort((a, b) =>
                {
                    foreach (var e in exprs)
                    {
                        if (e.SortOrder == GridSortOrder.None) continue;
                        int c = Comparer.Default.Compare(Norm(Data.Eval(a, e.FieldName)), Norm(Data.Eval(b, e.FieldName)));
                        if (c != 0) return e.SortOrder == GridSortOrder.Descending ? -c : c;
                    }
                    int ia, ib;
                    idx.TryGetValue(a ?? new object(), out ia); idx.TryGetValue(b ?? new object(), out ib);
                    return ia.CompareTo(ib);
                });
                return sorted;
            }
            return rows;
        }

        private static object Norm(object v) { return v is DBNull ? null : v; }

        private void EnsureTable()
        {
            Controls.Clear();
            _table = new Table();
            Controls.Add(_table);
            _allItems.Clear();
            _dataItems.Clear();
        }

        /// <summary>Builds the rows: from data (rows != null) or, on a postback, from ViewState (rows == null).</summary>
        private void BuildItems(IList<object> rows, int count)
        {
            EnsureTable();
            ChildControlsCreated = true;
            var cols = AllColumns;

            var header = new GridHeaderItem(_master);
            for (int c = 0; c < cols.Count; c++)
            {
                var cell = new TableHeaderCell();
                header.Cells.Add(cell);
                cols[c].InitializeCell(cell, c, header);
            }
            OnItemCreated(header);
            _table.Rows.Add(header);
            _allItems.Add(header);
            for (int c = 0; c < cols.Count; c++) if (rows != null) header.Cells[c].Text = cols[c].HeaderText ?? string.Empty;

            if (rows != null) _keys = new List<object[]>();
            var keyNames = KeyNames;
            for (int r = 0; r < count; r++)
            {
                var item = new GridDataItem(_master, r, r);
                for (int c = 0; c < cols.Count; c++)
                {
                    var cell = new TableCell();
                    item.Cells.Add(cell);
                    cols[c].InitializeCell(cell, c, item);
                }
                OnItemCreated(item);
                _table.Rows.Add(item);
                _allItems.Add(item);
                _dataItems.Add(item);
                if (rows != null)
                {
                    var row = rows[r];
                    item.DataItem = row;
                    var key = new object[keyNames.Length];
                    for (int k = 0; k < key.Length; k++) { var v = Data.Eval(row, keyNames[k]); key[k] = v is DBNull ? null : v; }
                    _keys.Add(key);
                    for (int c = 0; c < cols.Count; c++) cols[c].FillCell(item.Cells[c], item, row);
                    item.DataBind();
                    var h = (GridItemEventHandler)Events[EvItemDataBound];
                    if (h != null) h(this, new GridItemEventArgs(item));
                }
                else if (_postedSelection != null) item.Selected = _postedSelection.Contains(r);
            }
            if (rows != null) ViewState["_rc"] = count;
        }

        protected virtual void OnItemCreated(GridItem item)
        {
            var h = (GridItemEventHandler)Events[EvItemCreated];
            if (h != null) h(this, new GridItemEventArgs(item));
        }

        protected override void CreateChildControls()
        {
            var rc = ViewState["_rc"];
            if (rc == null) return;
            var auto = ViewState["_auto"] as string[];
            if (auto != null) CreateAutoColumns(auto);
            BuildItems(null, (int)rc);
        }

        internal bool Tracking { get { return IsTrackingViewState; } }

        protected override object SaveViewState()
        {
            // Bound columns added from code: unique name, data field, header text, tooltip, width.
            ViewState["_added"] = _master.Columns.Where(c => c.AddedInCode && c is GridBoundColumn)
                .Select(c => new[] { c.UniqueName, ((GridBoundColumn)c).DataField, c.HeaderText, c.HeaderTooltip, c.HeaderStyle.Width.ToString() }).ToArray();
            ViewState["_sort"] = _master.SortExpressions.Save();
            var keys = new object[_keys.Count];
            for (int i = 0; i < keys.Length; i++) keys[i] = _keys[i];
            return new Pair(base.SaveViewState(), keys);
        }

        protected override void LoadViewState(object savedState)
        {
            var p = savedState as Pair;
            if (p == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(p.First);
            _keys = new List<object[]>();
            foreach (object[] k in (object[])p.Second) _keys.Add(k);
            var sort = ViewState["_sort"] as string;
            if (sort != null) _master.SortExpressions.Load(sort);
            foreach (var a in ViewState["_added"] as string[][] ?? new string[0][])
                if (_master.Columns.FindByUniqueNameSafe(a[0]) == null)
                {
                    var c = new GridBoundColumn { UniqueName = a[0], DataField = a[1], SortExpression = a[1], HeaderText = a[2], HeaderTooltip = a[3] };
                    if (!string.IsNullOrEmpty(a[4])) { c.HeaderStyle.Width = Unit.Parse(a[4], CultureInfo.InvariantCulture); c.ItemStyle.Width = c.HeaderStyle.Width; }
                    _master.Columns.Add(c);
                    c.AddedInCode = true;
                }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            _postedSelection = new HashSet<int>();
            var values = postCollection.GetValues(UniqueID + "$sel");
            if (values != null)
                foreach (var v in values) { int i; if (int.TryParse(v, out i)) _postedSelection.Add(i); }
            if (ChildControlsCreated)
                foreach (var i in _dataItems) i.Selected = _postedSelection.Contains(i.ItemIndex);
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        // ---------------- commands ----------------

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            RaisePostBackEvent(eventArgument);
        }

        protected virtual void RaisePostBackEvent(string eventArgument)
        {
            EnsureChildControls();
            var parts = (eventArgument ?? string.Empty).Split(new[] { '|' }, 4);
            GridItem header = _allItems.Count > 0 ? _allItems[0] : new GridHeaderItem(_master);
            switch (parts[0])
            {
                case "Sort":
                    if (parts.Length > 1) HandleCommand(header, this, new CommandEventArgs("Sort", parts[1]));
                    break;
                case "Page":
                    if (parts.Length > 1) HandleCommand(header, this, new CommandEventArgs("Page", parts[1]));
                    break;
                case "PageSize":
                    if (parts.Length > 1) HandleCommand(header, this, new CommandEventArgs("ChangePageSize", parts[1]));
                    break;
                case "Cmd":
                    if (parts.Length < 3) return;
                    int idx;
                    GridItem item = int.TryParse(parts[2], out idx) && idx >= 0 && idx < _dataItems.Count ? _dataItems[idx] : header;
                    HandleCommand(item, this, new CommandEventArgs(parts[1], parts.Length > 3 ? parts[3] : string.Empty));
                    break;
            }
        }

        internal void HandleCommand(GridItem item, object source, CommandEventArgs ce)
        {
            string name = ce.CommandName ?? string.Empty;
            if (name == "Sort")
            {
                string expr = Convert.ToString(ce.CommandArgument);
                var existing = _master.SortExpressions[expr];
                var old = existing == null ? GridSortOrder.None : existing.SortOrder;
                var next = old == GridSortOrder.None ? GridSortOrder.Ascending : old == GridSortOrder.Ascending ? GridSortOrder.Descending : (_master.AllowNaturalSort ? GridSortOrder.None : GridSortOrder.Ascending);
                var se = new GridSortCommandEventArgs(item, expr, old, next);
                RaiseCommand(EvItemCommand, se);
                if (se.Canceled) return;
                var h = (GridSortCommandEventHandler)Events[EvSortCommand];
                if (h != null) h(this, se);
                if (se.Canceled) return;
                if (!_master.AllowMultiColumnSorting) _master.SortExpressions.Clear();
                if (next != GridSortOrder.None) _master.SortExpressions.AddSortExpression(new GridSortExpression(expr, next));
                else { var e = _master.SortExpressions[expr]; if (e != null) _master.SortExpressions.Remove(e); }
                Rebind();
                return;
            }
            if (name == "Page")
            {
                string arg = Convert.ToString(ce.CommandArgument);
                int pi = CurrentPageIndex, pc = PageCount;
                switch (arg)
                {
                    case "Next": pi++; break;
                    case "Prev": pi--; break;
                    case "First": pi = 0; break;
                    case "Last": pi = pc - 1; break;
                    default: int.TryParse(arg, out pi); break;
                }
                pi = Math.Max(0, Math.Min(pi, pc - 1));
                var pe = new GridPageChangedEventArgs(item, pi);
                RaiseCommand(EvItemCommand, pe);
                if (pe.Canceled) return;
                var h = (GridPageChangedEventHandler)Events[EvPageIndexChanged];
                if (h != null) h(this, pe);
                if (pe.Canceled) return;
                CurrentPageIndex = pi;
                Rebind();
                return;
            }
            if (name == "ChangePageSize")
            {
                int size;
                if (!int.TryParse(Convert.ToString(ce.CommandArgument), out size) || size <= 0) return;
                var pe = new GridPageSizeChangedEventArgs(item, size);
                RaiseCommand(EvItemCommand, pe);
                if (pe.Canceled) return;
                var h = (GridPageSizeChangedEventHandler)Events[EvPageSizeChanged];
                if (h != null) h(this, pe);
                if (pe.Canceled) return;
                PageSize = size;
                CurrentPageIndex = 0;
                Rebind();
                return;
            }
            var ge = new GridCommandEventArgs(item, source, ce);
            RaiseCommand(EvItemCommand, ge);
            if (ge.Canceled) return;
            // Edit, Cancel, Update, PerformInsert and Delete only raise their events here. No item
            // enters or leaves edit mode, the grid is not rebound, and the AllowAutomatic settings
            // are never applied. In Telerik, Edit and Cancel switch the item's edit mode and
            // rebind the grid.
            switch (name)
            {
                case "Select": item.Selected = true; break;
                case "Deselect": item.Selected = false; break;
                case "Delete": RaiseCommand(EvDeleteCommand, ge); break;
                case "Update": RaiseCommand(EvUpdateCommand, ge); break;
                case "PerformInsert": RaiseCommand(EvInsertCommand, ge); break;
                case "Edit": RaiseCommand(EvEditCommand, ge); break;
                case "Cancel": RaiseCommand(EvCancelCommand, ge); break;
                case "RebindGrid": Rebind(); break;
            }
        }

        private void RaiseCommand(object key, GridCommandEventArgs e)
        {
            var h = (GridCommandEventHandler)Events[key];
            if (h != null) h(this, e);
        }

        // ---------------- rendering ----------------

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!_bound && ViewState["_rc"] == null) Rebind();
            Shim.Register(Page);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("RadGrid " + CssClass).Trim());
            writer.AddAttribute("data-rad", "grid");
            writer.AddAttribute("data-uid", UniqueID);
            // Only the row double-click, row-click and row-selected client handlers are written
            // out. OnRowSelecting, OnRowDeselected, OnGridCreated, OnCommand, OnRowContextMenu and
            // OnRowDataBound are stored but never rendered, whereas Telerik calls each handler on
            // its client event.
            Shim.AddClientAttr(writer, "ondblclick", ClientSettings.ClientEvents.OnRowDblClick);
            Shim.AddClientAttr(writer, "onrowclick", ClientSettings.ClientEvents.OnRowClick);
            Shim.AddClientAttr(writer, "onrowselected", ClientSettings.ClientEvents.OnRowSelected);
            if (AllowMultiRowSelection) writer.AddAttribute("data-multi", "1");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            EnsureChildControls();
            var cols = AllColumns;
            bool hasSelectColumn = false;
            foreach (var c in cols) if (c is GridClientSelectColumn && c.Visible) hasSelectColumn = true;
            bool extraSelect = !hasSelectColumn && ClientSettings.Selecting.AllowRowSelect;
            string selName = UniqueID + "$sel";

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rgMasterTable");
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "1");
            writer.AddStyleAttribute("border-collapse", "collapse");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);

            // header
            var header = _allItems.Count > 0 ? _allItems[0] as GridHeaderItem : null;
            // ShowHeadersWhenNoRecords is never read, so the header row renders even when there
            // are no rows. Telerik hides the header in that case when the setting is false.
            if (_master.ShowHeader)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Thead);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                if (extraSelect) { writer.RenderBeginTag(HtmlTextWriterTag.Th); writer.RenderEndTag(); }
                for (int c = 0; c < cols.Count; c++)
                {
                    var col = cols[c];
                    if (!col.Visible) continue;
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "rgHeader");
                    if (!col.Display) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                    if (!col.HeaderStyle.Width.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Width, col.HeaderStyle.Width.ToString());
                    if (!string.IsNullOrEmpty(col.HeaderTooltip)) writer.AddAttribute(HtmlTextWriterAttribute.Title, col.HeaderTooltip);
                    writer.RenderBeginTag(HtmlTextWriterTag.Th);
                    if (col is GridClientSelectColumn)
                    {
                        if (AllowMultiRowSelection)
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, OnClick(header, c) ?? "RadShim.gridSelectAll(this)");
                            writer.RenderBeginTag(HtmlTextWriterTag.Input);
                            writer.RenderEndTag();
                        }
                    }
                    else
                    {
                        var cell = header != null && c < header.Cells.Count ? header.Cells[c] : null;
                        string text = cell != null && cell.Text.Length > 0 ? cell.Text : System.Web.HttpUtility.HtmlEncode(col.HeaderText ?? string.Empty);
                        bool hasControls = cell != null && cell.Controls.Count > 0;
                        string sortExpr = col.SortExpression;
                        if (AllowSorting && col.AllowSorting && !string.IsNullOrEmpty(sortExpr) && !hasControls)
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + Page.ClientScript.GetPostBackEventReference(this, "Sort|" + sortExpr));
                            writer.AddAttribute("data-sort", sortExpr);
                            writer.RenderBeginTag(HtmlTextWriterTag.A);
                            writer.Write(text);
                            writer.RenderEndTag();
                            var se = _master.SortExpressions[sortExpr];
                            if (se != null && se.SortOrder != GridSortOrder.None) writer.Write(se.SortOrder == GridSortOrder.Ascending ? " &#9650;" : " &#9660;");
                        }
                        else if (hasControls) foreach (Control ctl in cell.Controls) ctl.RenderControl(writer);
                        else writer.Write(text);
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
                writer.RenderEndTag();
            }

            // rows
            writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
            int visibleCols = (extraSelect ? 1 : 0);
            foreach (var c in cols) if (c.Visible) visibleCols++;
            if (_dataItems.Count == 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rgNoRecords");
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute(HtmlTextWriterAttribute.Colspan, Math.Max(1, visibleCols).ToString());
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.WriteEncodedText(_master.NoMasterRecordsText ?? string.Empty);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            foreach (var item in _dataItems)
            {
                if (!item.Visible || !item.Display) continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Id, item.ClientID);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, (item.ItemType == GridItemType.AlternatingItem ? "rgAltRow" : "rgRow") + (item.Selected ? " rgSelectedRow" : string.Empty) + (string.IsNullOrEmpty(item.CssClass) ? string.Empty : " " + item.CssClass));
                writer.AddAttribute("data-idx", item.ItemIndex.ToString(CultureInfo.InvariantCulture));
                var rowStyle = item.ControlStyle.GetStyleAttributes(item);
                foreach (string k in item.Style.Keys) rowStyle[k] = item.Style[k];
                if (rowStyle.Count > 0) writer.AddAttribute(HtmlTextWriterAttribute.Style, rowStyle.Value);
                var ck = _master.ClientDataKeyNames ?? new string[0];
                if (ck.Length > 0)
                {
                    var sb = new StringBuilder("{");
                    foreach (var k in ck) sb.Append(Shim.JsString(k)).Append(':').Append(Shim.JsString(Data.ToText(GetDataKeyValue(item.ItemIndex, k)))).Append(',');
                    writer.AddAttribute("data-keys", sb.ToString().TrimEnd(',') + "}");
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                if (extraSelect) { writer.RenderBeginTag(HtmlTextWriterTag.Td); RenderCheckbox(writer, selName, item); writer.RenderEndTag(); }
                for (int c = 0; c < cols.Count && c < item.Cells.Count; c++)
                {
                    var col = cols[c];
                    if (!col.Visible) continue;
                    var cell = item.Cells[c];
                    if (col is GridClientSelectColumn)
                    {
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        var click = OnClick(item, c);
                        if (click != null) writer.AddAttribute(HtmlTextWriterAttribute.Onclick, click);
                        RenderCheckbox(writer, selName, item);
                        writer.RenderEndTag();
                        continue;
                    }
                    if (!col.Display) cell.Style[HtmlTextWriterStyle.Display] = "none";
                    if (!col.ItemStyle.IsEmpty) cell.MergeStyle(col.ItemStyle);
                    cell.RenderControl(writer);
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();

            // pager
            if (AllowPaging && (PageCount > 1 || _pagerStyle.AlwaysVisible) && _pagerStyle.Visible)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tfoot);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rgPager");
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute(HtmlTextWriterAttribute.Colspan, Math.Max(1, visibleCols).ToString());
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                // PagerStyle.Mode, PageSizes, PageSizeLabelText, PagerTextFormat and ShowPagerText
                // are ignored. The pager is always a Prev link, numbered page links, a Next link
                // and a fixed "Page x of y, n items" text, while Telerik lays the pager out
                // according to Mode and PagerTextFormat.
                int pc = PageCount, cur = CurrentPageIndex, span = Math.Max(1, _pagerStyle.PageButtonCount);
                int first = (cur / span) * span, last = Math.Min(pc - 1, first + span - 1);
                if (cur > 0) PagerLink(writer, "Prev", "&lt;");
                for (int p = first; p <= last; p++)
                {
                    if (p == cur) { writer.AddAttribute(HtmlTextWriterAttribute.Class, "rgCurrentPage"); writer.RenderBeginTag(HtmlTextWriterTag.Span); writer.Write((p + 1).ToString()); writer.RenderEndTag(); writer.Write(" "); }
                    else PagerLink(writer, p.ToString(CultureInfo.InvariantCulture), (p + 1).ToString(CultureInfo.InvariantCulture));
                }
                if (cur < pc - 1) PagerLink(writer, "Next", "&gt;");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rgInfoPart");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.Write(string.Format(CultureInfo.CurrentCulture, " Page {0} of {1}, {2} items", cur + 1, pc, ItemCount));
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        private void PagerLink(HtmlTextWriter writer, string arg, string text)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + Page.ClientScript.GetPostBackEventReference(this, "Page|" + arg));
            writer.AddAttribute("data-page", arg);
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write(text);
            writer.RenderEndTag();
            writer.Write(" ");
        }

        /// <summary>The onclick a page gave the select column's CheckBox in the item's cell.</summary>
        private static string OnClick(GridItem item, int column)
        {
            var box = item != null && column < item.Cells.Count && item.Cells[column].Controls.Count > 0 ? item.Cells[column].Controls[0] as CheckBox : null;
            return box == null ? null : box.Attributes["onclick"];
        }

        private void RenderCheckbox(HtmlTextWriter writer, string name, GridDataItem item)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, AllowMultiRowSelection ? "checkbox" : "radio");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, name);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, item.ItemIndex.ToString(CultureInfo.InvariantCulture));
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rgSelect");
            if (item.Selected) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
