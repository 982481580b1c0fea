using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Defines the <see cref="title_gridsize" />
/// </summary>
public class title_gridsize : System.Web.UI.UserControl
{
    /// <summary>
    /// Defines the lblTitle
    /// </summary>
    protected Label lblTitle;

    /// <summary>
    /// Defines the gridsize
    /// </summary>
    protected HtmlTableCell gridsize;

    /// <summary>
    /// Defines the lblGridPageSize
    /// </summary>
    protected Label lblGridPageSize;

    /// <summary>
    /// Defines the ddlGridPageSize
    /// </summary>
    protected Telerik.Web.UI.RadComboBox ddlGridPageSize;

    /// <summary>
    /// Holds a page size asked for through GridPageSize before the combo box items exist; Page_Load
    /// applies it on the first request once the items are loaded.
    /// </summary>
    private string size = string.Empty;

    /// <summary>
    /// The Page_Load
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="EventArgs"/></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            if (this.ShowGridSize)
            {
                // Loading only into an empty list avoids duplicate entries when items came from
                // the markup or an earlier BindXml call.
                if (this.ddlGridPageSize.Items.Count == 0)
                    this.BindXml();

                if (!string.IsNullOrEmpty(this.size))
                {
                    // A deferred value that matches no item is dropped without notice.
                    if (this.ddlGridPageSize.FindItemByValue(this.size) != null)
                        this.ddlGridPageSize.FindItemByValue(this.size).Selected = true;
                }
            }
            else
            {
                this.gridsize.Style[HtmlTextWriterStyle.Display] = "none";
            }
        }
    }

    /// <summary>
    /// The BindXml
    /// </summary>
    public void BindXml()
    {
        this.ddlGridPageSize.LoadContentFile("~\\Common\\Xml\\GridPageSize.xml");
    }

    /// <summary>
    /// Sets the Title
    /// </summary>
    public string Title
    {
        set
        {
            this.lblTitle.Text = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether ShowGridSize
    /// </summary>
    public bool ShowGridSize
    {
        get
        {
            object showGridSize = this.ViewState["ShowGridSize"];
            if (showGridSize == null) return true;
            else return Convert.ToBoolean(showGridSize);
        }
        set
        {
            this.ViewState["ShowGridSize"] = value;
        }
    }

    /// <summary>
    /// Gets or sets the GridPageSize
    /// </summary>
    public string GridPageSize
    {
        get { return this.ddlGridPageSize.SelectedValue; }
        set
        {
            // Selects at once when the item exists; otherwise the value is kept for Page_Load,
            // which applies it only on a non-postback request.
            if (this.ddlGridPageSize.FindItemByValue(value) != null)
                this.ddlGridPageSize.FindItemByValue(value).Selected = true;
            else this.size = value;
        }
    }

    /// <summary>
    /// The ddlGridPageSize_SelectedIndexChanged
    /// </summary>
    /// <param name="o">The o<see cref="object"/></param>
    /// <param name="e">The e<see cref="Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs"/></param>
    public void ddlGridPageSize_SelectedIndexChanged(object o, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
    {
        // Rebinds every RadGrid in the form, not only one next to this control. This only calls
        // Rebind; no grid's PageSize is set here.
        this.RebindGrid(this.Page.Form.Controls);
    }

    /// <summary>
    /// The RebindGrid
    /// </summary>
    /// <param name="ctrls">The ctrls<see cref="ControlCollection"/></param>
    private void RebindGrid(ControlCollection ctrls)
    {
        foreach (Control ctrl in ctrls)
        {
            // A RadGrid's own child controls are not searched, so a grid nested inside another
            // grid is not rebound by this walk.
            if (ctrl is Telerik.Web.UI.RadGrid)
            {
                ((Telerik.Web.UI.RadGrid)ctrl).Rebind();
            }
            else
            {
                this.RebindGrid(ctrl.Controls);
            }
        }
    }
} // end class
