using System;
using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

/// <summary>
/// Defines the <see cref="FXCLabel" />
/// </summary>
public class FXCLabel : System.Web.UI.UserControl
{
    /// <summary>
    /// Defines the srcBlock
    /// </summary>
    protected Telerik.Web.UI.RadScriptBlock srcBlock;

    /// <summary>
    /// Defines the divLabel
    /// </summary>
    protected HtmlGenericControl divLabel;

    /// <summary>
    /// Defines the lblResult
    /// </summary>
    protected Label lblResult;

    /// <summary>
    /// Defines the lblError
    /// </summary>
    protected Label lblError;

    /// <summary>
    /// The Page_Load
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="EventArgs"/></param>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Clearing is on unless ClearOnLoad was set false. Child controls load after the page, so
        // text set through SetLabel in the page's Page_Load is wiped here unless clearing is off.
        if (this.clearOnLoad)
        {
            this.lblResult.Text = string.Empty;
            this.lblError.Text = string.Empty;
            this.divLabel.Style[HtmlTextWriterStyle.Display] = "none";
        }
    }

    /// <summary>
    /// Sets a value indicating whether ClearOnLoad
    /// </summary>
    public bool ClearOnLoad
    {
        set
        {
            // Kept in ViewState, so the setting holds across postbacks.
            this.ViewState["ClearOnLoad"] = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether clearOnLoad
    /// </summary>
    private bool clearOnLoad
    {
        get
        {
            object isOnLoad = ViewState["ClearOnLoad"];
            // No stored value means clear on load.
            if (isOnLoad == null) return true;
            else return Convert.ToBoolean(isOnLoad);
        }
    }

    /// <summary>
    /// Sets the SetError
    /// </summary>
    public string SetError
    {
        set { this.lblError.Text = value; }
    }

    /// <summary>
    /// Sets the SetResult
    /// </summary>
    public string SetResult
    {
        set { this.lblResult.Text = value; }
    }

    /// <summary>
    /// The SetLabel
    /// </summary>
    /// <param name="message">The message<see cref="string"/></param>
    /// <param name="isError">The isError<see cref="bool"/></param>
    public void SetLabel(string message, bool isError)
    {
        // Both labels are reset and the block hidden first, so only the latest message shows and a
        // null or empty message leaves nothing visible.
        this.lblError.Text = string.Empty;
        this.lblResult.Text = string.Empty;
        this.divLabel.Style[HtmlTextWriterStyle.Display] = "none";

        if (!string.IsNullOrEmpty(message))
        {
            if (isError) this.lblError.Text = message;
            else this.lblResult.Text = message;
            // An empty value removes the inline display:none, leaving the stylesheet to decide.
            this.divLabel.Style[HtmlTextWriterStyle.Display] = "";
        }
    }
}
