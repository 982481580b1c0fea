namespace FXC3.BP.IF.Retr
{
    /// <summary>An image stored outside the database: its file's bytes.</summary>
    public class ImageMetaInfo
    {
        public byte[] FileBytes { get; set; }
    }
}
