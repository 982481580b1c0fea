/*
 * A validator that is always invalid. It is built from a ValidationSummary and a message, joins
 * that summary's group and shows the message, and EvaluateIsValid returns false so re-validation
 * never clears it.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace SelreLio
{
  public class FXC3Validator : BaseValidator
  {
    #region Functions
    public FXC3Validator(ValidationSummary vs, string errorMsg)
    {
      this.ValidationGroup = vs.ValidationGroup;
      this.ErrorMessage    = errorMsg;
      this.IsValid         = false;
    }
    protected override bool EvaluateIsValid()
    {
      return false;
    }
    #endregion
  }
}
