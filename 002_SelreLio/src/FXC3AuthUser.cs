/*
 * Holds the signed-in user's profile for the session: identity, domain, role, status flags and
 * display preferences, all as plain get/set properties. The one computed member, TimezoneInfo,
 * turns the stored TimeZone text into a TimeZoneInfo. It rewrites a GMT-style label such as
 * "(GMT-05:00) Eastern Time" into a system zone ID and saves that ID back into TimeZone, so later
 * reads see the ID rather than the label.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using FXC3.Secure;
using System.Security.Principal;
using System.Security;
using FXC3.Log;
using FXC3.BP;
using FXC3.DL;

namespace SelreLio
{
  public class FXC3AuthUser
  {
    private bool _IsActive;
    private bool _IsDomainActive;
    private bool _IsExtAuth;
    private long _UserID;
    private long _DomainID;
    private string _UserName;
    private string _DomainName;
    private string _Email;
    private DateTime _LastloginDT;
    private FXC3UserRole _RoleID;
    private bool _PersistLogin;
    private string _TimeZone;
    private string _Ip;
    private string _SyncUserName;
    private string _SyncObjectID;
    /// <summary>
    /// Delegation is off and the display name is empty until they are set; an unset Culture or
    /// TimeZone stays null.
    /// </summary>
    private bool _AllowDelg = false;
    private string _DisplayName = string.Empty;
    /// <summary>
    /// The defaults of 25 for page size and 300 for refresh interval hold until the profile assigns
    /// other values.
    /// </summary>
    private int _DefaultPgSz = 25;
    private int _DefaultRefInt = 300;
    private System.Globalization.CultureInfo _Culture;

    /// <summary>
    /// Holds either a GMT-style label or a system time zone ID. TimezoneInfo accepts both and
    /// replaces a label with an ID.
    /// </summary>
    public string TimeZone
    {
      get {
        return _TimeZone;
      }
      set {
        _TimeZone = value;
      }
    }

    public bool AllowPersistentLogin
    {
      get {
        return _PersistLogin;
      }
      set {
        _PersistLogin = value;
      }
    }

    /// <summary>
    /// AdminManagementBase checks this value and turns StandardUser and SuperUser away from admin
    /// pages.
    /// </summary>
    public FXC3UserRole RoleID
    {
      get {
        return _RoleID;
      }
      set {
        _RoleID = value;
      }
    }


    public bool IsDomainActive
    {
      get {
        return _IsDomainActive;
      }
      set {
        _IsDomainActive = value;
      }
    }

    /// <summary>
    /// Backed by _IsActive and kept apart from IsDomainActive, so a user and that user's domain are
    /// flagged independently.
    /// </summary>
    public bool IsUserActive
    {
      get {
        return _IsActive;
      }
      set {
        _IsActive = value;
      }
    }

    public long UserID
    {
      get {
        return _UserID;
      }
      set {
        _UserID = value;
      }
    }

    public long DomainID
    {
      get {
        return _DomainID;
      }
      set {
        _DomainID = value;
      }
    }

    public string UserName
    {
      get {
        return _UserName;
      }
      set {
        _UserName = value;
      }
    }

    public string DomainName
    {
      get {
        return _DomainName;
      }
      set {
        _DomainName = value;
      }
    }

    public string EmailAddress
    {
      get {
        return _Email;
      }
      set {
        _Email = value;
      }
    }

    public bool IsExternalAuthenticate
    {
      get {
        return _IsExtAuth;
      }
      set {
        _IsExtAuth = value;
      }
    }

    /// <summary>
    /// If never set, it holds DateTime.MinValue, the struct's default.
    /// </summary>
    public DateTime LastLoginDT
    {
      get {
        return _LastloginDT;
      }
      set {
        _LastloginDT = value;
      }
    }

    public string IpAddress
    {
      get {
        return _Ip;
      }
      set {
        _Ip = value;
      }
    }

    public string SyncUserName
    {
      get {
        return _SyncUserName;
      }
      set {
        _SyncUserName = value;
      }
    }

    public string SyncObjectID
    {
      get {
        return _SyncObjectID;
      }
      set {
        _SyncObjectID = value;
      }
    }

    public CultureInfo Culture
    {
      get {
        return _Culture;
      }
      set {
        _Culture = value;
      }
    }

    public bool AllowDelg
    {
      get {
        return _AllowDelg;
      }
      set {
        _AllowDelg = value;
      }
    }

    public string DisplayName
    {
      get {
        return _DisplayName;
      }
      set {
        _DisplayName = value;
      }
    }

    public int DefaultPageSize
    {
      get {
        return _DefaultPgSz;
      }
      set {
        _DefaultPgSz = value;
      }
    }

    public int DefaultRefreshInterval
    {
      get {
        return _DefaultRefInt;
      }
      set {
        _DefaultRefInt = value;
      }
    }

    /// <summary>
    /// Reading this requires TimeZone to be set: the Contains call needs a non-null string, and
    /// FindSystemTimeZoneById throws TimeZoneNotFoundException for an ID the machine does not know.
    /// </summary>
    public TimeZoneInfo TimezoneInfo
    {
      get
      {
        // Text without "GMT" is taken as a system zone ID already and goes straight to the lookup.
        // A label is mapped by its first space-separated token, so the offset must come first and
        // be in parentheses.
        if (this.TimeZone.Contains("GMT"))
        {
          // Example: "(GMT+05:30) Chennai, Kolkata" splits to "(GMT+05:30)" and becomes "India
          // Standard Time". Each offset maps to one fixed zone, so labels that share an offset get
          // the same zone and the same daylight rules.
          switch (this.TimeZone.Split(' ')[0])
          {
            case "(GMT-12:00)":
              this.TimeZone = "Dateline Standard Time";
              break;
            case "(GMT-11:00)":
              this.TimeZone = "Samoa Standard Time";
              break;
            case "(GMT-10:00)":
              this.TimeZone = "Hawaiian Standard Time";
              break;
            case "(GMT-09:00)":
              this.TimeZone = "Alaskan Standard Time";
              break;
            case "(GMT-08:00)":
              this.TimeZone = "Pacific Standard Time";
              break;
            case "(GMT-07:00)":
              this.TimeZone = "Mountain Standard Time";
              break;
            case "(GMT-06:00)":
              this.TimeZone = "Central Standard Time";
              break;
            case "(GMT-05:00)":
              this.TimeZone = "Eastern Standard Time";
              break;
            case "(GMT-04:00)":
              this.TimeZone = "Atlantic Standard Time";
              break;
            case "(GMT-03:30)":
              this.TimeZone = "Newfoundland Standard Time";
              break;
            case "(GMT-03:00)":
              this.TimeZone = "Argentina Standard Time";
              break;
            case "(GMT-02:00)":
              this.TimeZone = "Mid-Atlantic Standard Time";
              break;
            case "(GMT-01:00)":
              this.TimeZone = "Azores Standard Time";
              break;
            // A bare GMT token or "(GMT)" maps to GMT Standard Time. This also keeps the ID "GMT
            // Standard Time" as it is: it contains GMT, so it re-enters the switch on every read
            // and is mapped to itself.
            case "(GMT)":
            case "GMT":
              this.TimeZone = "GMT Standard Time";
              break;
            case "(GMT+01:00)":
              this.TimeZone = "Central Europe Standard Time";
              break;
            case "(GMT+02:00)":
              this.TimeZone = "Egypt Standard Time";
              break;
            case "(GMT+03:00)":
              this.TimeZone = "Russian Standard Time";
              break;
            case "(GMT+03:30)":
              this.TimeZone = "Iran Standard Time";
              break;
            case "(GMT+04:00)":
              this.TimeZone = "Arabian Standard Time";
              break;
            case "(GMT+04:30)":
              this.TimeZone = "Afghanistan Standard Time";
              break;
            case "(GMT+05:00)":
              this.TimeZone = "Pakistan Standard Time";
              break;
            case "(GMT+05:30)":
              this.TimeZone = "India Standard Time";
              break;
            case "(GMT+05:45)":
              this.TimeZone = "Nepal Standard Time";
              break;
            case "(GMT+06:00)":
              this.TimeZone = "Central Asia Standard Time";
              break;
            case "(GMT+06:30)":
              this.TimeZone = "Myanmar Standard Time";
              break;
            case "(GMT+07:00)":
              this.TimeZone = "SE Asia Standard Time";
              break;
            case "(GMT+08:00)":
              this.TimeZone = "Singapore Standard Time";
              break;
            case "(GMT+09:00)":
              this.TimeZone = "Tokyo Standard Time";
              break;
            case "(GMT+09:30)":
              this.TimeZone = "AUS Central Standard Time";
              break;
            case "(GMT+10:00)":
              this.TimeZone = "AUS Eastern Standard Time";
              break;
            case "(GMT+11:00)":
              this.TimeZone = "Central Pacific Standard Time";
              break;
            case "(GMT+12:00)":
              this.TimeZone = "New Zealand Standard Time";
              break;
            case "(GMT+13:00)":
              this.TimeZone = "Tonga Standard Time";
              break;
            // Any other token containing GMT falls back to Greenwich Standard Time. Examples are
            // "GMT+02:00" without parentheses, or an offset not listed above such as
            // "(GMT+14:00)".
            default:
              this.TimeZone = "Greenwich Standard Time";
              break;
          }
        }
        // Reads the field the switch may just have rewritten, so the lookup always gets either the
        // mapped ID or the original non-GMT text.
        TimeZoneInfo tz = TimeZoneInfo.FindSystemTimeZoneById(_TimeZone);
        return tz;
      }
    }
  }
}
