using GARTEVIO3.BP.IF.Dir;
using GARTEVIO3.BP.IF.Retr;
using GARTEVIO3.BP.Retr;
using GARTEVIO3.Exception;
using WelsaRix.Common;
using WelsaRix.Web.Common;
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
