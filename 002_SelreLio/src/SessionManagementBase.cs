/*
 * Base page for authenticated Web Forms pages. InitializeCulture runs before OnLoad: it looks up
 * the forms-authenticated user through the login manager, copies the result into authUser and
 * switches the thread cultures to the user's culture. OnLoad then treats a null authUser as "not
 * signed in" and redirects. The error helpers turn FXC3 error codes into localized text from the
 * ActionError or GeneralError resources. grd_ItemDataBound depends on authUser for time-zone
 * conversion, so it only works on pages where that lookup succeeded.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using System.Threading;
using FXC3.Entity.Dir;
using FXC3.BP.IF.Dir;
using FXC3.BP;
using FXC3.Log;
using log4net;
using System.Web.Configuration;
namespace SelreLio
{
	public class SessionManagementBase : System.Web.UI.Page
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(SessionManagementBase));

		/// <summary>
		/// Sets the tooltip to the item text here and in ItemCreated, so items get it whether or
		/// not a data-binding pass creates them.
		/// </summary>
		protected void ddl_ItemDataBound(object o, RadComboBoxItemEventArgs e)
		{
			e.Item.ToolTip = e.Item.Text;
		}

		protected void ddl_ItemCreated(object o, RadComboBoxItemEventArgs e)
		{
			e.Item.ToolTip = e.Item.Text;
		}

		protected string AppCode
		{
			get
			{
				var appCode = WebConfigurationManager.AppSettings["appCode"];
				// A missing appCode setting gives an empty string, never null.
				if (appCode == null) appCode = string.Empty;
				return appCode;
			}
		}

        /// <summary>
        /// Stays null unless InitializeCulture finds the user. OnLoad checks it, and
        /// grd_ItemDataBound dereferences it without a check.
        /// </summary>
        protected FXC3AuthUser authUser;
        protected long userID;
        protected long domainID;

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
        }
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected override void InitializeCulture()
        {
            base.InitializeCulture();
            // With no principal, or an unauthenticated one, it redirects without setting authUser.
            // The page keeps running until OnLoad sees the null and calls Response.End.
            if (HttpContext.Current.User == null)
            {
                FormsAuthentication.RedirectToLoginPage();
            }
            else if (HttpContext.Current.User.Identity.IsAuthenticated)
            {
                try
                {
                    var iLoginMgr = ProviderBP.CreateLoginMgr(Request.UserHostAddress, Global.connStr);
                    var luser = iLoginMgr.GetLoggedUser(HttpContext.Current.User.Identity.Name);
                    if (luser == null)
                    {
                        // This is a plain Exception, not an FXCException, so the catch below does
                        // not handle it and it leaves the method unhandled.
                        throw new Exception(String.Format("User not found!][{0}]", HttpContext.Current.User.Identity.Name));
                    }
                    else
                    {
                        // Enum.Parse gets the numeric role ID as a string. For example, 3 becomes
                        // "3" and maps to the enum member whose value is 3.
                        authUser = new FXC3AuthUser
                        {
                            UserID = luser.UserID,
                            UserName = luser.UserName,
                            Culture = luser.UserCulture,
                            IsUserActive = luser.IsUserActive,
                            IsDomainActive = luser.IsDomainActive,
                            IsExternalAuthenticate = luser.IsExternalAuth,
                            DomainID = luser.DomainID,
                            DomainName = luser.DomainName,
                            EmailAddress = luser.EmailAddress,
                            LastLoginDT = luser.LastLoginDate,
                            TimeZone = luser.TimeZone,
                            SyncObjectID = luser.SyncObjectID,
                            SyncUserName = luser.SyncUserName,
                            RoleID = ((FXC3UserRole)(Enum.Parse(typeof(FXC3UserRole), luser.RoleID.ToString()))),
                            IpAddress = Request.UserHostAddress,
                            AllowDelg = luser.AllowDelg,
                            DisplayName = luser.DisplayName,
                            DefaultPageSize = luser.DefaultPageSize,
                            DefaultRefreshInterval = luser.DefaultRefreshInterval
                        };

                        // The UI culture controls which resource text GetGlobalResourceObject
                        // returns. The culture controls how Convert.ToDateTime and ToString parse
                        // and format dates in grd_ItemDataBound.
                        Thread.CurrentThread.CurrentUICulture = luser.UserCulture;
                        Thread.CurrentThread.CurrentCulture = luser.UserCulture;
                    }
                }
                catch (FXC3.FXCException fxEx)
                {

                    log.Error("Error@InitializeCulture", fxEx);
                    string messageDesc = fxEx.Description;

                    // If no resource entry exists for the error code, the raw Description is kept.
                    // The text goes to the login page in the "em" query value.
                    if (GetGlobalResourceObject(fxEx.IsActionError ? "ActionError" : "GeneralError", fxEx.ErrorCodeRef) != null) messageDesc = GetGlobalResourceObject(fxEx.IsActionError ? "ActionError" : "GeneralError", fxEx.ErrorCodeRef).ToString();

                    FormsAuthentication.RedirectToLoginPage(String.Format("em={0}", messageDesc));
                }
            }
            else
            {
                FormsAuthentication.RedirectToLoginPage();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (authUser == null)
            {
                FormsAuthentication.RedirectToLoginPage();
                // Without Response.End, the page lifecycle would go on after the redirect with no
                // user.
                Response.End();
            }
            else
            {
                // Marks the response as already expired and sends no-cache headers, so browsers do
                // not reuse a cached copy of an authenticated page.
                Response.Expires = -1;
                Response.AddHeader("cache-control", "no-cache");
                Response.AddHeader("pragma", "no-cache");

                base.OnLoad(e);
            }
        }

        protected override void OnError(EventArgs e)
        {
            HttpContext ctx = HttpContext.Current;

            // This can be null, and the message then falls back to an empty string.
            Exception exception = ctx.Server.GetLastError();
            string errorInfo =
                "An error has occurred in this page.<br/>The error has been logged. <br/>If the problem persist, please contact support or system administrator. <p><br>Error at URL: {0} <br>Message: {1}";

            LoggerManager.LogError(exception, FXC3.Log.ErrorGroup.Web, FXC3.Log.ErrorLevel.Error);

            log.Error("PageOnError:", exception);
            // HTML-encoding keeps the URL and message from being read as markup inside the HTML
            // written to the response.
            errorInfo = string.Format(errorInfo, HttpUtility.HtmlEncode(ctx.Request.Url.ToString()), HttpUtility.HtmlEncode(exception != null ? exception.Message : string.Empty));
            ctx.Response.Write(errorInfo);
            // Clearing the error stops ASP.NET from going on to its own error handling after this
            // page has written its message.
            ctx.Server.ClearError();

            base.OnError(e);
        }

        /// <summary>
        /// Both overloads log the exception and use the same resource lookup with the Description
        /// fallback. They differ only in where the message is shown.
        /// </summary>
        public void HandleException(FXC3.FXCException fxcEx, FXCLabel label)
        {
            log.Error(string.Format("FXCException thrown: {0}", fxcEx.Description), fxcEx);

            string messageDesc = fxcEx.Description;

            if (GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError", fxcEx.ErrorCodeRef) != null) messageDesc = GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError", fxcEx.ErrorCodeRef).ToString();

            label.SetLabel(messageDesc, false);
        }

        public void HandleException(FXC3.FXCException fxcEx, FXCNotification notification)
        {
            log.Error(string.Format("FXCException thrown: {0}", fxcEx.Description), fxcEx);

            string messageDesc = fxcEx.Description;

            if (GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError", fxcEx.ErrorCodeRef) != null) messageDesc = GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError", fxcEx.ErrorCodeRef).ToString();

            notification.SetNotification(messageDesc, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
        }

        protected void grd_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Only data rows are processed; header, footer and other item types are skipped.
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;

                if (e.Item.OwnerTableView.Columns.Count > 0)
                {
                    foreach (GridColumn dgCol in e.Item.OwnerTableView.Columns)
                    {
                        // A column is treated as a UTC timestamp when its UniqueName contains
                        // "date" or "time" in any case. Empty cells and the "&nbsp;" placeholder
                        // are skipped.
                        if ((dgCol.UniqueName.ToLowerInvariant().Contains("date") || dgCol.UniqueName.ToLowerInvariant().Contains("time")) &&
                            !String.IsNullOrWhiteSpace(dataItem[dgCol].Text.Trim()) && !dataItem[dgCol].Text.Trim().Equals("&nbsp;"))
                        {
                            string dateVal = dataItem[dgCol].Text.Trim();

                            // Adds the missing "M" to a trailing A or P so it can be parsed; for
                            // example, "3:15 P" becomes "3:15 PM".
                            if (dateVal.ToUpperInvariant().EndsWith("P") || dateVal.ToUpperInvariant().EndsWith("A")) dateVal = string.Format("{0}M", dateVal);

                            // The value is parsed and reformatted with the thread culture set in
                            // InitializeCulture. A value that does not parse throws out of this
                            // handler.
                            dataItem[dgCol].Text = TimeZoneInfo.ConvertTimeFromUtc(Convert.ToDateTime(dateVal), authUser.TimezoneInfo).ToString();
                            dataItem[dgCol].ToolTip = dataItem[dgCol].Text;
                        }
                    }
                }
            }
        }
	}
}
