/*
 * The password reset page has no server-side logic here; Page_Load is empty and there are no other
 * handlers.
 */
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using SelreLio.Common;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace SelreLio.Admin.DmnMgnt
{
    public partial class aResetPwd : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {} 
        
    }
}
