using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Telerik.Web.UI;

using FXC3.BL.Data;
using FXC3.BP;

namespace SelreLio.Common.Dialog
{
    public partial class TokenManager : SessionManagementBase
    {
        // sharing as the same design with imagemanager page

        #region Events

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // A blank-valued first item stands for all groups. Its label comes from resources and
            // is empty when the entry is missing.
            if (!IsPostBack)
            {
                ddlTokenGrps.DataSource = DataRetrieval.GetGeneralDataSources(authUser.UserID, RetrieveTypes.TokenGroup);
                ddlTokenGrps.DataBind();

                string optionStr = string.Empty;
                if (GetLocalResourceObject("SelectionTokenGrp") != null) { optionStr = GetLocalResourceObject("SelectionTokenGrp").ToString().Trim(); }
                ddlTokenGrps.Items.Insert(0, new RadComboBoxItem(optionStr, ""));
                // The handler is called directly because setting SelectedIndex in code raises no
                // event; this fills the token list for the all-groups item.
                ddlTokenGrps.SelectedIndex = 0; // for select all records

                // Need to get default selection of Token list because token list nothing answer to token group
                ddlTokenGrps_SelectedIndexChanged(sender, new RadComboBoxSelectedIndexChangedEventArgs(ddlTokenGrps.SelectedItem.Text, "", ddlTokenGrps.SelectedItem.Value, ""));

            }
        }

        protected void ddlTokenGrps_SelectedIndexChanged(object o, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Tokens are filtered by the group value, and an empty value is the all-groups choice.
            // A blank item is added when nothing comes back, so SelectedIndex 0 always exists.
            ddlTokens.DataSource = DataRetrieval.GetGeneralDataSources(authUser.UserID, RetrieveTypes.Token, e.Value);
            ddlTokens.DataBind();

            // add blank option when no records in the cbo
            if (ddlTokens.Items.Count == 0)
                ddlTokens.Items.Insert(0, new RadComboBoxItem());

            ddlTokens.SelectedIndex = 0; // for select all records
        }

        #endregion Events
    }
}
