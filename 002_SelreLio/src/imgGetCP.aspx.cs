/*
 * Renders one page of a stored image as a JPEG for an authenticated user. Page_Load reads the
 * query string and fetches the bytes as a message or document image for the logged-in user. It
 * renders the requested page at the requested scale through ImgConvert, applies any rotation and
 * streams the result, writing rendering errors as text.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FXC3.Img.Util;
using FXC3.BP;

public partial class imgGetCP : System.Web.UI.Page
{
  #region Fields
  private int _isMsg = 1;
  #endregion

  #region Functions
  protected void Page_Load(object sender, EventArgs e)
  {
    // zoom is cast directly to ImgConvert.ImageScale, so its number must match one of that enum's
    // values.
    int zoom = int.Parse(Request.QueryString["zoom"].ToString());
    string rotate = Request.QueryString["rotate"].ToString();
    int curPage = int.Parse(Request.QueryString["page"].ToString());
    string id = Request.QueryString["id"].ToString();
    byte[] data = new byte[0];

    try
    { 
      // A missing or non-numeric ismsg falls back to 1, which selects the message-image path.
      _isMsg = int.Parse(Request.QueryString["ismsg"].ToString()); 
    }
    catch (Exception)
    { 
      _isMsg = 1; 
    }

    // Unauthenticated requests get a 404 with an empty body, before any image data is fetched.
    if (!User.Identity.IsAuthenticated)
    {
      Response.StatusCode = 404;
      return;
    }
    FXC3.BP.IF.Retr.IObjRetrieval ret = new FXC3.BP.Retr.ObjRetrieval(ProviderBP.CreateLoginMgr(Request.UserHostAddress, SelreLio.Global.connStr).GetLoggedUser(User.Identity.Name).UserID);

    if (_isMsg == 1)
    {
      data = ret.GetMsgImage(Convert.ToInt64(id));
    }
    else
    {
      data = ret.GetDocumentImage(Convert.ToInt64(id));
    }

    System.Drawing.Rectangle zoomRect = new System.Drawing.Rectangle();
    System.Drawing.Bitmap bmp = null;
    try
    {
      bmp = ImgConvert.CreateBitmapFromFile(data, curPage, zoomRect, (FXC3.Img.Util.ImgConvert.ImageScale)zoom);
      // Any rotate value other than 0, 90, 180 or 270 leaves the bitmap as rendered.
      if (rotate.Equals("0"))
      {
        bmp.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipNone);
      }
      else if (rotate.Equals("90"))
      {
        bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
      }
      else if (rotate.Equals("180"))
      {
        bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
      }
      else if (rotate.Equals("270"))
      {
        bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
      }

      Response.ContentType = "image/jpeg";
      Response.Cache.SetCacheability(HttpCacheability.Server);
      Response.BufferOutput = false;

      bmp.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
    }
    catch (Exception c)
    {
      Response.Write("image error: " + c.Message);
    }
    finally
    {
      if (bmp != null)
        bmp.Dispose();
    }
  }
  #endregion
}
