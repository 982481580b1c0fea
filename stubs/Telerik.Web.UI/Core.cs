// Stand-in for Telerik's shared item model (ControlItem and item collections) and for the
// script plumbing every Telerik control relies on. The stand-in's controls render plain HTML and
// post back through __doPostBack; Shim.Register puts the small client shim (Scripts/shim.js:
// $find, radalert, radopen, ...) on the page once.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>Stand-in for Telerik's ControlItem: the base of tree nodes, combo/list/toolbar/menu items.</summary>
    public class ControlItem : WebControl
    {
        public ControlItem() : base(HtmlTextWriterTag.Span) { }
        protected ControlItem(HtmlTextWriterTag tag) : base(tag) { }

        public virtual string Text { get { return (string)ViewState["Text"] ?? string.Empty; } set { ViewState["Text"] = value; } }
        public virtual string Value { get { return (string)ViewState["Value"] ?? string.Empty; } set { ViewState["Value"] = value; } }
        public string ImageUrl { get { return (string)ViewState["ImageUrl"] ?? string.Empty; } set { ViewState["ImageUrl"] = value; } }
        public string NavigateUrl { get { return (string)ViewState["NavigateUrl"] ?? string.Empty; } set { ViewState["NavigateUrl"] = value; } }
        public string Target { get { return (string)ViewState["Target"] ?? string.Empty; } set { ViewState["Target"] = value; } }

        /// <summary>Marks every value as changed, so an item filled before it was added keeps its values.</summary>
        internal StateBag State { get { return ViewState; } }

        internal void MarkDirty()
        {
            ViewState.SetDirty(true);
        }

        // ---- compact state for items kept by their owner (tree nodes, combo and list items) ----
        internal static readonly string[] StateKeys = { "Text", "Value", "ImageUrl", "NavigateUrl", "ToolTip", "CssClass", "Enabled", "Selected", "Checked", "Category", "Expanded", "ExpandMode", "Visible" };

        internal virtual object GetProp(string key)
        {
            switch (key)
            {
                case "ToolTip": return ToolTip;
                case "CssClass": return CssClass;
                case "Enabled": return Enabled;
                case "Visible": return Visible;
                default: return ViewState[key];
            }
        }

        internal virtual void SetProp(string key, object value)
        {
            switch (key)
            {
                case "ToolTip": ToolTip = (string)value; break;
                case "CssClass": CssClass = (string)value; break;
                case "Enabled": Enabled = (bool)value; break;
                case "Visible": Visible = (bool)value; break;
                default: ViewState[key] = value; break;
            }
        }

        internal object SaveItemState()
        {
            var list = new List<object>();
            foreach (var k in StateKeys)
            {
                var v = GetProp(k);
                // an empty Value is kept: it differs from none (which falls back to the Text)
                if (v == null || (v is string && ((string)v).Length == 0 && k != "Value")) continue;
                if ((k == "Enabled" || k == "Visible") && (bool)v) continue;
                list.Add(k); list.Add(v);
            }
            var attrs = new List<string>();
            foreach (string key in Attributes.Keys) { attrs.Add(key); attrs.Add(Attributes[key]); }
            return new object[] { list.ToArray(), attrs.ToArray() };
        }

        internal void LoadItemState(object state)
        {
            var arr = (object[])state;
            var props = (object[])arr[0];
            for (int i = 0; i + 1 < props.Length; i += 2) SetProp((string)props[i], props[i + 1]);
            var attrs = (string[])arr[1];
            for (int i = 0; i + 1 < attrs.Length; i += 2) Attributes[attrs[i]] = attrs[i + 1];
        }
    }

    /// <summary>An ordered item collection that tells its owner about changes.</summary>
    public class ControlItemCollection<T> : Collection<T> where T : ControlItem
    {
        internal Action<T> Added;
        internal Action<T> Removed;
        internal Action Changed;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (Added != null) Added(item);
            if (Changed != null) Changed();
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            if (Removed != null) Removed(old);
            if (Added != null) Added(item);
            if (Changed != null) Changed();
        }

        protected override void RemoveItem(int index)
        {
            var old = this[index];
            base.RemoveItem(index);
            if (Removed != null) Removed(old);
            if (Changed != null) Changed();
        }

        protected override void ClearItems()
        {
            var old = new List<T>(this);
            base.ClearItems();
            if (Removed != null) foreach (var o in old) Removed(o);
            if (Changed != null) Changed();
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var i in items) Add(i);
        }

        public T FindItemByValue(string value)
        {
            foreach (var i in this) if (i.Value == value) return i;
            return null;
        }

        public T FindItemByText(string text)
        {
            foreach (var i in this) if (i.Text == text) return i;
            return null;
        }

        public List<T> FindAll(Predicate<T> match)
        {
            return new List<T>(this).FindAll(match);
        }

        public T Find(Predicate<T> match)
        {
            return new List<T>(this).Find(match);
        }

        public int FindIndex(Predicate<T> match)
        {
            return new List<T>(this).FindIndex(match);
        }

        public T[] ToArray()
        {
            return new List<T>(this).ToArray();
        }
    }

    /// <summary>Puts the stand-in's client shim on a page (once) and helps controls render client hooks.</summary>
    public static class Shim
    {
        private static string _script;

        public static void Register(Page page)
        {
            if (page == null) return;
            // Makes ASP.NET emit __doPostBack and the __EVENTTARGET/__EVENTARGUMENT fields.
            page.ClientScript.GetPostBackEventReference(new PostBackOptions(page), false);
            if (page.ClientScript.IsClientScriptBlockRegistered(typeof(Shim), "shim")) return;
            if (_script == null)
            {
                using (var s = typeof(Shim).Assembly.GetManifestResourceStream("Telerik.Web.UI.shim.js"))
                using (var r = new StreamReader(s, Encoding.UTF8))
                    _script = r.ReadToEnd();
            }
            page.ClientScript.RegisterClientScriptBlock(typeof(Shim), "shim", _script, true);
        }

        internal static string JsString(string s)
        {
            return HttpUtility.JavaScriptStringEncode(s ?? string.Empty, true);
        }

        /// <summary>Adds data-* attributes for the client handlers named in markup (OnClient...).</summary>
        internal static void AddClientAttr(HtmlTextWriter writer, string name, string value)
        {
            if (!string.IsNullOrEmpty(value)) writer.AddAttribute("data-" + name, value);
        }
    }

    /// <summary>Animation settings the markup may set (CollapseAnimation, ExpandAnimation); ignored.</summary>
    public class AnimationSettings
    {
        public string Type { get; set; }
        public int Duration { get; set; }
    }

    /// <summary>Base for stand-ins that have no HTML of their own and just render their content.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class PassThroughControl : WebControl
    {
        public PassThroughControl() : base(HtmlTextWriterTag.Div) { }
        public string Skin { get; set; }
        public bool EnableEmbeddedSkins { get; set; }
        public bool EnableEmbeddedBaseStylesheet { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            RenderContents(writer);
        }
    }
}
