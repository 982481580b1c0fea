namespace FXCoreEX.BL
{
    // The kinds of delivery address a contact-group member takes, by transport. Each value is an
    // address type (Entity.Enum.AddressTypes), SMTP (0) the member's notification e-mail.

    public enum FXEmailType
    {
        SMTP = 0
    }

    public enum FaxAddressType
    {
        Email = 1,
        Fax = 2
    }

    public enum FXFaxType
    {
        AUTH_EMAIL = 1,
        PSTN = 7,
        HOTFOLDER = 9,
        SIP = 10
    }

    public enum FXTransType
    {
        HTTP = 3,
        HTTPS = 4,
        CPC = 12
    }

    public enum FXFileType
    {
        NETWORK_FILE = 5,
        LOCAL_FOLDER = 6
    }
}
