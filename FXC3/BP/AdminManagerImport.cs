using System;
using System.Data;
using System.Linq;
using FXC3.Entity.Fax;
using FXC3.Entity.Uti;

namespace FXC3.BP
{
    /// <summary>Importing users into a domain, and contacts for a user of the administrator's domains.</summary>
    internal partial class AdminManager
    {
        /// <summary>
        /// Makes a user of each row (default columns: UserName, Password, DisplayName, Email,
        /// FirstName, LastName, FaxNumber) in the domain, with the given role, the default password
        /// when the row has none, its e-mail and fax addresses (notified of received and sent faxes as
        /// asked) and an inbound route from the route column; a row that fails says why.
        /// </summary>
        public DataTable ImportUser(ImportUser info)
        {
            CheckDomain(info.DomainID);
            var result = ImportResult();
            foreach (var row in ImportRows(info,
                "UserName", "Password", "DisplayName", "Email", "FirstName", "LastName", "FaxNumber"))
            {
                string name = Field(row, "UserName"), pwd = Field(row, "Password");
                if (pwd.Length == 0) pwd = info.DefaultPwd ?? string.Empty;
                try
                {
                    if (name.Length == 0) throw new FXCException(ErrorCodes.ImportLineInvalid, "The user name is empty.", true);
                    if (pwd.Length == 0 && !info.IsExtAuth) throw new FXCException(ErrorCodes.ImportLineInvalid, "No password is given.", true);
                    long id = Convert.ToInt64(QueryUnique(ErrorCodes.UserExists, "The user name is taken.",
                        @"INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xDisplayName, xEmail, xRoleID, xIsExtAuth, xFirstName, xLastName, xPreferAddressTypeID)
                          VALUES (@dmn, @name, crypt(@pwd, gen_salt('bf')), @display, @email, @role, @ext, @first, @last, @pref) RETURNING xUserID",
                        P("@dmn", info.DomainID), P("@name", name), P("@pwd", pwd), P("@display", Field(row, "DisplayName")), P("@email", Field(row, "Email")),
                        P("@role", info.DefaultRole > 0 ? info.DefaultRole : 4), P("@ext", info.IsExtAuth), P("@first", Field(row, "FirstName")),
                        P("@last", Field(row, "LastName")), P("@pref", info.PreferAddrTypeID > 0 ? info.PreferAddrTypeID : 2)).Rows[0][0]);
                    Execute(@"INSERT INTO dbo.fxtb_Users_Addresses (xUserID, xAddressTypeID, xDisplayAddress, xCanonicalAddress, xIsPrimary, xNOR, xNOS, xSeq)
                              SELECT @id, a.t, a.v, a.v, true, @nor, @nos, a.t FROM (VALUES (1, @email), (2, @fax)) a(t, v) WHERE a.v <> ''",
                        P("@id", id), P("@email", Field(row, "Email")), P("@fax", Field(row, "FaxNumber")), P("@nor", info.NOR), P("@nos", info.NOS));
                    var digits = new string(Field(row, info.RouteField).Where(char.IsDigit).ToArray());
                    if (info.RouteLength > 0 && digits.Length > info.RouteLength) digits = digits.Substring(digits.Length - info.RouteLength);
                    if (digits.Length > 0)
                        SaveIBRoute(new IBRoute { Priority = info.RoutePriority, RouteByString = "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = " + info.PrefixAppendRoute + digits,
                                                  DestTypeID = 11, DestExprID = id.ToString(), IsActive = true });
                    Log(Entity.Log.LogType.User_Import, "USER", id, name, id);
                    result.Rows.Add(Convert.ToInt32(row["#LINE"]), name, "Imported");
                }
                catch (FXCException ex)
                {
                    result.Rows.Add(Convert.ToInt32(row["#LINE"]), name, ex.Message);
                }
            }
            return result;
        }

        /// <summary>Imports contacts for a user of the administrator's domains, as that user would.</summary>
        public override DataTable ImportContact(ImportContact contact)
        {
            if (Query("SELECT 1 FROM dbo.fxtb_Users WHERE xUserID = @user AND xDomainID IN " + ScopeSql, P("@user", contact.UserID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.UserNotFound, "Choose a user of your domains.", true);
            return new UserManager(contact.UserID, _ipAddress, _conn).ImportContact(contact);
        }
    }
}
