/*
 * Builds an in-memory DataTable named "DocStore" each time the page loads. It adds ten text
 * columns and one row that holds the same sample text in every cell. The designer half declares
 * the form's date inputs, combo box, button and pager, but no code here reads or binds any of
 * them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.Data.Extensions;

namespace SelreLio.Admin.Reports
{
    public partial class Activity_Report : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            DataTable dt = new DataTable("DocStore");

            // Columns added with only a name default to string type, so every cell here holds text
            // even where the column name suggests a flag or an ID.
            dt.Columns.Add("xIsEncrypted");
            dt.Columns.Add("xName"); 
            dt.Columns.Add("xLabel");
            dt.Columns.Add("xAddrRootPath");
            dt.Columns.Add("xAddrMaskPath");
            dt.Columns.Add("xDesc");
            dt.Columns.Add("xStorageID");
            dt.Columns.Add("xIsSystem");
            dt.Columns.Add("xIsEditable");
            dt.Columns.Add("xVisibilityID"); 

            DataRow dr = dt.NewRow();
            dr["xIsEncrypted"] = "Alfreds Futterkiste1";
            dr["xName"] = "Alfreds Futterkiste1";
            dr["xLabel"] = "Alfreds Futterkiste1";
            dr["xAddrRootPath"] = "Alfreds Futterkiste1";
            dr["xAddrMaskPath"] = "Alfreds Futterkiste1";
            dr["xDesc"] = "Alfreds Futterkiste1";
            dr["xStorageID"] = "Alfreds Futterkiste1";
            dr["xIsSystem"] = "Alfreds Futterkiste1";
            dr["xIsEditable"] = "Alfreds Futterkiste1";
            dr["xVisibilityID"] = "Alfreds Futterkiste1"; 
            // NewRow only creates a row that matches the schema; the row joins the table's Rows
            // only once it is added here.
            dt.Rows.Add(dr);
            


        }
    }
}
