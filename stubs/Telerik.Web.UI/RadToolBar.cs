// Stand-in for Telerik's RadToolBar, RadToolBarButton, RadToolBarDropDown and RadToolBarSplitButton.
//
// HTTP post format of a button click (what the rendered links do through __doPostBack):
//   __EVENTTARGET   = <toolbar UniqueID>            e.g. "tlbMenu"
//   __EVENTARGUMENT = <item index>                  e.g. "2"   (index in toolbar.Items, counting hidden items)
//                   | <item index>:<button index>   e.g. "3:1" (a button of a drop-down or split button)
//                   | v:<item value>                e.g. "v:8" (first item, depth-first, with that Value)
// plus __VIEWSTATE (and __EVENTVALIDATION if present) and the page's other fields.
// A button with CausesValidation (the default) validates its ValidationGroup first, then raises
// ButtonClick as an ASP.NET button does (Page.IsValid tells the outcome; a browser posts when the
// validators that its script left enabled pass, which the server cannot know). Hidden or
// disabled items do not raise ButtonClick. A split button's own part raises ButtonClick for its
// default button when EnableDefaultButton is set. CheckOnClick buttons toggle Checked (one per Group).
// Items added from code (also into a drop-down's Buttons) are kept in ViewState.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Imitates the toolbar with a list of links whose clicks go through RadShim script. Items live
    /// as child controls, and each host stores its items' kinds as a type-code string in ViewState
    /// under "_t", so LoadViewState can recreate items added from code before their own state is
    /// restored. Postback arguments are then resolved by position in Items.
    /// </summary>
    public enum ToolBarImagePosition { Left, Right, AboveText, BelowText }

    public class RadToolBarItem : ControlItem
    {
        public RadToolBar ToolBar
        {
            get { for (Control c = Parent; c != null; c = c.Parent) if (c is RadToolBar) return (RadToolBar)c; return null; }
        }

        /// <summary>Index among its siblings (toolbar items, or buttons of its drop-down).</summary>
        public int Index { get { return Parent == null ? -1 : new List<Control>(ItemsOf(Parent)).IndexOf(this); } }

        internal static IEnumerable<Control> ItemsOf(Control parent)
        {
            foreach (Control c in parent.Controls) if (c is RadToolBarItem) yield return c;
        }

        public string CommandName { get { return (string)ViewState["CommandName"] ?? string.Empty; } set { ViewState["CommandName"] = value; } }
        public string CommandArgument { get { return (string)ViewState["CommandArgument"] ?? string.Empty; } set { ViewState["CommandArgument"] = value; } }
        public bool CausesValidation { get { return (bool?)ViewState["CausesValidation"] ?? true; } set { ViewState["CausesValidation"] = value; } }
        public string ValidationGroup { get { return (string)ViewState["ValidationGroup"] ?? string.Empty; } set { ViewState["ValidationGroup"] = value; } }
        public bool PostBack { get { return (bool?)ViewState["PostBack"] ?? true; } set { ViewState["PostBack"] = value; } }
        /// <summary>
        /// Only ImageUrl is rendered; the hovered, disabled, checked and clicked image URLs and
        /// ImagePosition are stored but never read, unlike Telerik's toolbar, which swaps or places
        /// the image by them.
        /// </summary>
        public string HoveredImageUrl { get; set; }
        public string DisabledImageUrl { get; set; }
        public string CheckedImageUrl { get; set; }
        public string ClickedImageUrl { get; set; }
        public ToolBarImagePosition ImagePosition { get; set; }
        public string OuterCssClass { get; set; }
        /// <summary>
        /// PostBackUrl is never read here, whereas Telerik's toolbar posts the page to that URL
        /// when the item is clicked.
        /// </summary>
        public string PostBackUrl { get; set; }
        public bool IsSeparator { get { return (bool?)ViewState["IsSeparator"] ?? false; } set { ViewState["IsSeparator"] = value; } }

        internal virtual string TypeCode { get { return "B"; } }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadToolBarButton : RadToolBarItem, INamingContainer
    {
        private bool _templateApplied;

        public RadToolBarButton() { }
        public RadToolBarButton(string text) { Text = text; }
        public RadToolBarButton(string text, bool isChecked, string group) { Text = text; Checked = isChecked; Group = group; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadToolBarButton)), Browsable(false)]
        public ITemplate ItemTemplate { get; set; }

        public bool Checked { get { return (bool?)ViewState["Checked"] ?? false; } set { ViewState["Checked"] = value; } }
        public bool CheckOnClick { get { return (bool?)ViewState["CheckOnClick"] ?? false; } set { ViewState["CheckOnClick"] = value; } }
        public bool AllowSelfUnCheck { get { return (bool?)ViewState["AllowSelfUnCheck"] ?? false; } set { ViewState["AllowSelfUnCheck"] = value; } }
        public string Group { get { return (string)ViewState["Group"] ?? string.Empty; } set { ViewState["Group"] = value; } }

        protected override void CreateChildControls()
        {
            if (ItemTemplate != null && !_templateApplied)
            {
                _templateApplied = true;
                ItemTemplate.InstantiateIn(this);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (ItemTemplate != null) EnsureChildControls();
        }

        public override Control FindControl(string id)
        {
            EnsureChildControls();
            return base.FindControl(id);
        }

        internal void EnsureChildControlsPublic() { EnsureChildControls(); }
    }

    public class RadToolBarButtonCollection : ControlItemCollection<RadToolBarButton>
    {
        public RadToolBarButtonCollection() { }

        internal RadToolBarButtonCollection(ToolBarItemHost owner)
        {
            Added = b => owner.ItemAdded(b, IndexOf(b));
            Removed = b => owner.ItemRemoved(b);
            Changed = owner.ItemsChanged;
        }

        public RadToolBarButton FindButtonByValue(string value) { return FindItemByValue(value); }
        public RadToolBarButton FindButtonByText(string text) { return FindItemByText(text); }
        public RadToolBarButton FindButtonByCommandName(string commandName) { return Find(b => b.CommandName == commandName); }
    }

    public class RadToolBarItemCollection : ControlItemCollection<RadToolBarItem>
    {
        public RadToolBarItemCollection() { }

        internal RadToolBarItemCollection(ToolBarItemHost owner)
        {
            Added = b => owner.ItemAdded(b, IndexOf(b));
            Removed = b => owner.ItemRemoved(b);
            Changed = owner.ItemsChanged;
        }
    }

    /// <summary>What the toolbar and its drop-downs share: child items kept as child controls, and their structure kept in ViewState.</summary>
    internal interface ToolBarItemHost
    {
        void ItemAdded(RadToolBarItem item, int index);
        void ItemRemoved(RadToolBarItem item);
        void ItemsChanged();
    }

    internal static class ToolBarHostHelper
    {
        public static void Added(Control host, ControlCollection controls, RadToolBarItem item, int index, bool tracking)
        {
            if (item.Parent == host) controls.Remove(item);
            int pos = 0, seen = 0;
            for (; pos < controls.Count && seen < index; pos++) if (controls[pos] is RadToolBarItem) seen++;
            controls.AddAt(pos, item);
            if (tracking) item.MarkDirty();
        }

        public static string Types(IEnumerable<RadToolBarItem> items)
        {
            var sb = new StringBuilder();
            foreach (var i in items) sb.Append(i.TypeCode);
            return sb.ToString();
        }

        public static RadToolBarItem Create(char code)
        {
            switch (code)
            {
                case 'D': return new RadToolBarDropDown();
                case 'S': return new RadToolBarSplitButton();
                default: return new RadToolBarButton();
            }
        }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadToolBarDropDown : RadToolBarItem, ToolBarItemHost
    {
        private readonly RadToolBarButtonCollection _buttons;

        public RadToolBarDropDown() { _buttons = new RadToolBarButtonCollection(this); }
        public RadToolBarDropDown(string text) : this() { Text = text; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadToolBarButtonCollection Buttons { get { return _buttons; } }

        /// <summary>
        /// DropDownHeight and DropDownWidth are never read, so the drop-down list takes the size of
        /// its content, unlike Telerik's control, which sizes it by them.
        /// </summary>
        public Unit DropDownHeight { get; set; }
        public Unit DropDownWidth { get; set; }
        public bool ExpandDirection { get; set; }

        internal override string TypeCode { get { return "D"; } }

        void ToolBarItemHost.ItemAdded(RadToolBarItem item, int index) { ToolBarHostHelper.Added(this, Controls, item, index, IsTrackingViewState); }
        void ToolBarItemHost.ItemRemoved(RadToolBarItem item) { Controls.Remove(item); }
        void ToolBarItemHost.ItemsChanged() { if (IsTrackingViewState) ViewState["_t"] = ToolBarHostHelper.Types(_buttons); }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            var t = ViewState["_t"] as string;
            if (t != null && t != ToolBarHostHelper.Types(_buttons))
            {
                _buttons.Clear();
                foreach (var c in t) _buttons.Add(new RadToolBarButton());
            }
        }
    }

    public class RadToolBarSplitButton : RadToolBarDropDown
    {
        public RadToolBarSplitButton() { }
        public RadToolBarSplitButton(string text) : base(text) { }

        public int DefaultButtonIndex { get { return (int?)ViewState["DefaultButtonIndex"] ?? 0; } set { ViewState["DefaultButtonIndex"] = value; } }
        public bool EnableDefaultButton { get { return (bool?)ViewState["EnableDefaultButton"] ?? true; } set { ViewState["EnableDefaultButton"] = value; } }

        internal override string TypeCode { get { return "S"; } }
    }

    public class RadToolBarEventArgs : EventArgs
    {
        public RadToolBarEventArgs(RadToolBarItem item) { Item = item; }
        public RadToolBarItem Item { get; private set; }
    }

    public delegate void RadToolBarEventHandler(object sender, RadToolBarEventArgs e);

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadToolBar : WebControl, INamingContainer, IPostBackEventHandler, ToolBarItemHost
    {
        private static readonly object EventButtonClick = new object();
        private readonly RadToolBarItemCollection _items;

        public RadToolBar() : base(HtmlTextWriterTag.Div) { _items = new RadToolBarItemCollection(this); }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadToolBarItemCollection Items { get { return _items; } }

        public string OnClientButtonClicking { get; set; }
        public string OnClientButtonClicked { get; set; }
        /// <summary>
        /// OnClientDropDownOpening and OnClientLoad are never rendered, so those client functions
        /// never run, whereas Telerik's toolbar calls them.
        /// </summary>
        public string OnClientDropDownOpening { get; set; }
        public string OnClientLoad { get; set; }
        public string Skin { get; set; }
        public bool AutoPostBack { get; set; }
        public bool SingleClick { get; set; }
        /// <summary>
        /// Orientation is never read; top-level items always render inline-block side by side,
        /// whereas Telerik's toolbar stacks them when it is Vertical.
        /// </summary>
        public Orientation Orientation { get; set; }

        public event RadToolBarEventHandler ButtonClick { add { Events.AddHandler(EventButtonClick, value); } remove { Events.RemoveHandler(EventButtonClick, value); } }

        void ToolBarItemHost.ItemAdded(RadToolBarItem item, int index) { ToolBarHostHelper.Added(this, Controls, item, index, IsTrackingViewState); }
        void ToolBarItemHost.ItemRemoved(RadToolBarItem item) { Controls.Remove(item); }
        void ToolBarItemHost.ItemsChanged() { if (IsTrackingViewState) ViewState["_t"] = ToolBarHostHelper.Types(_items); }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            var t = ViewState["_t"] as string;
            if (t != null && t != ToolBarHostHelper.Types(_items))
            {
                _items.Clear();
                foreach (var c in t) _items.Add(ToolBarHostHelper.Create(c));
            }
        }

        /// <summary>All items, depth-first (drop-down buttons follow their drop-down).</summary>
        public IList<RadToolBarItem> GetAllItems()
        {
            var list = new List<RadToolBarItem>();
            foreach (var i in _items)
            {
                list.Add(i);
                var dd = i as RadToolBarDropDown;
                if (dd != null) foreach (var b in dd.Buttons) list.Add(b);
            }
            return list;
        }

        public RadToolBarItem FindItemByValue(string value)
        {
            return FindItemByValue(value, false);
        }

        public RadToolBarItem FindItemByValue(string value, bool ignoreCase)
        {
            foreach (var i in GetAllItems()) if (string.Equals(i.Value, value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) return i;
            return null;
        }

        public RadToolBarItem FindItemByText(string text)
        {
            foreach (var i in GetAllItems()) if (i.Text == text) return i;
            return null;
        }

        public RadToolBarItem FindItemByAttribute(string attribute, string value)
        {
            foreach (var i in GetAllItems()) if (i.Attributes[attribute] == value) return i;
            return null;
        }

        public RadToolBarItem FindButtonByCommandName(string commandName)
        {
            foreach (var i in GetAllItems()) if (i.CommandName == commandName) return i;
            return null;
        }

        public IList<RadToolBarButton> GetGroupButtons(string group)
        {
            var list = new List<RadToolBarButton>();
            foreach (var i in GetAllItems()) { var b = i as RadToolBarButton; if (b != null && b.Group == group) list.Add(b); }
            return list;
        }

        public RadToolBarButton GetCheckedGroupButton(string group)
        {
            foreach (var b in GetGroupButtons(group)) if (b.Checked) return b;
            return null;
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            RaisePostBackEvent(eventArgument);
        }

        protected virtual void RaisePostBackEvent(string eventArgument)
        {
            var item = Resolve(eventArgument ?? string.Empty);
            if (item == null || !item.Visible || !item.Enabled) return;
            var split = item as RadToolBarSplitButton;
            if (split != null && split.EnableDefaultButton && split.Buttons.Count > 0)
                item = split.Buttons[Math.Max(0, Math.Min(split.DefaultButtonIndex, split.Buttons.Count - 1))];
            var button = item as RadToolBarButton;
            if (button != null && button.CheckOnClick)
            {
                if (button.Group.Length > 0)
                {
                    if (!button.Checked || button.AllowSelfUnCheck)
                    {
                        bool check = !button.Checked;
                        foreach (var b in GetGroupButtons(button.Group)) b.Checked = false;
                        button.Checked = check;
                    }
                }
                else button.Checked = !button.Checked;
            }
            if (item.CausesValidation && Page != null)
            {
                Page.Validate(item.ValidationGroup);
            }
            OnButtonClick(new RadToolBarEventArgs(item));
        }

        protected virtual void OnButtonClick(RadToolBarEventArgs e)
        {
            var h = (RadToolBarEventHandler)Events[EventButtonClick];
            if (h != null) h(this, e);
        }

        private RadToolBarItem Resolve(string arg)
        {
            if (arg.StartsWith("v:")) return FindItemByValue(arg.Substring(2));
            var parts = arg.Split(':');
            int i;
            if (!int.TryParse(parts[0], out i) || i < 0 || i >= _items.Count) return null;
            RadToolBarItem item = _items[i];
            if (parts.Length > 1)
            {
                var dd = item as RadToolBarDropDown;
                int j;
                if (dd == null || !int.TryParse(parts[1], out j) || j < 0 || j >= dd.Buttons.Count) return null;
                item = dd.Buttons[j];
            }
            return item;
        }

        // ---------------- rendering ----------------

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Shim.Register(Page);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("RadToolBar " + CssClass).Trim());
            writer.AddAttribute("data-rad", "toolbar");
            writer.AddAttribute("data-uid", UniqueID);
            Shim.AddClientAttr(writer, "onclicking", OnClientButtonClicking);
            Shim.AddClientAttr(writer, "onclicked", OnClientButtonClicked);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtbUL");
            writer.AddStyleAttribute("list-style", "none");
            writer.AddStyleAttribute("margin", "0");
            writer.AddStyleAttribute("padding", "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            for (int i = 0; i < _items.Count; i++) RenderItem(writer, _items[i], i.ToString(), true);
            writer.RenderEndTag();
        }

        private void RenderItem(HtmlTextWriter writer, RadToolBarItem item, string idx, bool top)
        {
            if (!item.Visible) return;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("rtbItem " + item.CssClass + (item.IsSeparator ? " rtbSeparator" : string.Empty)).Trim());
            if (!string.IsNullOrEmpty(item.ID)) writer.AddAttribute(HtmlTextWriterAttribute.Id, item.ClientID);
            if (top) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
            writer.AddStyleAttribute("position", "relative");
            writer.AddStyleAttribute("margin-right", "4px");
            writer.RenderBeginTag(HtmlTextWriterTag.Li);
            var button = item as RadToolBarButton;
            var dd = item as RadToolBarDropDown;
            if (item.IsSeparator) { writer.Write("|"); }
            else if (button != null && button.ItemTemplate != null)
            {
                // A templated button with a text is a button too, its template beside it.
                if (button.Text.Length > 0) RenderLink(writer, item, idx, false);
                button.EnsureChildControlsPublic();
                foreach (Control c in button.Controls) c.RenderControl(writer);
            }
            else
            {
                RenderLink(writer, item, idx, dd != null && !(dd is RadToolBarSplitButton));
                if (dd != null)
                {
                    if (dd is RadToolBarSplitButton)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtbSplBtnActivator");
                        writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "return RadShim.tbToggle(this)");
                        writer.RenderBeginTag(HtmlTextWriterTag.A);
                        writer.Write("&#9662;");
                        writer.RenderEndTag();
                    }
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtbGroup");
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                    writer.AddStyleAttribute("position", "absolute");
                    writer.AddStyleAttribute("z-index", "1000");
                    writer.AddStyleAttribute("background", "#fff");
                    writer.AddStyleAttribute("border", "1px solid #999");
                    writer.AddStyleAttribute("list-style", "none");
                    writer.AddStyleAttribute("padding", "2px");
                    writer.RenderBeginTag(HtmlTextWriterTag.Ul);
                    for (int j = 0; j < dd.Buttons.Count; j++) RenderItem(writer, dd.Buttons[j], idx + ":" + j, false);
                    writer.RenderEndTag();
                }
            }
            writer.RenderEndTag();
        }

        private void RenderLink(HtmlTextWriter writer, RadToolBarItem item, string idx, bool opensDropDown)
        {
            var button = item as RadToolBarButton;
            writer.AddAttribute(HtmlTextWriterAttribute.Href, item.NavigateUrl.Length > 0 ? ResolveClientUrl(item.NavigateUrl) : "#");
            if (item.Target.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Target, item.Target);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtbWrap" + (button != null && button.Checked ? " rtbChecked" : string.Empty) + (item.Enabled && Enabled ? string.Empty : " rtbDisabled"));
            writer.AddAttribute("data-idx", idx);
            writer.AddAttribute("data-v", item.Value);
            if (item.CommandName.Length > 0) writer.AddAttribute("data-cmd", item.CommandName);
            if (!item.CausesValidation) writer.AddAttribute("data-cv", "0");
            if (item.ValidationGroup.Length > 0) writer.AddAttribute("data-vg", item.ValidationGroup);
            if (!item.PostBack || item.NavigateUrl.Length > 0) writer.AddAttribute("data-pb", "0");
            if (!item.Enabled || !Enabled) writer.AddAttribute("data-disabled", "1");
            if (item.ToolTip.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip);
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, opensDropDown ? "return RadShim.tbToggle(this)" : "return RadShim.tbClick(this)");
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            if (item.ImageUrl.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(item.ImageUrl));
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtbIcon");
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtbText");
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.WriteEncodedText(item.Text);
            if (opensDropDown) writer.Write(" &#9662;");
            writer.RenderEndTag();
            writer.RenderEndTag();
        }
    }
}
