using System;
using System.Collections.Generic;
using System.Linq;
using FXC3.Entity.Msg;

namespace FXC3.BP
{
    /// <summary>The print-to-fax driver's part: a printed document kept until the user sends it.</summary>
    public partial class UserManager
    {
        /// <summary>Keeps a printed document of the user; returns the key its send screen is given.</summary>
        public string UploadPDDoc(byte[] bytes, string filename)
        {
            var key = Guid.NewGuid().ToString("N");
            Execute("INSERT INTO dbo.fxtb_PDUploads (xPath, xUserID, xFileName, xFileBytes) VALUES (@path, @uid, @name, @bytes)",
                P("@path", key), P("@name", filename ?? string.Empty), P("@bytes", bytes ?? new byte[0]));
            return key;
        }

        /// <summary>Sends a message whose attachments are printed documents (AttachSourcePath: the
        /// key UploadPDDoc gave), as SendWebMessage does; the printed documents are then dropped.</summary>
        public OBMsgCreated SendPDMessage(OBMessage msg, List<OBDocument> listAttach, List<OBRecipient> list, List<TrackRec> listTrackRec)
        {
            var printed = new List<string>();
            foreach (var doc in (listAttach ?? new List<OBDocument>()).Where(d => !string.IsNullOrEmpty(d.AttachSourcePath)))
            {
                var dt = Query("SELECT xFileName, xFileBytes FROM dbo.fxtb_PDUploads WHERE xPath = @path AND xUserID = @uid", P("@path", doc.AttachSourcePath));
                if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.DocumentNotFound, "The printed document is no longer kept; print it again.", true);
                doc.FileName = dt.Rows[0][0].ToString();
                doc.FileBytes = (byte[])dt.Rows[0][1];
                printed.Add(doc.AttachSourcePath);
            }
            var created = SendWebMessage(msg, listAttach, list, listTrackRec, SendType.NORMAL);
            Execute("DELETE FROM dbo.fxtb_PDUploads WHERE xPath = ANY(@paths) AND xUserID = @uid", P("@paths", printed.ToArray()));
            return created;
        }
    }
}
