namespace FXC3.BP
{
    /// <summary>The values of the common list toolbar buttons.</summary>
    public enum RadToolBarMethodType
    {
        Refresh = 3,
        Delete = 8
    }

    /// <summary>The CommandName that marks a toolbar button as a move target (its Value the target).</summary>
    public enum RadToolBarFXCMethodType
    {
        Move = 7
    }

    /// <summary>The command names of the send page's grid buttons.</summary>
    public enum Gencode
    {
        DELETE = 8,
        ARROW_UP = 9,
        ARROW_DOWN = 10
    }

    /// <summary>The file a message's pages are printed or downloaded as.</summary>
    public enum DownloadFileType
    {
        PDF = 1,
        TIFF = 2,
        SingleTiff = 3
    }
}
