using System.Web;

namespace SelreLio{
	/// <summary>
	/// Values are explicit and out of declaration order. Reordering members keeps them; UrlHttp is
	/// Http, UrlHttps 8, and 7 is unassigned.
	/// </summary>
	internal enum AddressType {
		Email = 1,
		Http = 3,
		Ftp = 4,
		File = 5,
		Printer = 6,
		Fax = 2,
		RawFax = 9,
		UrlHttp = Http,
		UrlHttps = 8
	}

	public enum FXC3UserRole {
		SystemAdmin = 1,
		DomainAdmin = 2,
		SuperUser = 3,
		StandardUser = 4
	}
}
