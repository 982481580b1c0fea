using System;
using System.Drawing;
using System.Drawing.Imaging;
using FXC3.BP;
using FXC3.Img.Util;

namespace SelreLio
{
    /// <summary>
    /// A page (from 0) of the fax pages of a message, or of a delivery (isxsact=1), that the user
    /// sees, as a JPEG: at zoom percent, turned by rotate degrees (the image viewers' page).
    /// </summary>
    public class imgget : SessionManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            var retr = ProviderBP.CreateObjRetrieval(authUser.UserID);
            long id = Convert.ToInt64(Request.QueryString["id"]);
            byte[] data = Request.QueryString["isxsact"] == "1" ? retr.GetXsactImage(id) : retr.GetMsgImage(id);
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
            return ImgConvert.CreateBitmapFromFile(data, page, new Rectangle(0, 0, Convert.ToInt32(Request.QueryString["width"]), Convert.ToInt32(Request.QueryString["height"])),
                ImgConvert.ImageScale.Original);
        }
    }
}
