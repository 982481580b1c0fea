/*
 * Shows the installed system serial and module licence flags to an administrator, and supplies the
 * data for the fax agent status grid. On the first request only, Page_Load asks a retrieval object
 * created for the signed-in user for the system serial and copies its fields into the text boxes.
 * It then sets a check or cross image for each of three modules and applies the user's default
 * page size to the grid. The grid pulls its rows separately through grdLNR_NeedDataSource. In both
 * handlers, FXCException goes to HandleException with the page notification control.
 */
using System;

using Telerik.Web.UI;

using FXC3;
using FXC3.Entity.Cfg;
using FXC3.BP.IF.Retr;
using FXC3.BP;

namespace SelreLio.Admin.Support
{
    public partial class Licensing : SelreLio.AdminManagementBase
    {
        #region <*** EVENT PROCEDURE ***>

        /// <summary>
        /// Page Load Event Procedure
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // On a postback this whole block is skipped, so the serial lookup and the control
                // setup run once per first visit.
                if (!this.Page.IsPostBack)
                {
                    #region <== Init Screen ==>

                    IObjRetrieval o_obj = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    SysSerial o_series = o_obj.GetSystemSerial();

                    if (o_series != null)
                    {
                        txtSrlType.Text = o_series.SerialType;
                        // InstallDate is treated as UTC and shifted into the user's time zone,
                        // then formatted with the current culture's default date-time pattern.
                        txtInstlDt.Text = TimeZoneInfo.ConvertTimeFromUtc(o_series.InstallDate, authUser.TimezoneInfo).ToString();
                        txtSrlCode.Text = o_series.SerialCode;
                        txtSrlNm.Text = o_series.SerialName;

                        #region <== Init Licisense Status ==>

                        foreach (License o_lic in o_series.ModuleList)
                        {
                            // Modules with a blank code are skipped, so their image keeps whatever
                            // the markup set.
                            if (!string.IsNullOrWhiteSpace(o_lic.Code))
                            {
                                // Type is matched after trimming and upper-casing, so "
                                // lic.gateway " also matches. A Code of "true", "TRUE" or " True "
                                // shows the check image, and any other value such as "false" or
                                // "1" shows the cross. If two modules share a type, the later one
                                // decides the image.
                                if(o_lic.Type.ToUpperInvariant().Trim().Equals("LIC.GATEWAY"))
                                {
                                     imgFxcGW.ImageUrl = o_lic.Code.ToUpperInvariant().Trim().Equals(Boolean.TrueString.ToUpperInvariant()) ? "~/Images/check3.png" : "~/Images/delete3.png";
                                }
                                else if(o_lic.Type.ToUpperInvariant().Trim().Equals("LIC.BARCODE"))
                                {
                                     imgFxcBC.ImageUrl = o_lic.Code.ToUpperInvariant().Trim().Equals(Boolean.TrueString.ToUpperInvariant()) ? "~/Images/check3.png" : "~/Images/delete3.png";
                                }
                                else if(o_lic.Type.ToUpperInvariant().Trim().Equals("LIC.MFP"))
                                {
                                     imgFxcMFP.ImageUrl = o_lic.Code.ToUpperInvariant().Trim().Equals(Boolean.TrueString.ToUpperInvariant()) ? "~/Images/check3.png" : "~/Images/delete3.png";
                                }
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        // The FXCException is caught below and passed to HandleException, so the
                        // page still renders with a notification but without the grid page size
                        // set.
                        throw new FXCException(6000034, "Missing installation serial ID");
                    }

                    grdLNR.PageSize = authUser.DefaultPageSize;

                    #endregion
                }
            }
            catch (FXCException exp)
            {
                HandleException(exp, this.notification);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
        #endregion

        #region <*** GRID EVENT PROCEDURE ***>

        /// <summary>
        /// Grid Need Data Source Event Procedure
        /// </summary>
        protected void grdLNR_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval o_grd = ProviderBP.CreateGridRetrieval(authUser.UserID);
                // If retrieval fails, DataSource stays unset and the error is reported through the
                // notification control instead of being rethrown.
                grdLNR.DataSource = o_grd.GetFaxAgentStatusDt();
            }
            catch (FXCException exp)
            {
                HandleException(exp, this.notification);
            }
            catch (Exception exp)
            {
                this.notification.SetNotification(exp.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        #endregion
    }
}
