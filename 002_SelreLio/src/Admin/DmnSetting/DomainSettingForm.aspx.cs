/*
 * Code-behind for a domain setting page whose Page_Load is empty, so the page adds no server-side
 * behaviour beyond its base class.
 */
using System;
using FXC3.BP;
using FXC3.BP.IF.Retr;
using Telerik.Web.UI;
using FXC3.Entity.Cfg;
using FXC3.Entity;
using FXC3.Entity.Fax;
using System.Web;

namespace SelreLio.Admin.DmnSetting
{
    public partial class DomainSettingForm : AdminManagementBase
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    
    }//end class
}//end namespace
