/*
 * Streams one page of a stored message as a JPEG. The encrypted data parameter carries the id,
 * page and width; the message bytes are fetched and rendered to a bitmap, and any failure is
 * logged and nothing is written.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FXC3.Img.Util;
using FXC3.Log;
using FXC3.BP;
using FXC3.Secure;

public partial class DeliveryPage : System.Web.UI.Page
{
  #region Fields
  protected int page = 1;
  protected int width = 200;
  protected string msgID = string.Empty;
  #endregion

  #region Functions
  protected void Page_Load(object sender, EventArgs e)
  {
    System.Drawing.Bitmap bmp = null;
    System.Drawing.Rectangle zoomRect = new System.Drawing.Rectangle();

    try
    {
      if (Request.Params["data"] != null)
      {
        // The decrypted text is a query string. For example, "id=42&page=2&width=300" sets msgID
        // to 42, page to 2 and width to 300; key names match regardless of case or surrounding
        // spaces, and unknown keys are ignored.
        string param = FXC3.Secure.InfoSecure.FXCDecrypt(Request.Params["data"].Trim());
        if (!string.IsNullOrWhiteSpace(param))
        {
          string[] cmds = param.Split('&');
          foreach (string c in cmds)
          {
            // A pair without '=', or a non-numeric page or width, throws and ends in the catch.
            // Keys left out keep page 1 and width 200, but a missing id makes the Convert.ToInt64
            // call below throw.
            string[] i = c.Split('=');
            if (i[0].Trim().ToLowerInvariant().Equals("id"))
            {
              msgID = i[1].Trim();
            }
            else if (i[0].Trim().ToLowerInvariant().Equals("page"))
            {
              page = Convert.ToInt32(i[1].Trim());
            }
            else if (i[0].Trim().ToLowerInvariant().Equals("width"))
            {
              width = Convert.ToInt32(i[1].Trim());
            }
          }

          FXC3.BP.IF.Retr.IObjRetrieval ret = FXC3.BP.ProviderBP.CreateObjRetrieval(0);
          byte[] data = ret.GetMsgImage(Convert.ToInt64(msgID));

          if (data != null)
          {
            // Only the width is set, so the rectangle's height stays 0.
            zoomRect.Width = width;
            bmp = FXC3.Img.Util.ImgConvert.CreateBitmapFromFile(data, page, zoomRect, ImgConvert.ImageScale._400);
            Response.ContentType = "image/jpeg";
            bmp.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
          }
        }
      }
    }
    catch (Exception c)
    {
      LoggerManager.LogError(c, FXC3.Log.ErrorGroup.NA, FXC3.Log.ErrorLevel.CUSTOM);
      return;
    }
    finally
    {
      if (bmp != null)
        bmp.Dispose();
    }
  }
  #endregion
}
