using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SelreLio;

/// <summary>
/// Report page built on SessionManagementBase. The code-behind only declares the form and the
/// Telerik style, script and AJAX managers, and Page_Load does no work, so all content comes from
/// the markup.
/// </summary>
public class OBVATROReport : SessionManagementBase
{
    /// <summary>
    /// Defines the RadStyleSheetManager1
    /// </summary>
    protected Telerik.Web.UI.RadStyleSheetManager RadStyleSheetManager1;

    /// <summary>
    /// Defines the form1
    /// </summary>
    protected HtmlForm form1;

    /// <summary>
    /// Defines the RadScriptManager1
    /// </summary>
    protected Telerik.Web.UI.RadScriptManager RadScriptManager1;

    /// <summary>
    /// Defines the scriptBlock
    /// </summary>
    protected Telerik.Web.UI.RadScriptBlock scriptBlock;

    /// <summary>
    /// Defines the RadAjaxManager1
    /// </summary>
    protected Telerik.Web.UI.RadAjaxManager RadAjaxManager1;

    /// <summary>
    /// The Page_Load
    /// </summary>
    /// <param name="sender">The sender<see cref="object"/></param>
    /// <param name="e">The e<see cref="EventArgs"/></param>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
