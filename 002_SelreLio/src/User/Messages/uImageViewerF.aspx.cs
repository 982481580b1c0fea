/*
 * Image viewer page that can show a message, a transaction, or a file named by the path request
 * value. On first load it fetches the bytes from the path when one is given, and otherwise by id
 * and isXsact. It counts the frames and hands the bytes to LoadImage, which embeds every page
 * thumbnail inline as base64 data and points the main image at imgget.aspx for page 0. Zoom and
 * rotation are kept in hidden inputs, and each button handler rebuilds the main image URL from
 * them, the selected page, hiddenPath and the encoded path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using Telerik.Web.UI;
using FXC3;
using FXC3.Img.Util;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using log4net;

namespace SelreLio.User.Messages
{
    public partial class uImageViewerP : SessionManagementBase
    {
        private const int _thumbNailSize = 150;
        private byte[] imgBinary;
        protected int _frameCount = 0;
        private string _filePath = string.Empty;
        private string _id = string.Empty;
        private bool _isTransact = false;
        /// <summary>
        /// Read from the path request value on every request and appended, URL-encoded, to every
        /// image URL; _filePath above is a separate field.
        /// </summary>
        private string filePath = string.Empty;
        private static ILog log = log4net.LogManager.GetLogger(typeof(uImageViewerP));

        protected void Page_Load(object sender, EventArgs e)
        {
            _id = Request.Params["id"];
            hiddenPath.Value = _id;
            // Convert.ToBoolean gives false when isXsact is absent and throws, outside the try
            // block, when the value is not true or false.
            _isTransact = Convert.ToBoolean(Request.Params["isXsact"]);
            filePath = Request.Params["path"];
            log.DebugFormat("[uImageViewer-PageLoad] {0}", _id);
            if (!IsPostBack)
            {
                try
                {
                    IObjRetrieval objRetr = new ObjRetrieval(this.authUser.UserID);

                    //checking file path is there or not
                    if (string.IsNullOrWhiteSpace(filePath))
                    {
                        //checking it is xsact or msg if no file path in request parameter
                        if (_isTransact)
                        {
                            imgBinary = objRetr.GetXsactImage(Convert.ToInt64(_id));
                        }
                        else
                        {
                            imgBinary = objRetr.GetMsgImage(Convert.ToInt64(_id));
                        }
                    }
                    else
                    {
                        // With a path, the bytes come from GetImageMetaInfo and id is not used to
                        // fetch them, though it is still written into the image URLs.
                        imgBinary = objRetr.GetImageMetaInfo(filePath).FileBytes;
                    }

                    if (imgBinary != null)//there should be some image
                    {
                        hiddenZoom.Value = "35";
                        //saving the id (transactid + filepath) which is used for url calls across pages
                        hiddenPath.Value = _id;
                        currentRotate.Value = "0";

                        // The frame count decides how many thumbnails and combo items LoadImage
                        // creates; e.g. a 3-page file gives thumbnails 0 to 2 and combo items
                        // labelled 1 to 3.
                        _frameCount = ImgConvert.GetFrameCount(imgBinary);
                        LoadImage(_frameCount, imgBinary);
                    }

                    // The script call is queued only when no path was given, whether or not an
                    // image was found by id.
                    if (String.IsNullOrWhiteSpace(filePath))
                    {
                        RadAjaxManager.ResponseScripts.Add("SetNoImagesOnViewer()");
                    }

                }
                catch (FXCException fxcEx)
                {
                    // Both catches only log, so a failed load leaves the page without thumbnails
                    // and with no main image URL.
                    log.ErrorFormat("[uImageViewer-PageLoad]Error: FXCException - {0}", fxcEx.Description);
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("[uImageViewer-PageLoad]Error: Empty binary - {0}", ex.ToString());
                }



            }
        }

        /// <summary>
        /// Row type the thumbnail repeater binds to, with the same fields as the DataTable columns
        /// in uImageViewer: Width is an int and Height is a string.
        /// </summary>
        public class Thumbnail
        {
            private string _ID = string.Empty;
            private string _Path = string.Empty;
            private int _Width = 0;
            private string _Height = string.Empty;
            private string _CssClass = string.Empty;

            public string ID
            {
                get { return _ID; }
                set { _ID = value; }
            }
            public string Path
            {
                get { return _Path; }
                set { _Path = value; }
            }
            public int Width
            {
                get { return _Width; }
                set { _Width = value; }
            }
            public string Height
            {
                get { return _Height; }
                set { _Height = value; }
            }
            public string CssClass
            {
                get { return _CssClass; }
                set { _CssClass = value; }
            }
        }

        /// <summary>
        /// Renders each page to a bitmap that ImgConvert scales with the Height50Width25 option and
        /// a requested width of 125. The bitmap becomes bytes through its TypeConverter and is
        /// embedded as a base64 data URI, so the thumbnails need no further requests. LoadFrame(0)
        /// runs before the repeater binds, and _frameCount ends equal to totalPage.
        /// </summary>
        private void LoadImage(int totalPage, byte[] imgBinary)
        {
            DataTable thumbnails = new DataTable();
            //It uses data reader so passed file path which would be used by imgutil.apsx or imgget.aspx
            hiddenPath.Value = _filePath;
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
            List<Thumbnail> thumbnailList = new List<Thumbnail>();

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

                Rectangle rctSize = new System.Drawing.Rectangle();
                rctSize.Width = width;
                Bitmap imgScaled = ImgConvert.CreateBitmapFromFile
                                        (imgBinary, i, rctSize, ImgConvert.ImageScale.Height50Width25);

                TypeConverter converter = TypeDescriptor.GetConverter(imgScaled);

                byte[] binaryContent = (byte[])converter.ConvertTo(imgScaled, typeof(byte[]));

                // e.g. page 0 yields a Thumbnail with ID "0", Width 125, Height "155" and a Path
                // starting with "data:image/jpg;base64,".
                path = "data:image/jpg;base64," + Convert.ToBase64String(binaryContent);

                object[] row = new object[5] { count, path, width, height, cssClass };

                thumbnailList.Add(new Thumbnail() { ID = count.ToString() , CssClass = cssClass, Height = height.ToString(), Path = path, Width = width });
                // Items show 1-based text with 0-based values; the selected value becomes page= in
                // the URLs built by the zoom and rotate handlers.
                cboSelectFrame.Items.Add(new RadComboBoxItem((count + 1).ToString(), count.ToString()));
                count++;
            }
            //by default page 0
            LoadFrame(0);
            ThumbnailRepeater.DataSource = thumbnailList;
            ThumbnailRepeater.DataBind();
            _frameCount = count;
        }

        /// <summary>
        /// Builds each thumbnail as a URL to imgutil.aspx rather than as inline data, carrying the
        /// page, size, id, isxsact as 0 or 1, the encoded path and the user ID. It binds the
        /// repeater before calling LoadFrame(0).
        /// </summary>
        private void LoadImage(int totalPage)
        {
            log.Debug("[uImageViewer-LoadImage]Begin");
            //It uses data reader so passed file path which would be used by imgutil.apsx or imgget.aspx
            hiddenPath.Value = _filePath;
            List<Thumbnail> thumbnails = new List<Thumbnail>();

            int count = 0;
            int width = 125;
            int height = 155;
            string cssClass = string.Empty;
            string path = string.Empty;
            for (int i = 0; i < totalPage; i++)
            {
                log.DebugFormat("[uImageViewer-LoadImage]Page : {0} begin", i);
                if (count == 0)
                {
                    cssClass = "thumbnailSelected";
                }
                else
                {
                    cssClass = "thumbnail";
                }

                // UrlEncode keeps characters in the path from splitting the query string; e.g. a
                // space is sent as + and & as %26.
                path = string.Format("../../imgutil.aspx?page={0}&width={1}&height={2}&id={3}&isxsact={4}&path={5}&uid={6}",
                    i, width, height, _id, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath), this.authUser.UserID);

                object[] row = new object[5] { count, path, width, height, cssClass };
                thumbnails.Add(new Thumbnail { ID = count.ToString(), Path = path, Width = width, Height = height.ToString(), CssClass = cssClass });
                cboSelectFrame.Items.Add(new RadComboBoxItem((count + 1).ToString(), count.ToString()));
                count++;
                log.DebugFormat("[uImageViewer-LoadImage]Page : {0} end", i);
            }
            ThumbnailRepeater.DataSource = thumbnails;
            ThumbnailRepeater.DataBind();
            _frameCount = count;
            //by default page 0
            LoadFrame(0);
            log.Debug("[uImageViewer-LoadImage]End");
        }

        /// <summary>
        /// Points imgView at imgget.aspx for the given 0-based page using the zoom and rotation in
        /// the hidden inputs, so it relies on Page_Load having set them to 35 and 0 first.
        /// </summary>
        private void LoadFrame(int index)
        {
            log.DebugFormat("[uImageViewer-LoadFrame] Begin : {0}", index);
            //First Parameter in get method is page count or frame index

             imgView.ImageUrl = string.Format("../../imgget.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}&path={5}", hiddenZoom.Value, currentRotate.Value, index, _id, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath));
            log.DebugFormat("[uImageViewer-LoadFrame] End : {0}", index);
        }

        /// <summary>
        /// Steps zoom by 10 and reloads the main image for the page selected in the combo box. OUT
        /// applies only while zoom is above 5 and IN only while it is below 95, so from 35 OUT
        /// gives 25 and IN gives 45. At a bound neither the value nor the URL changes.
        /// </summary>
        protected void Zoom(string type)
        {
            string r = currentRotate.Value;
            int z = Convert.ToInt32(hiddenZoom.Value);
            string frame = cboSelectFrame.SelectedValue;
            string path = hiddenPath.Value;//path can be _id or filePath

            log.DebugFormat("[uImageViewerP]Zoom");
            if (type.Equals("OUT"))
            {
                if (z > 5)
                {
                    z -= 10;
                    hiddenZoom.Value = z.ToString();
                    imgView.ImageUrl = string.Format("../../imgGet.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}&path={5}", z, r, frame, path, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath));
                }
            }
            else if (type.Equals("IN"))
            {
                if (z < 95)
                {
                    z += 10;
                    hiddenZoom.Value = z.ToString();
                    imgView.ImageUrl = string.Format("../../imgGet.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}&path={5}", z, r, frame, path, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath));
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

        /// <summary>
        /// Rotation moves in 90-degree steps through 0, 90, 180 and 270, and counter-clockwise from
        /// 0 wraps to 270; e.g. 90 becomes 0 and 0 becomes 270. The new angle is stored before the
        /// URL is built from it.
        /// </summary>
        protected void btnRotateCounter_Click(object sender, ImageClickEventArgs e)
        {

            int r;
            if ("0" != currentRotate.Value)
            {
                r = Convert.ToInt32(currentRotate.Value) - 90;
            }
            else
            {
                r = 270;
            }
            log.DebugFormat("[uImageViewerP]Rotate");
            currentRotate.Value = r.ToString();
            imgView.ImageUrl = string.Format("../../imgget.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}&path={5}", hiddenZoom.Value, r, cboSelectFrame.SelectedValue, hiddenPath.Value, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath));
        }


        /// <summary>
        /// Clockwise wraps from 270 to 0 and otherwise adds 90, e.g. 180 becomes 270; like the
        /// counter-clockwise handler, it expects currentRotate to hold one of the four step values.
        /// </summary>
        protected void btnRotateClockwise_Click(object sender, ImageClickEventArgs e)
        {

            int r;
            if ("270" != currentRotate.Value)
            {
                r = Convert.ToInt32(currentRotate.Value) + 90;
            }
            else
            {
                r = 0;
            }
            currentRotate.Value = r.ToString();
            log.DebugFormat("[uImageViewerP]RotateClockWise");
            imgView.ImageUrl = string.Format("../../imgget.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}&path={5}", hiddenZoom.Value, r, cboSelectFrame.SelectedValue, hiddenPath.Value, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath));
        }

        /// <summary>
        /// The fixed-angle buttons rebuild the URL only when the angle changes, so pressing the
        /// current angle does nothing; the 90, 180 and 270 handlers follow the same pattern.
        /// </summary>
        protected void btnRotate0_Click(object sender, EventArgs e)
        {
            if (!currentRotate.Value.Equals("0"))
            {
                imgView.ImageUrl = string.Format("../../imgget.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}&path={5}", hiddenZoom.Value, 0, cboSelectFrame.SelectedValue, hiddenPath.Value, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath));
                currentRotate.Value = "0";
            }
        }

        protected void btnRotate90_Click(object sender, EventArgs e)
        {
            if (!currentRotate.Value.Equals("90"))
            {
                imgView.ImageUrl = string.Format("../../imgget.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}&path={5}", hiddenZoom.Value, 90, cboSelectFrame.SelectedValue, hiddenPath.Value, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath));
                currentRotate.Value = "90";
            }
        }

        protected void btnRotate180_Click(object sender, EventArgs e)
        {
            if (!currentRotate.Value.Equals("180"))
            {
                imgView.ImageUrl = string.Format("../../imgget.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}&path={5}", hiddenZoom.Value, 180, cboSelectFrame.SelectedValue, hiddenPath.Value, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath));
                currentRotate.Value = "180";
            }
        }

        protected void btnRotate270_Click(object sender, EventArgs e)
        {
            if (!currentRotate.Value.Equals("270"))
            {
                imgView.ImageUrl = string.Format("../../imgget.aspx?zoom={0}&rotate={1}&page={2}&id={3}&isxsact={4}&path={5}", hiddenZoom.Value, 270, cboSelectFrame.SelectedValue, hiddenPath.Value, Convert.ToInt32(_isTransact), HttpUtility.UrlEncode(filePath));
                currentRotate.Value = "270";
            }
        }
    }
}
