using GARTEVIO3.BL.IF.Net;
using GARTEVIO3.BL.Net;
using GARTEVIO3.BL.UT;
using GARTEVIO3.BP;
using GARTEVIO3.BP.IF.Admin;
using GARTEVIO3.BP.IF.Dir;
using GARTEVIO3.BP.IF.DM;
using GARTEVIO3.BP.IF.Net;
using GARTEVIO3.BP.IF.Rcpt;
using GARTEVIO3.BP.IF.Report;
using GARTEVIO3.BP.IF.Retr;
using GARTEVIO3.BP.IF.Sche;
using GARTEVIO3.BP.IF.Submit;
using GARTEVIO3.BP.IF.User;
using GARTEVIO3.BP.Retr;
using GARTEVIO3.Broadcast;
using GARTEVIO3.CM.Welsarix;
using GARTEVIO3.DL.IF.Smpp;
using GARTEVIO3.DL.Smpp;
using GARTEVIO3.Entity;
using GARTEVIO3.Entity.Admin;
using GARTEVIO3.Entity.Dir;
using GARTEVIO3.Entity.Net;
using GARTEVIO3.Entity.Submit;
using GARTEVIO3.Entity.User;
using GARTEVIO3.Exception;
using GARTEVIO3.Log;
using GARTEVIO3.PRT;
using GARTEVIO3.Secure;
using GARTEVIO3.Secure.LicenseManager;
using GARTEVIO3.USRT;
using WelsaRix.Common;
using WelsaRix.Web.Common;
using SelreLio.Common;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTEVIO3.Entity.Rcpt;
using Telerik.Web.UI;
using GARTEVIO3.DL.Report;

namespace SelreLio.Admin.DmnMgnt
{
    public partial class aReadExtSource : SessionManagementBase
    {
        /********************    Event Handler    **********************************************/

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                grdResult.PageSize = authUser.DefaultPageSize;
            }

        }

        protected void grdResult_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            grdResult.DataSource = (Session["ReadExtDataSource"] != null) ? 
                (Session["ReadExtDataSource"] as DataTable) : new DataTable();            
        }

        /**************************   Event Handler End   *********************************************/
    }
}
