// Stand-in for Telerik's RadNotification: a message box that renders as a plain HTML block on the
// response where Show() was called.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Renders the notification as an inline block that stays hidden unless Show() ran on this
    /// request. Position only adds a class, and OffsetX, OffsetY and TitleIcon are never read,
    /// whereas Telerik's control shows a floating popup placed by them.
    /// </summary>
    public enum NotificationPosition { TopLeft, TopCenter, TopRight, MiddleLeft, Center, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public class RadNotification : WebControl
    {
        private bool _shown;

        public RadNotification() : base(HtmlTextWriterTag.Div) { }

        public string Title { get { return (string)ViewState["Title"] ?? string.Empty; } set { ViewState["Title"] = value; } }
        public string Text { get { return (string)ViewState["Text"] ?? string.Empty; } set { ViewState["Text"] = value; } }
        public string TitleIcon { get { return (string)ViewState["TitleIcon"] ?? string.Empty; } set { ViewState["TitleIcon"] = value; } }
        public string ContentIcon { get { return (string)ViewState["ContentIcon"] ?? string.Empty; } set { ViewState["ContentIcon"] = value; } }
        public NotificationPosition Position { get; set; }
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }

        /// <summary>Shows the notification on the page being rendered.</summary>
        public void Show()
        {
            _shown = true;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadNotification rn" + Position);
            if (!_shown) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (Title.Length > 0)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Strong);
                writer.WriteEncodedText(Title);
                writer.RenderEndTag();
            }
            if (ContentIcon.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl("~" + ContentIcon.Replace('\\', '/')));
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.WriteEncodedText(Text);
            writer.RenderEndTag();
        }
    }
}
