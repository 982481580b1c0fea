// Stand-in for Telerik's RadAjaxManager (and RadAjaxManagerProxy, RadAjaxPanel, RadAjaxLoadingPanel).
// There is no partial rendering: an "ajax request" is a full postback.
//
// HTTP post format of an ajax request (what $find(id).ajaxRequest(arg) does):
//   __EVENTTARGET = <manager UniqueID> (e.g. "ajxManager")   __EVENTARGUMENT = <arg>
// raises AjaxRequest with e.Argument = arg. ajaxRequestWithTarget(target, arg) posts
// __EVENTTARGET=<target UniqueID>, __EVENTARGUMENT=<arg> (the target control's own postback event).
// ResponseScripts are written to the response as one startup <script> (run when the page loads).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class AjaxRequestEventArgs : EventArgs
    {
        public AjaxRequestEventArgs(string argument) { Argument = argument; }
        public string Argument { get; private set; }
        public bool EnableAjax { get; set; } = true;
    }

    public delegate void RadAjaxControl_AjaxRequest(object sender, AjaxRequestEventArgs e);

    public class AjaxUpdatedControl
    {
        public AjaxUpdatedControl() { }
        public AjaxUpdatedControl(string controlID, string loadingPanelID) { ControlID = controlID; LoadingPanelID = loadingPanelID; }
        public string ControlID { get; set; }
        public string LoadingPanelID { get; set; }
        public bool UpdatePanelRenderMode { get; set; }
        public Unit UpdatePanelHeight { get; set; }
        public string UpdatePanelCssClass { get; set; }
    }

    public class AjaxUpdatedControlsCollection : List<AjaxUpdatedControl> { }

    public class AjaxSetting
    {
        public AjaxSetting() { }
        public AjaxSetting(string ajaxControlID) { AjaxControlID = ajaxControlID; }
        public string AjaxControlID { get; set; }
        public string EventName { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AjaxUpdatedControlsCollection UpdatedControls { get; } = new AjaxUpdatedControlsCollection();
    }

    /// <summary>Which controls an ajax request updates; with full postbacks there is nothing to do.</summary>
    public class AjaxSettingsCollection : List<AjaxSetting>
    {
        public void AddAjaxSetting(Control ajaxifiedControl, Control updatedControl) { }
        public void AddAjaxSetting(Control ajaxifiedControl, Control updatedControl, RadAjaxLoadingPanel loadingPanel) { }
        public void AddAjaxSetting(Control ajaxifiedControl, Control updatedControl, RadAjaxLoadingPanel loadingPanel, UpdatePanelRenderMode renderMode) { }
    }

    public class AjaxClientEvents
    {
        public string OnRequestStart { get; set; }
        public string OnResponseEnd { get; set; }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadAjaxManager : WebControl, IPostBackEventHandler
    {
        private static readonly object EventAjaxRequest = new object();
        private readonly List<string> _scripts = new List<string>();

        public RadAjaxManager() : base(HtmlTextWriterTag.Span) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AjaxSettingsCollection AjaxSettings { get; } = new AjaxSettingsCollection();

        /// <summary>
        /// OnRequestStart and OnResponseEnd are never written to the page, so these client
        /// functions never run, unlike Telerik, which calls them around each ajax request.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AjaxClientEvents ClientEvents { get; } = new AjaxClientEvents();

        public List<string> ResponseScripts { get { return _scripts; } }
        public bool EnableAJAX { get; set; } = true;
        public bool EnablePageHeadUpdate { get; set; }
        public string DefaultLoadingPanelID { get; set; }
        /// <summary>
        /// Always false, since every request here is a full postback; in Telerik it is true while
        /// an ajax request is being processed.
        /// </summary>
        public bool IsAjaxRequest { get { return false; } }
        public int UpdateInitiatorPanelsOnly { get; set; }

        public event RadAjaxControl_AjaxRequest AjaxRequest { add { Events.AddHandler(EventAjaxRequest, value); } remove { Events.RemoveHandler(EventAjaxRequest, value); } }

        public static RadAjaxManager GetCurrent(Page page)
        {
            return page == null ? null : Find(page);
        }

        private static RadAjaxManager Find(Control c)
        {
            foreach (Control child in c.Controls)
            {
                if (child is RadAjaxManager) return (RadAjaxManager)child;
                var f = Find(child);
                if (f != null) return f;
            }
            return null;
        }

        public void Alert(string text)
        {
            _scripts.Add("alert(" + Shim.JsString(text) + ");");
        }

        public void Redirect(string url)
        {
            _scripts.Add("window.location.href=" + Shim.JsString(ResolveClientUrl(url)) + ";");
        }

        public void FocusControl(string clientId)
        {
            _scripts.Add("var __f=document.getElementById(" + Shim.JsString(clientId) + ");if(__f&&__f.focus)__f.focus();");
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            var h = (RadAjaxControl_AjaxRequest)Events[EventAjaxRequest];
            if (h != null) h(this, new AjaxRequestEventArgs(eventArgument ?? string.Empty));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Shim.Register(Page);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute("data-rad", "ajax");
            writer.AddAttribute("data-uid", UniqueID);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.RenderEndTag();
            if (_scripts.Count > 0)
            {
                // Written here (the manager is inside the form): run once the page has loaded.
                var sb = new StringBuilder();
                sb.Append("<script type=\"text/javascript\">\n(function(){var run=function(){\n");
                foreach (var s in _scripts) sb.Append(s.TrimEnd().TrimEnd(';')).Append(";\n");
                sb.Append("};if(document.readyState==='complete')setTimeout(run,0);else window.addEventListener('load',run);})();\n</script>");
                writer.Write(sb.ToString());
            }
        }
    }

    /// <summary>Stand-in for RadAjaxManagerProxy (user controls): the settings are ignored.</summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadAjaxManagerProxy : WebControl
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AjaxSettingsCollection AjaxSettings { get; } = new AjaxSettingsCollection();
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Stand-in for RadAjaxLoadingPanel: renders nothing (its content is a "loading" image).</summary>
    public class RadAjaxLoadingPanel : PassThroughControl
    {
        public int Transparency { get; set; }
        public int InitialDelayTime { get; set; }
        public int MinDisplayTime { get; set; }
        public bool IsSticky { get; set; }
        public string BackgroundPosition { get; set; }
        public string BackgroundTransparency { get; set; }
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Stand-in for RadAjaxPanel: a plain panel (full postbacks).</summary>
    public class RadAjaxPanel : Panel
    {
        private readonly List<string> _scripts = new List<string>();
        public string LoadingPanelID { get; set; }
        public bool EnableAJAX { get; set; } = true;
        public string ClientEvents { get; set; }
        public List<string> ResponseScripts { get { return _scripts; } }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            if (_scripts.Count > 0) writer.Write("<script type=\"text/javascript\">window.addEventListener('load',function(){" + string.Join(";", _scripts.ToArray()) + "});</script>");
        }
    }
}
