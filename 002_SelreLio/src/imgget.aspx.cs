using System;
using System.Drawing;
using System.Drawing.Imaging;
using FXC3.BP;
using FXC3.Img.Util;

namespace SelreLio
{
    /// <summary>
    /// A page (from 0) as a JPEG: at zoom percent, turned by rotate degrees (the image viewers' page).
    /// The pages are those of a message, or of a delivery (isxsact=1), that the signed-in user sees,
    /// or of a printed document (path: the key the print driver's upload gave, which the driver's
    /// send screen shows without a portal session).
    /// </summary>
    public class imgget : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            byte[] data = null;
            string path = Request.QueryString["path"];
            if (!string.IsNullOrEmpty(path)) data = ProviderBP.CreateObjRetrieval(0).GetPDImage(path.Replace("@", "+"));
            else if (User != null && User.Identity.IsAuthenticated)
            {
                var retr = ProviderBP.CreateObjRetrieval(ProviderBP.CreateLoginMgr(Request.UserHostAddress, Global.connStr).GetLoggedUser(User.Identity.Name).UserID);
                long id = Convert.ToInt64(Request.QueryString["id"]);
                data = Request.QueryString["isxsact"] == "1" ? retr.GetXsactImage(id) : retr.GetMsgImage(id);
            }
            if (data == null)
            {
                Response.StatusCode = 404;
                return;
            }
            using (var bmp = Draw(data, Convert.ToInt32(Request.QueryString["page"] ?? "0")))
            {
                Response.ContentType = "image/jpeg";
                bmp.Save(Response.OutputStream, ImageFormat.Jpeg);
            }
        }

        protected virtual Bitmap Draw(byte[] data, int page)
        {
            var bmp = ImgConvert.CreateBitmapFromFile(data, page, new Rectangle(), (ImgConvert.ImageScale)Convert.ToInt32(Request.QueryString["zoom"] ?? "100"));
            switch (Request.QueryString["rotate"])
            {
                case "90": bmp.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                case "180": bmp.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                case "270": bmp.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
            }
            return bmp;
        }
    }

    /// <summary>A page as a thumbnail fitted in width x height (the image viewers' page list).</summary>
    public class imgutil : imgget
    {
        protected override Bitmap Draw(byte[] data, int page)
        {
            return ImgConvert.CreateBitmapFromFile(data, page, new Rectangle(0, 0, Convert.ToInt32(Request.QueryString["width"] ?? "0"), Convert.ToInt32(Request.QueryString["height"] ?? "0")),
                ImgConvert.ImageScale.Original);
        }
    }
}
