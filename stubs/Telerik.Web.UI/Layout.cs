// Stand-in for Telerik's page-level and layout controls: RadScriptManager, RadStyleSheetManager,
// RadScriptBlock, RadCodeBlock, RadWindow/RadWindowManager (hidden elements the client shim opens
// as an in-page dialog with an iframe), RadSplitter/RadPane/RadSplitBar, RadTabStrip/RadTab,
// RadMultiPage/RadPageView, RadToolTip(Manager), RadDataPager, RadListView.
//
// HTTP post format: tab strip selection <tabstrip UniqueID>=<tab index> (TabClick is raised with
// __EVENTTARGET=<tabstrip UniqueID>, __EVENTARGUMENT=<tab index>); multi-page selection
// <multipage UniqueID>=<page view index>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>Stand-in for RadScriptManager: puts the client shim on the page; Scripts/Services are ignored.</summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadScriptManager : WebControl
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Collection<object> Scripts { get; } = new Collection<object>();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Collection<object> Services { get; } = new Collection<object>();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Collection<object> CdnSettings { get; } = new Collection<object>();
        public int AsyncPostBackTimeout { get; set; }
        public bool EnablePartialRendering { get; set; }
        public bool EnablePageMethods { get; set; }
        public bool EnableScriptCombine { get; set; }
        public bool EnableScriptGlobalization { get; set; }
        public bool EnableScriptLocalization { get; set; }
        public bool EnableTheming { get; set; }
        public bool OutputCompression { get; set; }
        public string ScriptMode { get; set; }

        public static RadScriptManager GetCurrent(Page page)
        {
            return FindIn(page) as RadScriptManager;
        }

        internal static Control FindIn(Control c)
        {
            if (c == null) return null;
            foreach (Control child in c.Controls)
            {
                if (child is RadScriptManager) return child;
                var f = FindIn(child);
                if (f != null) return f;
            }
            return null;
        }

        /// <summary>
        /// Does nothing here, so the control is not registered as a postback trigger. ASP.NET's
        /// ScriptManager, which the real RadScriptManager extends, records such a control so that
        /// it causes a full or an async postback.
        /// </summary>
        public void RegisterPostBackControl(Control control) { }
        public void RegisterAsyncPostBackControl(Control control) { }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Shim.Register(Page);
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadStyleSheetManager : WebControl
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Collection<object> StyleSheets { get; } = new Collection<object>();
        public bool EnableStyleSheetCombine { get; set; }
        public bool OutputCompression { get; set; }
        /// <summary>
        /// Renders nothing, so the sheets listed in StyleSheets are never linked into the page,
        /// unlike Telerik's manager, which outputs them.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Stand-in for RadScriptBlock: renders its content (scripts) as it is.</summary>
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadScriptBlock : Control
    {
    }

    /// <summary>Stand-in for RadCodeBlock: renders its content (&lt;%= %&gt; code) as it is.</summary>
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadCodeBlock : Control
    {
    }

    // ---------------- windows ----------------

    /// <summary>Stand-in for Telerik's RadWindow: a hidden element describing the dialog; the shim's
    /// $find(id).setUrl(url)/show() opens it as an in-page dialog with an iframe, whose
    /// frameElement.radWindow (what the pages' GetRadWindow() reads) has close(arg), get_argument...</summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadWindow : WebControl, INamingContainer
    {
        public RadWindow() : base(HtmlTextWriterTag.Div) { }

        public string NavigateUrl { get; set; }
        public string Title { get; set; }
        public bool Modal { get; set; }
        public bool VisibleOnPageLoad { get; set; }
        public bool VisibleStatusbar { get; set; }
        public bool VisibleTitlebar { get; set; } = true;
        public bool ReloadOnShow { get; set; }
        public bool ShowContentDuringLoad { get; set; }
        public bool DestroyOnClose { get; set; }
        public bool KeepInScreenBounds { get; set; }
        public bool AutoSize { get; set; }
        public bool CenterIfModal { get; set; }
        public bool EnableShadow { get; set; }
        public string Behaviors { get; set; }
        public string InitialBehaviors { get; set; }
        public string IconUrl { get; set; }
        public string Skin { get; set; }
        public string Animation { get; set; }
        public string OpenerElementID { get; set; }
        public string OnClientClose { get; set; }
        public string OnClientShow { get; set; }
        public string OnClientPageLoad { get; set; }
        public string OnClientBeforeClose { get; set; }
        public string OnClientActivate { get; set; }
        public Unit Left { get; set; }
        public Unit Top { get; set; }
        public Unit MinWidth { get; set; }
        public Unit MinHeight { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadWindow)), Browsable(false)]
        public ITemplate ContentTemplate { get; set; }

        public Control ContentContainer { get { EnsureChildControls(); return this; } }

        protected override void CreateChildControls()
        {
            if (ContentTemplate != null) ContentTemplate.InstantiateIn(this);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            EnsureChildControls();
            Shim.Register(Page);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadWindow");
            writer.AddAttribute("data-rad", "window");
            if (!string.IsNullOrEmpty(NavigateUrl)) writer.AddAttribute("data-url", ResolveClientUrl(NavigateUrl));
            if (!string.IsNullOrEmpty(Title)) writer.AddAttribute("data-title", Title);
            if (!Width.IsEmpty) writer.AddAttribute("data-width", Width.ToString());
            if (!Height.IsEmpty) writer.AddAttribute("data-height", Height.ToString());
            if (Modal) writer.AddAttribute("data-modal", "1");
            if (VisibleOnPageLoad) writer.AddAttribute("data-show", "1");
            if (ContentTemplate != null) writer.AddAttribute("data-inline", "1");
            Shim.AddClientAttr(writer, "onclose", OnClientClose);
            Shim.AddClientAttr(writer, "onshow", OnClientShow);
            Shim.AddClientAttr(writer, "onpageload", OnClientPageLoad);
            Shim.AddClientAttr(writer, "onbeforeclose", OnClientBeforeClose);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }
    }

    public class RadWindowCollection : List<RadWindow> { }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadWindowManager : RadWindow
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadWindowCollection Windows { get; } = new RadWindowCollection();

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadWindowManager)), Browsable(false)]
        public ITemplate AlertTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadWindowManager)), Browsable(false)]
        public ITemplate ConfirmTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadWindowManager)), Browsable(false)]
        public ITemplate PromptTemplate { get; set; }

        public bool PreserveClientState { get; set; }

        protected override void CreateChildControls()
        {
            foreach (var w in Windows) Controls.Add(w);
        }

        /// <summary>
        /// Only the text reaches the client radalert call, and width, height, title and callBackFn
        /// are ignored. In Telerik they size and title the dialog and name the function called when
        /// it closes. The script key comes from text.GetHashCode(), so the same text repeated in
        /// one request registers the script only once.
        /// </summary>
        public void RadAlert(string text, int? width, int? height, string title, string callBackFn)
        {
            var script = "radalert(" + Shim.JsString(text) + ");";
            if (Page != null) Page.ClientScript.RegisterStartupScript(typeof(RadWindowManager), "alert" + text.GetHashCode(), "window.addEventListener('load',function(){" + script + "});", true);
        }

        /// <summary>
        /// imgUrl is dropped as well.
        /// </summary>
        public void RadAlert(string text, int? width, int? height, string title, string callBackFn, string imgUrl) { RadAlert(text, width, height, title, callBackFn); }

        /// <summary>
        /// Empty body: no confirm dialog appears and callBackFn is never called, unlike Telerik,
        /// which shows the dialog and passes the answer to that function.
        /// </summary>
        public void RadConfirm(string text, string callBackFn, int? width, int? height, Control callerObj, string title) { }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute("data-rad", "windowmanager");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }
    }

    // ---------------- splitter ----------------

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadSplitter : WebControl
    {
        public RadSplitter() : base(HtmlTextWriterTag.Div) { }
        public string Orientation { get; set; }
        public string Skin { get; set; }
        public bool LiveResize { get; set; }
        public bool ResizeWithParentPane { get; set; }
        public bool ResizeWithBrowserWindow { get; set; }
        public bool FullScreenMode { get; set; }
        public int BorderSize { get; set; }
        public int PanesBorderSize { get; set; }
        public string VisibleDuringInit { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("RadSplitter " + CssClass).Trim());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "flex");
            if (string.Equals(Orientation, "Horizontal", StringComparison.OrdinalIgnoreCase)) writer.AddStyleAttribute("flex-direction", "column");
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadPane : WebControl
    {
        public RadPane() : base(HtmlTextWriterTag.Div) { }
        public string ContentUrl { get; set; }
        public bool Collapsed { get; set; }
        public bool Scrolling { get; set; }
        public bool Locked { get; set; }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public int MinHeight { get; set; }
        public int MaxHeight { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("RadPane " + CssClass).Trim());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
            if (Width.IsEmpty) writer.AddStyleAttribute("flex", "1");
            if (Collapsed) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(ContentUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(ContentUrl));
                writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientID);
                writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_frame");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
                writer.AddStyleAttribute("border", "0");
                writer.RenderBeginTag(HtmlTextWriterTag.Iframe);
                writer.RenderEndTag();
            }
            else base.RenderContents(writer);
        }
    }

    public class RadSplitBar : WebControl
    {
        public RadSplitBar() : base(HtmlTextWriterTag.Div) { }
        public string CollapseMode { get; set; }
        public bool EnableResize { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadSplitBar");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "4px");
        }
    }

    // ---------------- tabs and pages ----------------

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadTab : ControlItem
    {
        private readonly RadTabCollection _tabs = new RadTabCollection();
        public RadTab() { }
        public RadTab(string text) { Text = text; }
        public RadTab(string text, string value) { Text = text; Value = value; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadTabCollection Tabs { get { return _tabs; } }
        public string PageViewID { get; set; }
        public bool Selected { get; set; }
        public bool IsSeparator { get; set; }
        public int Index { get; internal set; }
        public RadTabStrip TabStrip { get; internal set; }
        public RadPageView PageView
        {
            get
            {
                if (TabStrip == null) return null;
                var mp = TabStrip.MultiPage;
                if (mp == null) return null;
                if (!string.IsNullOrEmpty(PageViewID)) return mp.FindControl(PageViewID) as RadPageView;
                return Index < mp.PageViews.Count ? mp.PageViews[Index] : null;
            }
        }
    }

    public class RadTabCollection : ControlItemCollection<RadTab> { }

    public class RadTabStripEventArgs : EventArgs
    {
        public RadTabStripEventArgs(RadTab tab) { Tab = tab; }
        public RadTab Tab { get; private set; }
    }

    public delegate void RadTabStripEventHandler(object sender, RadTabStripEventArgs e);

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadTabStrip : WebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        private readonly RadTabCollection _tabs = new RadTabCollection();

        public RadTabStrip() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadTabCollection Tabs { get { return _tabs; } }

        public string MultiPageID { get; set; }
        public string Skin { get; set; }
        public bool AutoPostBack { get; set; }
        public bool CausesValidation { get; set; }
        public string Orientation { get; set; }
        public string OnClientTabSelected { get; set; }
        public string OnClientTabSelecting { get; set; }
        public int SelectedIndex { get { return (int?)ViewState["SelectedIndex"] ?? -1; } set { ViewState["SelectedIndex"] = value; } }
        public RadTab SelectedTab { get { int i = SelectedIndex; return i >= 0 && i < _tabs.Count ? _tabs[i] : null; } }
        public event RadTabStripEventHandler TabClick;

        public RadTab FindTabByValue(string value) { return _tabs.FindItemByValue(value); }
        public RadTab FindTabByText(string text) { return _tabs.FindItemByText(text); }

        internal RadMultiPage MultiPage
        {
            get { return string.IsNullOrEmpty(MultiPageID) || NamingContainer == null ? null : NamingContainer.FindControl(MultiPageID) as RadMultiPage; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            for (int i = 0; i < _tabs.Count; i++) { _tabs[i].Index = i; _tabs[i].TabStrip = this; if (_tabs[i].Selected && SelectedIndex < 0) SelectedIndex = i; }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int i;
            if (int.TryParse(postCollection[UniqueID], out i)) SelectedIndex = i;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument)
        {
            int i;
            if (!int.TryParse(eventArgument, out i) || i < 0 || i >= _tabs.Count) return;
            SelectedIndex = i;
            var mp = MultiPage;
            if (mp != null) mp.SelectedIndex = i;
            if (TabClick != null) TabClick(this, new RadTabStripEventArgs(_tabs[i]));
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
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadTabStrip");
            writer.AddAttribute("data-rad", "tabstrip");
            writer.AddAttribute("data-uid", UniqueID);
            var mp = MultiPage;
            if (mp != null) writer.AddAttribute("data-mp", mp.ClientID);
            if (AutoPostBack || TabClick != null) writer.AddAttribute("data-pb", "1");
            Shim.AddClientAttr(writer, "onselected", OnClientTabSelected);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedIndex.ToString(CultureInfo.InvariantCulture));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            // Only top-level tabs are written, and each tab's own Tabs, IsSeparator and the
            // strip's Orientation are ignored, unlike Telerik, which renders child tab levels.
            for (int i = 0; i < _tabs.Count; i++)
            {
                var t = _tabs[i];
                if (!t.Visible) continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtsLink" + (i == SelectedIndex ? " rtsSelected" : string.Empty));
                writer.AddAttribute("data-idx", i.ToString(CultureInfo.InvariantCulture));
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "return RadShim.tabClick(this)");
                writer.AddStyleAttribute("margin-right", "8px");
                if (i == SelectedIndex) writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(t.Text);
                writer.RenderEndTag();
            }
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadMultiPage : WebControl, IPostBackDataHandler
    {
        public RadMultiPage() : base(HtmlTextWriterTag.Div) { }

        public int SelectedIndex { get { return (int?)ViewState["SelectedIndex"] ?? -1; } set { ViewState["SelectedIndex"] = value; } }
        public bool RenderSelectedPageOnly { get; set; }
        public string ScrollBars { get; set; }

        public IList<RadPageView> PageViews
        {
            get { var l = new List<RadPageView>(); foreach (Control c in Controls) if (c is RadPageView) l.Add((RadPageView)c); return l; }
        }

        public RadPageView SelectedPageView { get { var p = PageViews; int i = SelectedIndex; return i >= 0 && i < p.Count ? p[i] : null; } }

        public RadPageView FindPageViewByID(string id) { return FindControl(id) as RadPageView; }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int i;
            if (int.TryParse(postCollection[UniqueID], out i)) SelectedIndex = i;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute("data-rad", "multipage");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_sel");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedIndex.ToString(CultureInfo.InvariantCulture));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            var views = PageViews;
            // Every page view is rendered, with the non-selected ones hidden by display none, even
            // when RenderSelectedPageOnly is set. Telerik then sends only the selected view's
            // markup.
            foreach (Control c in Controls)
            {
                var pv = c as RadPageView;
                if (pv != null) pv.IsSelected = views.IndexOf(pv) == SelectedIndex;
                c.RenderControl(writer);
            }
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadPageView : WebControl
    {
        public RadPageView() : base(HtmlTextWriterTag.Div) { }
        internal bool IsSelected = true;
        /// <summary>
        /// ContentUrl is never rendered, so a page view set to load a URL stays empty, unlike
        /// Telerik, which shows that URL in an iframe.
        /// </summary>
        public string ContentUrl { get; set; }
        public bool Selected { get { return IsSelected; } set { IsSelected = value; } }
        public int Index { get { var mp = Parent as RadMultiPage; return mp == null ? -1 : mp.PageViews.IndexOf(this); } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("rmpView " + CssClass).Trim());
            if (!IsSelected) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }
    }

    // ---------------- tooltips, pagers, list view ----------------

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadToolTip : WebControl
    {
        public RadToolTip() : base(HtmlTextWriterTag.Span) { }
        public string Text { get; set; }
        public string TargetControlID { get; set; }
        public bool IsClientID { get; set; }
        public string Title { get; set; }
        public string Position { get; set; }
        public string RelativeTo { get; set; }
        public string ShowEvent { get; set; }
        public string HideEvent { get; set; }
        public string Skin { get; set; }
        public int AutoCloseDelay { get; set; }
        public bool ManualClose { get; set; }
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            // The tooltip is always hidden and never wired to TargetControlID or ShowEvent, and
            // Text is not written, so it never appears. Telerik's tooltip shows on the target's
            // event.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadToolTipManager : WebControl
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Collection<object> TargetControls { get; } = new Collection<object>();
        public string Position { get; set; }
        public string RelativeTo { get; set; }
        public bool AutoTooltipify { get; set; }
        public string Skin { get; set; }
        public string ToolTipZoneID { get; set; }
        public int AutoCloseDelay { get; set; }
        /// <summary>
        /// Renders nothing, so TargetControls and AutoTooltipify attach no tooltips, unlike
        /// Telerik's manager.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) { }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadDataPager : WebControl
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Collection<object> Fields { get; } = new Collection<object>();
        public string PagedControlID { get; set; }
        public int PageSize { get; set; } = 10;
        public string Skin { get; set; }
        /// <summary>
        /// Renders nothing, so no pager appears and PageSize does not page PagedControlID, unlike
        /// Telerik's RadDataPager.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Stand-in for Telerik's RadListView: a repeater over its data source.</summary>
    public class RadListView : Repeater
    {
        /// <summary>
        /// The Repeater base does not use LayoutTemplate, EmptyDataTemplate, ItemPlaceholderID,
        /// AllowPaging or PageSize. Items therefore render without the layout, nothing shows for
        /// empty data and all items appear on one page, unlike Telerik's RadListView.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RepeaterItem)), Browsable(false)]
        public ITemplate LayoutTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RepeaterItem)), Browsable(false)]
        public ITemplate EmptyDataTemplate { get; set; }
        public string ItemPlaceholderID { get; set; }
        public string DataKeyNames { get; set; }
        public bool AllowPaging { get; set; }
        public int PageSize { get; set; }
        public string Skin { get; set; }
    }
}
