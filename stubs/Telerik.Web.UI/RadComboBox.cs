// Stand-in for Telerik's RadComboBox and RadComboBoxItem.
//
// Items come from markup (<Items><telerik:RadComboBoxItem Text=".." Value=".."/></Items>), from
// Telerik's item XML (LoadXml / LoadContentFile: <Items><Item Text=".." Value=".."/></Items>), or
// from DataBind (DataTextField/DataValueField; an IDictionary binds key = value, value = text).
// Items are kept in ViewState by the combo.
//
// Rendering: without ItemTemplate an HTML <select name="<UniqueID>"> plus a hidden
// "<ClientID>_Input" holding the selected text (with AllowCustomText a text box beside the list, which
// takes the chosen item's text and can be typed over); with an ItemTemplate a read-only text input
// "<ClientID>_Input" (name "<UniqueID>$Input"), a hidden field "<UniqueID>" (selected value) and a
// drop-down <div> holding each item's template controls (item i is a naming container "i<n>", so a
// tree in the first item is "<combo UniqueID>$i0$<tree ID>" and RadComboBoxItem.FindControl finds it).
//
// HTTP post format: <combo UniqueID>=<value of the item to select> (for AllowCustomText combos
// also <combo UniqueID>$Input=<text>). With AutoPostBack the client posts
// __EVENTTARGET=<combo UniqueID> on change; SelectedIndexChanged is raised whenever the posted value
// differs from the previous selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace Telerik.Web.UI
{
    public class RadComboBoxItem : ControlItem, INamingContainer
    {
        internal RadComboBox Owner;
        internal bool TemplateApplied;

        public RadComboBoxItem() : base(HtmlTextWriterTag.Div) { }
        public RadComboBoxItem(string text) : this() { Text = text; Value = text; }
        public RadComboBoxItem(string text, string value) : this() { Text = text; Value = value; }

        public override string Value
        {
            get { return (string)ViewState["Value"] ?? Text; }
            set { ViewState["Value"] = value; }
        }

        public bool Selected
        {
            get { return Owner != null ? Owner.SelectedItem == this : (bool?)ViewState["Selected"] ?? false; }
            set
            {
                if (Owner != null) { if (value) Owner.SelectedIndex = Index; else if (Owner.SelectedItem == this) Owner.SelectedIndex = -1; }
                else ViewState["Selected"] = value;
            }
        }

        /// <summary>
        /// IsSeparator is only stored in this stub, so a separator item renders as an ordinary
        /// option (or template item) that can be picked. Telerik shows it as a separator that
        /// cannot be selected.
        /// </summary>
        public bool IsSeparator { get; set; }
        public object DataItem { get; internal set; }
        public RadComboBox ComboBoxParent { get { return Owner; } }
        public int Index { get { return Owner == null ? -1 : Owner.Items.IndexOf(this); } }

        public override Control FindControl(string id)
        {
            if (Owner != null) Owner.EnsureItemControls();
            return base.FindControl(id);
        }

        public void Remove()
        {
            if (Owner != null) Owner.Items.Remove(this);
        }
    }

    public class RadComboBoxItemCollection : ControlItemCollection<RadComboBoxItem>
    {
        public RadComboBoxItemCollection() { }

        internal RadComboBoxItemCollection(RadComboBox owner)
        {
            Added = i => { bool sel = (bool?)i.State["Selected"] ?? false; i.Owner = owner; if (sel) owner.SelectedIndex = IndexOf(i); };
            Removed = i => { i.Owner = null; };
            Changed = owner.ItemsChanged;
        }

        public RadComboBoxItem FindItemByAttribute(string attribute, string value)
        {
            foreach (var i in this) if (i.Attributes[attribute] == value) return i;
            return null;
        }

        public int FindItemIndexByValue(string value)
        {
            for (int i = 0; i < Count; i++) if (this[i].Value == value) return i;
            return -1;
        }

        public int FindItemIndexByText(string text)
        {
            for (int i = 0; i < Count; i++) if (this[i].Text == text) return i;
            return -1;
        }

        /// <summary>
        /// This does nothing in this stub, so the items keep the order they were added in.
        /// Telerik's Sort reorders the items by their text.
        /// </summary>
        public void Sort() { }
    }

    public class RadComboBoxItemEventArgs : EventArgs
    {
        public RadComboBoxItemEventArgs(RadComboBoxItem item) { Item = item; }
        public RadComboBoxItem Item { get; private set; }
    }

    public class RadComboBoxSelectedIndexChangedEventArgs : EventArgs
    {
        public RadComboBoxSelectedIndexChangedEventArgs(string text, string oldText, string value, string oldValue)
        {
            Text = text; OldText = oldText; Value = value; OldValue = oldValue;
        }
        public string Text { get; private set; }
        public string OldText { get; private set; }
        public string Value { get; private set; }
        public string OldValue { get; private set; }
    }

    public delegate void RadComboBoxItemEventHandler(object sender, RadComboBoxItemEventArgs e);
    public delegate void RadComboBoxSelectedIndexChangedEventHandler(object sender, RadComboBoxSelectedIndexChangedEventArgs e);

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadComboBox : WebControl, INamingContainer, IPostBackDataHandler
    {
        private static readonly object EventItemDataBound = new object();
        private static readonly object EventItemCreated = new object();
        private static readonly object EventSelectedIndexChanged = new object();
        private static readonly object EventTextChanged = new object();

        private readonly RadComboBoxItemCollection _items;
        private int _selectedIndex = -1;
        private string _pendingValue;
        private bool _changed;
        private string _oldText, _oldValue;

        public RadComboBox() : base(HtmlTextWriterTag.Div)
        {
            _items = new RadComboBoxItemCollection(this);
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadComboBoxItemCollection Items { get { return _items; } }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadComboBoxItem)), Browsable(false)]
        public ITemplate ItemTemplate { get; set; }

        /// <summary>
        /// This stub never instantiates or renders HeaderTemplate or FooterTemplate. Telerik shows
        /// them at the top and bottom of the drop-down.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadComboBox)), Browsable(false)]
        public ITemplate FooterTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadComboBox)), Browsable(false)]
        public ITemplate HeaderTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AnimationSettings CollapseAnimation { get; } = new AnimationSettings();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AnimationSettings ExpandAnimation { get; } = new AnimationSettings();

        public object DataSource { get; set; }
        /// <summary>
        /// DataBind here reads only DataSource, so setting DataSourceID alone binds no items.
        /// Telerik binds to the data source control it names.
        /// </summary>
        public string DataSourceID { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        public string DataTextFormatString { get; set; }
        public bool AppendDataBoundItems { get; set; }
        public bool AutoPostBack { get; set; }
        public bool AllowCustomText { get; set; }
        public bool MarkFirstMatch { get; set; }
        public bool EnableScreenBoundaryDetection { get; set; }
        public bool EnableLoadOnDemand { get; set; }
        public bool CausesValidation { get; set; }
        public string ValidationGroup { get; set; }
        /// <summary>
        /// This stub renders no check boxes whatever CheckBoxes holds, unlike Telerik, which puts
        /// one beside each item. Filter, MarkFirstMatch and EnableLoadOnDemand are also only
        /// stored: typing neither filters nor marks items, and no items are requested on demand.
        /// </summary>
        public bool CheckBoxes { get; set; }
        public string Filter { get; set; }
        public string Skin { get; set; }
        public string EmptyMessage { get; set; }
        public string Label { get; set; }
        public int MaxHeight { get; set; }
        public Unit DropDownWidth { get; set; }
        public Unit DropDownHeight { get; set; }
        public string OnClientSelectedIndexChanged { get; set; }
        public string OnClientSelectedIndexChanging { get; set; }
        public string OnClientDropDownOpening { get; set; }
        public string OnClientDropDownClosed { get; set; }
        public string OnClientLoad { get; set; }
        public string OnClientTextChange { get; set; }
        public string OnClientBlur { get; set; }

        public event RadComboBoxItemEventHandler ItemDataBound { add { Events.AddHandler(EventItemDataBound, value); } remove { Events.RemoveHandler(EventItemDataBound, value); } }
        public event RadComboBoxItemEventHandler ItemCreated { add { Events.AddHandler(EventItemCreated, value); } remove { Events.RemoveHandler(EventItemCreated, value); } }
        public event RadComboBoxSelectedIndexChangedEventHandler SelectedIndexChanged { add { Events.AddHandler(EventSelectedIndexChanged, value); } remove { Events.RemoveHandler(EventSelectedIndexChanged, value); } }
        public event EventHandler TextChanged { add { Events.AddHandler(EventTextChanged, value); } remove { Events.RemoveHandler(EventTextChanged, value); } }

        public int SelectedIndex
        {
            get { return _selectedIndex >= 0 && _selectedIndex < _items.Count ? _selectedIndex : (_items.Count > 0 && ItemTemplate == null && !AllowCustomText ? 0 : -1); }
            set { _selectedIndex = value; _pendingValue = null; if (value >= 0 && value < _items.Count) ViewState["Text"] = null; }
        }

        public RadComboBoxItem SelectedItem
        {
            get { int i = SelectedIndex; return i >= 0 ? _items[i] : null; }
        }

        public string SelectedValue
        {
            get
            {
                if (_pendingValue != null) return _pendingValue;
                var i = SelectedItem;
                return i == null ? string.Empty : i.Value;
            }
            set
            {
                int idx = _items.FindItemIndexByValue(value);
                if (idx >= 0) SelectedIndex = idx;
                else if (_items.Count == 0 || DataSource != null) _pendingValue = value; // applied after DataBind
            }
        }

        public string Text
        {
            get
            {
                var t = (string)ViewState["Text"];
                if (t != null) return t;
                var i = SelectedItem;
                return i == null ? string.Empty : i.Text;
            }
            set
            {
                int idx = _items.FindItemIndexByText(value);
                if (idx >= 0 && ItemTemplate == null) { SelectedIndex = idx; }
                else ViewState["Text"] = value;
            }
        }

        public string Value { get { return SelectedValue; } set { SelectedValue = value; } }

        public RadComboBoxItem FindItemByValue(string value) { return _items.FindItemByValue(value); }
        public RadComboBoxItem FindItemByValue(string value, bool ignoreCase)
        {
            foreach (var i in _items) if (string.Equals(i.Value, value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) return i;
            return null;
        }
        public RadComboBoxItem FindItemByText(string text) { return _items.FindItemByText(text); }
        public RadComboBoxItem FindItemByText(string text, bool ignoreCase)
        {
            foreach (var i in _items) if (string.Equals(i.Text, text, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) return i;
            return null;
        }
        public int FindItemIndexByValue(string value) { return _items.FindItemIndexByValue(value); }
        public int FindItemIndexByText(string text) { return _items.FindItemIndexByText(text); }

        public void ClearSelection() { _selectedIndex = -1; _pendingValue = null; ViewState["Text"] = null; }

        public IList<RadComboBoxItem> CheckedItems { get { return _items.FindAll(i => (bool?)i.State["Checked"] ?? false); } }

        internal void ItemsChanged()
        {
            if (_pendingValue != null)
            {
                int idx = _items.FindItemIndexByValue(_pendingValue);
                if (idx >= 0) { _selectedIndex = idx; _pendingValue = null; }
            }
        }

        // ---------------- XML ----------------

        /// <summary>Replaces the items with those of Telerik's item XML (&lt;Items&gt;&lt;Item Text=".." Value=".."/&gt;...).</summary>
        public void LoadXml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            _items.Clear();
            _selectedIndex = -1;
            foreach (XmlNode x in doc.DocumentElement.ChildNodes)
            {
                var e = x as XmlElement;
                if (e == null) continue;
                var item = new RadComboBoxItem();
                bool selected = false;
                foreach (XmlAttribute a in e.Attributes)
                {
                    switch (a.Name)
                    {
                        case "Text": item.Text = a.Value; break;
                        case "Value": item.Value = a.Value; break;
                        case "ToolTip": item.ToolTip = a.Value; break;
                        case "ImageUrl": item.ImageUrl = a.Value; break;
                        case "CssClass": item.CssClass = a.Value; break;
                        case "Enabled": item.Enabled = !a.Value.Equals("false", StringComparison.OrdinalIgnoreCase); break;
                        case "Selected": selected = a.Value.Equals("true", StringComparison.OrdinalIgnoreCase); break;
                        default: item.Attributes[a.Name] = a.Value; break;
                    }
                }
                _items.Add(item);
                OnItemCreated(item);
                if (selected) _selectedIndex = _items.Count - 1;
            }
        }

        public void LoadContentFile(string path)
        {
            path = path.Replace('\\', '/');
            var file = path.StartsWith("~") || path.StartsWith("/") ? Context.Server.MapPath(path) : path;
            // Telerik's host (Windows) finds a file whatever the case of its path; so does this.
            if (!File.Exists(file)) file = FindIgnoringCase(Context.Server.MapPath("~/"), file) ?? file;
            LoadXml(File.ReadAllText(file));
        }

        private static string FindIgnoringCase(string root, string file)
        {
            string found = root.TrimEnd('/');
            foreach (var part in file.Substring(Math.Min(file.Length, found.Length)).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Directory.Exists(found)) return null;
                found = Directory.EnumerateFileSystemEntries(found).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
                if (found == null) return null;
            }
            return found;
        }

        // ---------------- binding ----------------

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            if (DataSource != null)
            {
                string keep = _pendingValue;
                if (!AppendDataBoundItems) { _items.Clear(); _selectedIndex = -1; }
                foreach (var row in Data.Enumerate(DataSource))
                {
                    string text, value;
                    Data.TextValue(row, DataTextField, DataValueField, out text, out value);
                    if (!string.IsNullOrEmpty(DataTextFormatString)) text = string.Format(DataTextFormatString, text);
                    var item = new RadComboBoxItem(text, value) { DataItem = row };
                    _items.Add(item);
                    OnItemCreated(item);
                    var h = (RadComboBoxItemEventHandler)Events[EventItemDataBound];
                    if (h != null) h(this, new RadComboBoxItemEventArgs(item));
                }
                _pendingValue = keep;
                ItemsChanged();
                _pendingValue = null;
            }
            EnsureItemControls();
            DataBindChildren();
        }

        protected virtual void OnItemCreated(RadComboBoxItem item)
        {
            var h = (RadComboBoxItemEventHandler)Events[EventItemCreated];
            if (h != null) h(this, new RadComboBoxItemEventArgs(item));
        }

        // ---------------- item controls (templates) ----------------

        internal void EnsureItemControls()
        {
            EnsureChildControls();
            SyncItemControls();
        }

        protected override void CreateChildControls()
        {
            SyncItemControls();
        }

        private void SyncItemControls()
        {
            if (ItemTemplate == null) return;
            for (int i = 0; i < _items.Count; i++)
            {
                var item = _items[i];
                if (item.Parent != this || Controls.IndexOf(item) != i)
                {
                    if (item.Parent == this) Controls.Remove(item);
                    if (string.IsNullOrEmpty(item.ID)) item.ID = "i" + i;
                    Controls.AddAt(Math.Min(i, Controls.Count), item);
                }
                if (!item.TemplateApplied)
                {
                    item.TemplateApplied = true;
                    ItemTemplate.InstantiateIn(item);
                }
            }
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                var c = Controls[i] as RadComboBoxItem;
                if (c != null && c.Owner != this) Controls.RemoveAt(i);
            }
        }

        // ---------------- state ----------------

        protected override object SaveViewState()
        {
            var items = new object[_items.Count];
            for (int i = 0; i < items.Length; i++) items[i] = _items[i].SaveItemState();
            return new Triplet(base.SaveViewState(), items, _selectedIndex);
        }

        protected override void LoadViewState(object savedState)
        {
            var t = savedState as Triplet;
            if (t == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(t.First);
            var items = (object[])t.Second;
            if (items.Length != _items.Count)
            {
                _items.Clear();
                for (int i = 0; i < items.Length; i++) _items.Add(new RadComboBoxItem());
            }
            for (int i = 0; i < items.Length; i++) _items[i].LoadItemState(items[i]);
            _selectedIndex = (int)t.Third;
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            _oldText = Text;
            _oldValue = SelectedValue;
            var posted = postCollection[UniqueID];
            var postedText = postCollection[UniqueID + "$Input"];
            if (posted != null)
            {
                int idx = _items.FindItemIndexByValue(posted);
                if (idx >= 0) { if (idx != SelectedIndex) { _selectedIndex = idx; _changed = true; } }
                else if (posted.Length == 0 && _selectedIndex >= 0 && (AllowCustomText || ItemTemplate != null)) { _selectedIndex = -1; _changed = true; }
            }
            if (postedText != null && (AllowCustomText || ItemTemplate != null) && postedText != Text)
            {
                ViewState["Text"] = postedText;
                _changed = true;
            }
            return _changed;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            if (CausesValidation && Page != null) Page.Validate(ValidationGroup);
            var h = (RadComboBoxSelectedIndexChangedEventHandler)Events[EventSelectedIndexChanged];
            if (h != null && _oldValue != SelectedValue) h(this, new RadComboBoxSelectedIndexChangedEventArgs(Text, _oldText, SelectedValue, _oldValue));
            var ht = (EventHandler)Events[EventTextChanged];
            if (ht != null && _oldText != Text) ht(this, EventArgs.Empty);
        }

        // ---------------- rendering ----------------

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            EnsureItemControls();
            Shim.Register(Page);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("RadComboBox " + CssClass).Trim());
            writer.AddAttribute("data-rad", "combo");
            writer.AddAttribute("data-uid", UniqueID);
            if (AutoPostBack) writer.AddAttribute("data-pb", "1");
            // Only the selected-index changing and changed client handlers reach the markup.
            // OnClientLoad, OnClientDropDownOpening, OnClientDropDownClosed, OnClientTextChange
            // and OnClientBlur are stored but never rendered, whereas Telerik calls each handler
            // on its client event.
            Shim.AddClientAttr(writer, "onchanged", OnClientSelectedIndexChanged);
            Shim.AddClientAttr(writer, "onchanging", OnClientSelectedIndexChanging);
            if (!Width.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
            if (!Visible) return;
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            if (ItemTemplate != null) RenderTemplated(writer); else RenderSelect(writer);
            writer.RenderEndTag();
        }

        private void RenderSelect(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_Select");
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            if (!Width.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.AddAttribute(HtmlTextWriterAttribute.Onchange, "RadShim.comboChanged(this)");
            writer.RenderBeginTag(HtmlTextWriterTag.Select);
            int sel = SelectedIndex;
            for (int i = 0; i < _items.Count; i++)
            {
                var item = _items[i];
                if (!item.Visible) continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value);
                if (i == sel) writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                if (!item.Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                if (item.ToolTip.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip);
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            RenderInput(writer, AllowCustomText ? "text" : "hidden");
        }

        private void RenderInput(HtmlTextWriter writer, string type)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, type);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_Input");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$Input");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            if (type != "hidden")
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rcbInput");
                if (!AllowCustomText) writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
                if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                if (!string.IsNullOrEmpty(EmptyMessage)) writer.AddAttribute("placeholder", EmptyMessage);
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "RadShim.comboToggle(this)");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        private void RenderTemplated(HtmlTextWriter writer)
        {
            RenderInput(writer, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_Value");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedValue);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_DropDown");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rcbSlide");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "1000");
            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#fff");
            writer.AddStyleAttribute("border", "1px solid #999");
            if (!DropDownWidth.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Width, DropDownWidth.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            foreach (var item in _items)
            {
                if (!item.Visible) continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rcbItem");
                writer.AddAttribute("data-v", item.Value);
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                item.RenderControl(writer);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        protected override void RenderChildren(HtmlTextWriter writer) { }
    }
}
