/*
 * On the first request only, fills the barcode size list from an XML file and a second list with
 * the sizes 1 to 50.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Telerik.Web.UI;

namespace SelreLio.Common.Dialog
{
    public partial class BarCodeManager : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                ddlBarCodeSize.LoadContentFile("~/common/xml/BarcodeSize.xml");
                for (int i = 1; i <= 50; i++) { ddlBarCodeSizeOther.Items.Insert(i - 1, new RadComboBoxItem(i.ToString(), i.ToString())); }
            }
        }
    }
}
