// Stand-in for the row model of Telerik's grid: rows (items) of a table view, their cells by
// column, and the item event arguments.
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridItemType { Header, Item, AlternatingItem, Footer, Pager }

    public class GridColumn
    {
        public string UniqueName { get; set; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
    }

    public class GridTableView
    {
        private readonly GridColumnCollection _columns = new GridColumnCollection();

        public GridColumnCollection Columns { get { return _columns; } }
    }

    public class GridItem : TableRow
    {
        public GridItem(GridTableView owner, GridItemType itemType)
        {
            OwnerTableView = owner;
            ItemType = itemType;
        }

        public GridTableView OwnerTableView { get; private set; }
        public GridItemType ItemType { get; private set; }
    }

    /// <summary>A data row: one cell per column of its table view, reached by column or unique name.</summary>
    public class GridDataItem : GridItem
    {
        public GridDataItem(GridTableView owner, GridItemType itemType) : base(owner, itemType)
        {
            foreach (var column in owner.Columns) Cells.Add(new TableCell());
        }

        public TableCell this[GridColumn column] { get { return Cells[OwnerTableView.Columns.IndexOf(column)]; } }

        public TableCell this[string uniqueName]
        {
            get { return Cells[OwnerTableView.Columns.FindIndex(c => c.UniqueName == uniqueName)]; }
        }
    }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item)
        {
            Item = item;
        }

        public GridItem Item { get; private set; }
    }
}
