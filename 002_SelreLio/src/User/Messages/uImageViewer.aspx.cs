/*
 * Builds a multi-page image viewer for a message or, when isXsact is true, a transaction
 * identified by id. On first load the image bytes are fetched only to count their frames.
 * LoadImage then binds one thumbnail row per frame, each pointing at imgutil.aspx, fills the page
 * combo box, and calls LoadFrame to point the editor at imgget.aspx for frame 0. Zoom, rotation
 * and path live in hidden inputs so they survive postbacks, and a page change in the combo box
 * reloads the main image.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web.UI;
using Telerik.Web.UI;
using FXC3;
using FXC3.Img.Util;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using log4net;

namespace SelreLio.User.Messages
{
    public partial class uImageViewer : SessionManagementBase
    {
        private const int _thumbNailSize = 150;
        private byte[] imgBinary;
        /// <summary>
        /// Set from ImgConvert.GetFrameCount and again at the end of LoadImage; on a postback it
        /// stays zero because the image is not reloaded.
        /// </summary>
        protected int _frameCount = 0;
        private string _filePath = string.Empty;
        private string _id = string.Empty;
        private bool _isTransact = false;
        private static ILog log = log4net.LogManager.GetLogger(typeof(uImageViewer));

        protected void Page_Load(object sender, EventArgs e)
        {
            // id and isXsact are read on every request, postbacks included, because the image URLs
            // need them; Convert.ToBoolean gives false for a missing value and throws, outside the
            // try block, for anything other than true or false.
            _id = Request.Params["id"];
            hiddenPath.Value = _id;
            _isTransact = Convert.ToBoolean(Request.Params["isXsact"]);

            if (!IsPostBack)
            {
                try
                {
                    IObjRetrieval objRetr = new ObjRetrieval(this.authUser.UserID);

                    //checking it is xsact or msg
                    if (_isTransact)
                    {
                        // Convert.ToInt64 throws for a non-numeric id; the catches below log it
                        // and leave the viewer empty.
                        imgBinary = objRetr.GetXsactImage(Convert.ToInt64(_id));
                    }
                    else
                    {
                        imgBinary = objRetr.GetMsgImage(Convert.ToInt64(_id));
                    }

                    if (imgBinary != null)//there should be some image
                    {
                        // Zoom starts at 35 and rotation at 0; Zoom and LoadFrame read these
                        // hidden values back on later requests.
                        hiddenZoom.Value = "35";
                        //saving the id (transactid + filepath) which is used for url calls across pages
                        hiddenPath.Value = _id;
                        currentRotate.Value = "0";
                        _frameCount = ImgConvert.GetFrameCount(imgBinary);
                        LoadImage(_frameCount);
                    }

                }
                catch (FXCException fxcEx)
                {
                    // Both catches only log, so a failed load renders the page without thumbnails
                    // or a main image.
                    log.ErrorFormat("[uImageViewer-PageLoad]Error: FXCException - {0}", fxcEx.Description);
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("[uImageViewer-PageLoad]Error: Empty binary - {0}", ex.ToString());
                }



            }
        }

        /// <summary>
        /// Counts frames along the first frame dimension of the decoded image, e.g. the pages of a
        /// multi-page TIFF, and returns the decoded image through tifImage.
        /// </summary>
        private int GetFrameCount(byte[] image, out System.Drawing.Image tifImage)
        {
            int count = 0;
            using (MemoryStream ms = new MemoryStream(image))
            {
                System.Drawing.Image sysImg = System.Drawing.Image.FromStream(ms);
                System.Drawing.Imaging.FrameDimension fd = new System.Drawing.Imaging.FrameDimension(sysImg.FrameDimensionsList[0]);
                //gets total page
                count = sysImg.GetFrameCount(fd);
                tifImage = sysImg;
            }
            return count;
        }

        private void LoadImage(int totalPage)
        {
            DataTable thumbnails = new DataTable();
            //It uses data reader so passed file path which would be used by imgutil.apsx or imgget.aspx
            hiddenPath.Value = _filePath;
            // The columns match the fields the thumbnail list binds to; Width is an int while
            // Height is a string.
            thumbnails.Columns.Add("ID", Type.GetType("System.String"));
            thumbnails.Columns.Add("Path", Type.GetType("System.String"));
            thumbnails.Columns.Add("Width", typeof(int));
            thumbnails.Columns.Add("Height", Type.GetType("System.String"));
            thumbnails.Columns.Add("CssClass", Type.GetType("System.String"));

            int count = 0;
            int width = 125;
            int height = 155;
            string cssClass = string.Empty;
            string path = string.Empty;
            for (int i = 0; i < totalPage; i++)
            {
                // Only the first thumbnail gets thumbnailSelected, matching page 0 shown by
                // LoadFrame(0).
                if (count == 0)
                {
                    cssClass = "thumbnailSelected";
                }
                else
                {
                    cssClass = "thumbnail";
                }
                // Each URL carries the 0-based page, the fixed 125x155 size, id, isxsact as 0 or
                // 1, and the user ID; e.g. page 2 of transaction 42 gives
                // page=2&width=125&height=155&id=42&isxsact=1.
                path = string.Format("../../imgutil.aspx?page={0}&width={1}&height={2}&id={3}&isxsact={4}&uid={5}",
                    i, width, height, _id, Convert.ToInt32(_isTransact), this.authUser.UserID);
                object[] row = new object[5] { count, path, width, height, cssClass };
                thumbnails.Rows.Add(row);
                // Items show 1-based text with 0-based values, so item "3" has value 2, which
                // cboSelectFrame_OnSelectedIndexChanged passes to LoadFrame.
                cboSelectFrame.Items.Add(new RadComboBoxItem((count + 1).ToString(), count.ToString()));
                count++;
            }
            ThumbnailRepeater.DataSource = thumbnails;
            ThumbnailRepeater.DataBind();
            _frameCount = count;
            //by default page 0
            LoadFrame(0);
        }

        /// <summary>
        /// The main image URL combines the hidden zoom and rotation values with the 0-based page,
        /// id and isxsact as 0 or 1.
        /// </summary>
        private void LoadFrame(int index)
        {
            //First Parameter in get method is page count or frame index
            imgEd.ImageUrl = string.Format("../../imgget.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}", hiddenZoom.Value, currentRotate.Value, index, _id, Convert.ToInt32(_isTransact));
        }

        /// <summary>
        /// Renders one frame at its original scale, encodes it as JPEG and returns the stream's
        /// buffer; the bitmap is disposed after saving.
        /// </summary>
        private byte[] GetThumb(byte[] img, int frame)
        {
            byte[] imgBinary;
            System.Drawing.Bitmap tempImg = ImgConvert.CreateBitmapFromFile(img, frame, new Rectangle(), ImgConvert.ImageScale.Original);
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                tempImg.Save(ms, ImageFormat.Jpeg);
                imgBinary = ms.GetBuffer();
                tempImg.Dispose();
            }
            return imgBinary;
        }

        /// <summary>
        /// Steps the hidden zoom value by 10 within bounds: OUT applies only while zoom is above 5
        /// and IN only while it is below 95, so from 35 OUT gives 25 and IN gives 45; any other
        /// type string leaves it unchanged.
        /// </summary>
        protected void Zoom(string type)
        {
            string r = currentRotate.Value;
            int z = Convert.ToInt32(hiddenZoom.Value);
            string frame = cboSelectFrame.SelectedValue;
            string path = hiddenPath.Value;
            if (type.Equals("OUT"))
            {
                if (z > 5)
                {
                    z -= 10;
                    hiddenZoom.Value = z.ToString();
                }
            }
            else if (type.Equals("IN"))
            {
                if (z < 95)
                {
                    z += 10;
                    hiddenZoom.Value = z.ToString();
                }
            }
        }

        protected void btnZoomOut_Click(object sender, ImageClickEventArgs e)
        {
            Zoom("OUT");
        }
       
        protected void btnZoomIn_Click(object sender, ImageClickEventArgs e)
        {
            Zoom("IN");
        }

        protected void btnRotateCounter_Click(object sender, ImageClickEventArgs e)
        {

        }

        protected void btnRotateClockwise_Click(object sender, ImageClickEventArgs e)
        {

        }

        protected void imgEd_ImageLoading(object sender, ImageEditorLoadingEventArgs args)
        {
            args.Cancel = true;
        }

        protected void cboSelectFrame_OnSelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // e.Value is the 0-based page stored as the combo item's value.
            LoadFrame(Convert.ToInt32(e.Value));
        }

    }
}
