using System;
using System.Web.UI.WebControls;

/// <summary>
/// Wraps two RadNotification controls: RN shows the delete-style message and RNOK every other kind.
/// The Title, Text, icon, size and Show members reach RN only; RNOK is driven only through
/// SetNotification.
/// </summary>
public class FXCNotification : System.Web.UI.UserControl
{
    /// <summary>
    /// Defines the RN
    /// </summary>
    protected Telerik.Web.UI.RadNotification RN;

    /// <summary>
    /// Defines the RNOK
    /// </summary>
    protected Telerik.Web.UI.RadNotification RNOK;

    /// <summary>
    /// Defines the <see cref="Position" />
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// Defines the TopLeft
        /// </summary>
        TopLeft,

        /// <summary>
        /// Defines the TopCenter
        /// </summary>
        TopCenter,

        /// <summary>
        /// Defines the TopRight
        /// </summary>
        TopRight,

        /// <summary>
        /// Defines the MiddleLeft
        /// </summary>
        MiddleLeft,

        /// <summary>
        /// Defines the Center
        /// </summary>
        Center,

        /// <summary>
        /// Defines the MiddleRight
        /// </summary>
        MiddleRight,

        /// <summary>
        /// Defines the BottomLeft
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Defines the BottomCenter
        /// </summary>
        BottomCenter,

        /// <summary>
        /// Defines the BottomRight
        /// </summary>
        BottomRight,
    }

    /// <summary>
    /// Defines the <see cref="icon" />
    /// </summary>
    public enum icon
    {
        /// <summary>
        /// Defines the info
        /// </summary>
        info,

        /// <summary>
        /// Defines the delete
        /// </summary>
        delete,

        /// <summary>
        /// Defines the deny
        /// </summary>
        deny,

        /// <summary>
        /// Defines the edit
        /// </summary>
        edit,

        /// <summary>
        /// Defines the ok
        /// </summary>
        ok,

        /// <summary>
        /// Defines the warning
        /// </summary>
        warning,

        /// <summary>
        /// Defines the none
        /// </summary>
        none,
    }

    /// <summary>
    /// The Page_Load
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="EventArgs"/></param>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Runs on every request, postbacks included, so a ContentIcon set on RN or RNOK before
        // this control's Load is replaced by these defaults.
        this.RN.ContentIcon = @"\Images\RN_Delete.png";
        this.RNOK.ContentIcon = @"\Images\RN_Ok.png";
    }

    /// <summary>
    /// Gets or sets the Title
    /// </summary>
    public string Title
    {
        get { return this.RN.Title; }
        set { this.RN.Title = value; }
    }

    /// <summary>
    /// Gets or sets the Text
    /// </summary>
    public string Text
    {
        get { return this.RN.Text; }
        set { this.RN.Text = value; }
    }

    /// <summary>
    /// Gets or sets the TitleIcon
    /// </summary>
    public string TitleIcon
    {
        get { return this.RN.TitleIcon; }
        set { this.RN.TitleIcon = value; }
    }

    /// <summary>
    /// Gets or sets the ContentIcon
    /// </summary>
    public string ContentIcon
    {
        get { return this.RN.ContentIcon; }
        set { this.RN.ContentIcon = value; }
    }

    /// <summary>
    /// Gets or sets the Width
    /// </summary>
    public Unit Width
    {
        get { return this.RN.Width; }
        set { this.RN.Width = value; }
    }

    /// <summary>
    /// Gets or sets the Height
    /// </summary>
    public Unit Height
    {
        get { return this.RN.Height; }
        set { this.RN.Height = value; }
    }

    /// <summary>
    /// The Show
    /// </summary>
    public void Show()
    {
        this.RN.Show();
    }

    /// <summary>
    /// The SetNotification
    /// </summary>
    /// <param name="message">The message<see cref="string"/></param>
    /// <param name="strIcon">The strIcon<see cref="icon"/></param>
    /// <param name="strPosition">The strPosition<see cref="Position"/></param>
    /// <param name="OffsetX">The OffsetX<see cref="int"/></param>
    /// <param name="OffsetY">The OffsetY<see cref="int"/></param>
    public void SetNotification(string message, icon strIcon = icon.delete, Position strPosition = Position.TopRight, int OffsetX = -5, int OffsetY = 5)
    {
        // Only icon.delete goes to RN; every other icon value, none included, goes to RNOK with
        // the ok image. The icon chooses the control, never an image of its own.
        if (strIcon == icon.delete)
        {
            this.RN.Text = message;
            this.RN.ContentIcon = @"\Images\RN_Delete.png";
            // Maps by name, so each Position member needs a NotificationPosition member of the
            // same name, or Enum.Parse throws ArgumentException. Example: Position.TopRight
            // becomes NotificationPosition.TopRight.
            this.RN.Position = (Telerik.Web.UI.NotificationPosition)Enum.Parse(typeof(Telerik.Web.UI.NotificationPosition), Enum.GetName(strPosition.GetType(), strPosition));
            this.RN.OffsetX = OffsetX;
            this.RN.OffsetY = OffsetY;
            this.RN.Show();
        }
        else
        {
            this.RNOK.Text = message;
            this.RNOK.ContentIcon = @"\Images\RN_Ok.png";
            this.RNOK.Position = (Telerik.Web.UI.NotificationPosition)Enum.Parse(typeof(Telerik.Web.UI.NotificationPosition), Enum.GetName(strPosition.GetType(), strPosition));
            this.RNOK.OffsetX = OffsetX;
            this.RNOK.OffsetY = OffsetY;
            this.RNOK.Show();
        }
    }
}
