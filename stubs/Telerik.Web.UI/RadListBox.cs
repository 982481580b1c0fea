// Stand-in for Telerik's RadListBox (with transfer) and RadListBoxItem.
//
// Renders an HTML <select multiple name="<UniqueID>"> whose option values are the item indexes;
// with AllowTransfer (and TransferToID naming the other list box) transfer buttons post back.
// Items are kept in ViewState.
//
// HTTP post format:
//   selection: <list UniqueID>=<item index> (repeat the field for several items); with CheckBoxes,
//              <list UniqueID>$chk=<item index> for each checked item.
//   transfer : __EVENTTARGET=<UniqueID of the list box that has TransferToID>
//              __EVENTARGUMENT=transfer|to|<i,j,...>     move those items of this list into TransferToID
//                            | transfer|from|<i,j,...>   move those items of the TransferToID list into this one
//                            | transfer|to|all  / transfer|from|all
//   raises Transferring (e.SourceListBox, e.DestinationListBox, e.Items; Cancel stops it), moves the
//   items, then raises Transferred — both on the list box that has TransferToID.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Imitates the list box with plain form controls: it renders a native multi-select, optional
    /// checkbox rows and four transfer buttons, whereas Telerik's control renders its own item list
    /// driven by client script. Items and their Selected and Checked flags travel in ViewState and
    /// are re-read from the posted form on each request.
    /// </summary>
    public class RadListBoxItem : ControlItem
    {
        internal RadListBox Owner;

        public RadListBoxItem() { }
        public RadListBoxItem(string text) { Text = text; Value = text; }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }

        public bool Selected { get { return (bool?)ViewState["Selected"] ?? false; } set { ViewState["Selected"] = value; } }
        public bool Checked { get { return (bool?)ViewState["Checked"] ?? false; } set { ViewState["Checked"] = value; } }
        public bool AllowDrag { get; set; } = true;
        public object DataItem { get; internal set; }
        public RadListBox ListBox { get { return Owner; } }
        public int Index { get { return Owner == null ? -1 : Owner.Items.IndexOf(this); } }

        public void Remove()
        {
            if (Owner != null) Owner.Items.Remove(this);
        }
    }

    public class RadListBoxItemCollection : ControlItemCollection<RadListBoxItem>
    {
        public RadListBoxItemCollection() { }
        internal RadListBoxItemCollection(RadListBox owner)
        {
            Added = i => i.Owner = owner;
            Removed = i => { if (i.Owner == owner) i.Owner = null; };
        }
    }

    public class RadListBoxTransferringEventArgs : EventArgs
    {
        public RadListBoxTransferringEventArgs(IList<RadListBoxItem> items, RadListBox source, RadListBox destination)
        {
            Items = items; SourceListBox = source; DestinationListBox = destination;
        }
        public IList<RadListBoxItem> Items { get; private set; }
        public RadListBox SourceListBox { get; private set; }
        public RadListBox DestinationListBox { get; private set; }
        public bool Cancel { get; set; }
    }

    public class RadListBoxTransferredEventArgs : EventArgs
    {
        public RadListBoxTransferredEventArgs(IList<RadListBoxItem> items, RadListBox source, RadListBox destination)
        {
            Items = items; SourceListBox = source; DestinationListBox = destination;
        }
        public IList<RadListBoxItem> Items { get; private set; }
        public RadListBox SourceListBox { get; private set; }
        public RadListBox DestinationListBox { get; private set; }
    }

    public class RadListBoxEventArgs : EventArgs
    {
        public RadListBoxEventArgs(IList<RadListBoxItem> items) { Items = items; }
        public IList<RadListBoxItem> Items { get; private set; }
    }

    public class RadListBoxItemEventArgs : EventArgs
    {
        public RadListBoxItemEventArgs(RadListBoxItem item) { Item = item; }
        public RadListBoxItem Item { get; private set; }
    }

    public delegate void RadListBoxTransferringEventHandler(object sender, RadListBoxTransferringEventArgs e);
    public delegate void RadListBoxTransferredEventHandler(object sender, RadListBoxTransferredEventArgs e);
    public delegate void RadListBoxItemEventHandler(object sender, RadListBoxItemEventArgs e);

    public enum ListBoxSelectionMode { Single, Multiple }
    public enum ListBoxTransferMode { Move, Copy }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadListBox : WebControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler
    {
        private static readonly object EvTransferring = new object(), EvTransferred = new object(), EvItemDataBound = new object(),
            EvSelectedIndexChanged = new object();
        private readonly RadListBoxItemCollection _items;
        private bool _selectionChanged;

        public RadListBox() : base(HtmlTextWriterTag.Div) { _items = new RadListBoxItemCollection(this); }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadListBoxItemCollection Items { get { return _items; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ButtonSettingsStub ButtonSettings { get; } = new ButtonSettingsStub();

        public object DataSource { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        /// <summary>
        /// DataBind never reads DataSortField and adds rows in source order, whereas Telerik's
        /// control sorts the bound items by that field.
        /// </summary>
        public string DataSortField { get; set; }
        public bool AppendDataBoundItems { get; set; }
        public bool AllowTransfer { get; set; }
        public bool AllowTransferOnDoubleClick { get; set; }
        /// <summary>
        /// AllowReorder, AllowDelete and EnableDragAndDrop are stored but never read, so no reorder
        /// or delete buttons and no drag and drop are rendered, unlike Telerik's control, which
        /// offers them when these are set.
        /// </summary>
        public bool AllowReorder { get; set; }
        public bool AllowDelete { get; set; }
        /// <summary>
        /// AutoPostBack is never read here, so changing the selection does not post back by itself,
        /// as it does in Telerik's control; AutoPostBackOnTransfer is never read either.
        /// </summary>
        public bool AutoPostBack { get; set; }
        public bool AutoPostBackOnTransfer { get; set; }
        public bool EnableDragAndDrop { get; set; }
        public bool CheckBoxes { get; set; }
        /// <summary>
        /// ShowCheckAll and EmptyMessage are never read: no check-all box is rendered and an empty
        /// list shows no message, unlike Telerik's control.
        /// </summary>
        public bool ShowCheckAll { get; set; }
        public string TransferToID { get; set; }
        public ListBoxTransferMode TransferMode { get; set; }
        /// <summary>
        /// SelectionMode is stored but never read; the select always carries the multiple
        /// attribute, so Single does not limit the user to one item as it does in Telerik's
        /// control.
        /// </summary>
        public ListBoxSelectionMode SelectionMode { get; set; }
        public string Skin { get; set; }
        public string EmptyMessage { get; set; }
        /// <summary>
        /// These client handler names are never rendered, so no client function runs on transfer or
        /// selection change, whereas Telerik's control calls them.
        /// </summary>
        public string OnClientTransferring { get; set; }
        public string OnClientTransferred { get; set; }
        public string OnClientSelectedIndexChanged { get; set; }

        public event RadListBoxTransferringEventHandler Transferring { add { Events.AddHandler(EvTransferring, value); } remove { Events.RemoveHandler(EvTransferring, value); } }
        public event RadListBoxTransferredEventHandler Transferred { add { Events.AddHandler(EvTransferred, value); } remove { Events.RemoveHandler(EvTransferred, value); } }
        public event RadListBoxItemEventHandler ItemDataBound { add { Events.AddHandler(EvItemDataBound, value); } remove { Events.RemoveHandler(EvItemDataBound, value); } }
        public event EventHandler SelectedIndexChanged { add { Events.AddHandler(EvSelectedIndexChanged, value); } remove { Events.RemoveHandler(EvSelectedIndexChanged, value); } }

        public IList<RadListBoxItem> SelectedItems { get { return _items.FindAll(i => i.Selected); } }
        public IList<RadListBoxItem> CheckedItems { get { return _items.FindAll(i => i.Checked); } }
        public RadListBoxItem SelectedItem { get { foreach (var i in _items) if (i.Selected) return i; return null; } }
        public int SelectedIndex
        {
            get { var s = SelectedItem; return s == null ? -1 : s.Index; }
            set { ClearSelection(); if (value >= 0 && value < _items.Count) _items[value].Selected = true; }
        }
        public string SelectedValue
        {
            get { var s = SelectedItem; return s == null ? string.Empty : s.Value; }
            set { ClearSelection(); var i = _items.FindItemByValue(value); if (i != null) i.Selected = true; }
        }

        public RadListBoxItem FindItemByValue(string value) { return _items.FindItemByValue(value); }
        public RadListBoxItem FindItemByText(string text) { return _items.FindItemByText(text); }
        public int FindItemIndexByValue(string value) { var i = _items.FindItemByValue(value); return i == null ? -1 : i.Index; }
        public void ClearSelection() { foreach (var i in _items) i.Selected = false; }
        public void ClearChecked() { foreach (var i in _items) i.Checked = false; }

        public RadListBox TransferTo
        {
            get
            {
                if (string.IsNullOrEmpty(TransferToID)) return null;
                for (Control nc = NamingContainer; nc != null; nc = nc.NamingContainer)
                {
                    var c = nc.FindControl(TransferToID) as RadListBox;
                    if (c != null) return c;
                    if (nc is Page) break;
                }
                return null;
            }
        }

        public void Transfer(RadListBoxItem item, RadListBox source, RadListBox destination)
        {
            source.Items.Remove(item);
            item.Selected = false;
            destination.Items.Add(item);
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            if (DataSource == null) return;
            if (!AppendDataBoundItems) _items.Clear();
            foreach (var row in Data.Enumerate(DataSource))
            {
                string text, value;
                Data.TextValue(row, DataTextField, DataValueField, out text, out value);
                var item = new RadListBoxItem(text, value) { DataItem = row };
                _items.Add(item);
                var h = (RadListBoxItemEventHandler)Events[EvItemDataBound];
                if (h != null) h(this, new RadListBoxItemEventArgs(item));
            }
        }

        protected override object SaveViewState()
        {
            var items = new object[_items.Count];
            for (int i = 0; i < items.Length; i++) items[i] = _items[i].SaveItemState();
            return new Pair(base.SaveViewState(), items);
        }

        protected override void LoadViewState(object savedState)
        {
            var p = savedState as Pair;
            if (p == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(p.First);
            _items.Clear();
            foreach (var s in (object[])p.Second)
            {
                var item = new RadListBoxItem();
                item.LoadItemState(s);
                _items.Add(item);
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var sel = new HashSet<int>(Indexes(postCollection.GetValues(UniqueID)));
            for (int i = 0; i < _items.Count; i++)
            {
                bool s = sel.Contains(i);
                if (_items[i].Selected != s) { _items[i].Selected = s; _selectionChanged = true; }
            }
            if (CheckBoxes)
            {
                var chk = new HashSet<int>(Indexes(postCollection.GetValues(UniqueID + "$chk")));
                for (int i = 0; i < _items.Count; i++) _items[i].Checked = chk.Contains(i);
            }
            return _selectionChanged;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            var h = (EventHandler)Events[EvSelectedIndexChanged];
            if (h != null) h(this, EventArgs.Empty);
        }

        private static IEnumerable<int> Indexes(IEnumerable<string> values)
        {
            if (values == null) yield break;
            foreach (var v in values)
                foreach (var part in v.Split(','))
                {
                    int i;
                    if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) yield return i;
                }
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            var parts = (eventArgument ?? string.Empty).Split('|');
            if (parts.Length < 3 || parts[0] != "transfer") return;
            var other = TransferTo;
            if (other == null) return;
            RadListBox source = parts[1] == "from" ? other : this, destination = parts[1] == "from" ? this : other;
            var items = new List<RadListBoxItem>();
            if (parts[2] == "all") items.AddRange(source.Items);
            else foreach (var i in Indexes(new[] { parts[2] })) if (i >= 0 && i < source.Items.Count && !items.Contains(source.Items[i])) items.Add(source.Items[i]);
            if (items.Count == 0) return;
            // the moved items are the selected ones of the source, as in a browser
            source.ClearSelection();
            foreach (var i in items) i.Selected = true;
            var te = new RadListBoxTransferringEventArgs(items, source, destination);
            var h = (RadListBoxTransferringEventHandler)Events[EvTransferring];
            if (h != null) h(this, te);
            if (te.Cancel) return;
            foreach (var i in items)
            {
                if (TransferMode == ListBoxTransferMode.Copy) destination.Items.Add(new RadListBoxItem(i.Text, i.Value));
                else Transfer(i, source, destination);
            }
            var hd = (RadListBoxTransferredEventHandler)Events[EvTransferred];
            if (hd != null) hd(this, new RadListBoxTransferredEventArgs(items, source, destination));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Shim.Register(Page);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("RadListBox " + CssClass).Trim());
            writer.AddAttribute("data-rad", "listbox");
            writer.AddAttribute("data-uid", UniqueID);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
            writer.AddStyleAttribute("vertical-align", "top");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_select");
            writer.AddAttribute(HtmlTextWriterAttribute.Multiple, "multiple");
            writer.AddAttribute(HtmlTextWriterAttribute.Size, Math.Max(4, Math.Min(20, _items.Count)).ToString(CultureInfo.InvariantCulture));
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.IsEmpty ? "200px" : "100%");
            if (!Height.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Select);
            for (int i = 0; i < _items.Count; i++)
            {
                var item = _items[i];
                writer.AddAttribute(HtmlTextWriterAttribute.Value, i.ToString(CultureInfo.InvariantCulture));
                writer.AddAttribute("data-v", item.Value);
                if (item.Selected) writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            if (CheckBoxes)
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Div);
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$chk");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, i.ToString(CultureInfo.InvariantCulture));
                    if (_items[i].Checked) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                    writer.RenderBeginTag(HtmlTextWriterTag.Input);
                    writer.RenderEndTag();
                    writer.WriteEncodedText(_items[i].Text);
                    writer.RenderEndTag();
                }
            }
            if (AllowTransfer && !string.IsNullOrEmpty(TransferToID))
            {
                var other = TransferTo;
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rlbButtons");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
                writer.AddStyleAttribute("vertical-align", "top");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                TransferButton(writer, "to", "&gt;", other);
                TransferButton(writer, "to", "&gt;&gt;", other, true);
                TransferButton(writer, "from", "&lt;", other);
                TransferButton(writer, "from", "&lt;&lt;", other, true);
                writer.RenderEndTag();
            }
        }

        private void TransferButton(HtmlTextWriter writer, string dir, string text, RadListBox other, bool all = false)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rlbTransfer");
            string sourceId = dir == "to" ? ClientID : (other == null ? string.Empty : other.ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, string.Format("RadShim.lbTransfer({0},{1},{2},{3})",
                Shim.JsString(UniqueID), Shim.JsString(dir), Shim.JsString(sourceId + "_select"), all ? "true" : "false"));
            writer.RenderBeginTag(HtmlTextWriterTag.Button);
            writer.Write(text);
            writer.RenderEndTag();
            writer.WriteBreak();
        }
    }

    /// <summary>The list box's ButtonSettings markup element (position and visibility of the transfer buttons); ignored.</summary>
    public class ButtonSettingsStub
    {
        public bool ShowTransfer { get; set; } = true;
        public bool ShowTransferAll { get; set; } = true;
        public bool ShowDelete { get; set; }
        public bool ShowReorder { get; set; }
        public string TransferButtons { get; set; }
        public string Position { get; set; }
        public string HorizontalAlign { get; set; }
        public string VerticalAlign { get; set; }
        public bool RenderButtonText { get; set; }
        public Unit AreaWidth { get; set; }
        public Unit AreaHeight { get; set; }
    }
}
