/*
 * Calls the portal's SOAP services the way a client without a proxy would. Call targets the ASMX
 * wfApi, and Wcf targets a .svc service with its own namespace and action form. Both hand their
 * body to Soap, which wraps it in an envelope, posts it with a SOAPAction header, and cuts out the
 * result text or the fault string. NewUser seeds accounts by role ID. Each client must first
 * succeed at AuthenticateUser, because later calls on that client act as that user; the tests
 * check refusals before that and results after. Each test ends by reading the stored rows
 * directly.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.SendMessageTests;

namespace Portal.Tests
{
    /// <summary>The portal's SOAP web service wfApi, called as a SOAP client does (its cookies kept:
    /// AuthenticateUser signs the caller in as that user for its later calls).</summary>
    public class WebServiceTests
    {
        /// <summary>
        /// Serves as the body's default namespace and as the SOAPAction prefix, which is this value
        /// followed by the operation name.
        /// </summary>
        private const string Ns = "http://welsarixserver/services/";

        /// <summary>Calls an operation of wfApi; returns the text of its result element (or of the one named result), or the fault's.</summary>
        private static string Call(PortalClient c, string operation, string body, string result = null)
        {
            // A null result makes Soap look for the "<operation>Result" element.
            return Soap(c, "WebServices/wfApi.asmx", Ns, Ns + operation, operation, body, result);
        }

        /// <summary>Posts a SOAP call (action: its SOAPAction); returns the text of its result element (decoded), or the fault's.</summary>
        private static string Soap(PortalClient c, string path, string ns, string action, string operation, string body, string result)
        {
            // The default element name is the operation name plus "Result". DownloadMessageByte1
            // passes "output" because its bytes come back in an element of that name.
            result = result ?? operation + "Result";
            // xsi and xsd are declared so that bodies can type a value, as the base64 document
            // item does.
            var envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" "
                + "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body><" + operation + " xmlns=\"" + ns + "\">" + body + "</" + operation + "></soap:Body></soap:Envelope>";
            // SOAP 1.1 carries the action in a quoted SOAPAction header.
            var answer = c.PostBody(path, Encoding.UTF8.GetBytes(envelope), F("Content-Type", "text/xml; charset=utf-8", "SOAPAction", "\"" + action + "\""));
            // Three alternatives: a result with content (group 1), a faultstring (group 2), or an
            // empty self-closing result (both groups empty, giving ""). Singleline lets .*? span
            // lines, and laziness stops at the first closing tag. At most one group is filled, so
            // joining them yields that one.
            var m = Regex.Match(answer, "<" + result + "[^>]*>(.*?)</" + result + ">|<faultstring[^>]*>(.*?)</faultstring>|<" + result + " />", RegexOptions.Singleline);
            // When nothing matches, the whole response is returned, which shows it in the failing
            // assertion. Decoding turns escaped XML inside a result, such as &lt;Recipient …, back
            // into markup for the checks.
            return HttpUtility.HtmlDecode(m.Success ? m.Groups[1].Value + m.Groups[2].Value : answer);
        }

        private static long NewUser(string name, int role)
        {
            // The role ID is stored as given. The tests pass 4 for users and 2 for administrators.
            PortalClient.Sql("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xRoleID) VALUES (1, $1, crypt('pw1', gen_salt('bf')), $2)", name, role);
            // Returns the new user's ID, read back by name.
            return long.Parse(PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", name));
        }

        [Fact]
        public void MessagesAreSentReadDownloadedCancelledAndDeletedByTheAuthenticatedUser()
        {
            NewUser("wsx" + Run, 4);
            long user = NewUser("ws" + Run, 4);
            using (var c = new PortalClient())
            {
                // recpName, recpAddress and recpRawFax are parallel arrays: item i of each
                // describes recipient i. The page is sent base64 inside an anyType typed as
                // base64Binary.
                string send = "<userID>" + user + "</userID><senderName>Sam</senderName><senderCompName>Co</senderCompName><subject>Soap" + Run + "</subject><note>n</note>"
                    + "<recpName><string>Ann</string><string>Bob</string></recpName><recpAddress><string>555 0100</string><string>bob@example.com</string></recpAddress>"
                    + "<recpRawFax><boolean>false</boolean><boolean>false</boolean></recpRawFax><documentName><string>page.png</string></documentName>"
                    + "<documentBytes><anyType xsi:type=\"xsd:base64Binary\">" + Convert.ToBase64String(Png()) + "</anyType></documentBytes><documentIsMerge><boolean>false</boolean></documentIsMerge>";
                // A wrong password returns "0" and leaves the client unauthenticated.
                Assert.Equal("0", Call(c, "AuthenticateUser", "<userName>ws" + Run + "</userName><password>wrong</password>"));
                // Without an authenticated caller, calls are refused even though the body names
                // the right userID.
                Assert.Equal("INVALID_USER", Call(c, "BasicSendMessageWithBytes", send));
                Assert.Equal("INVALID_USER", Call(c, "MarkMsgAsRead", "<userID>" + user + "</userID><msgID>1</msgID>"));
                // GetMsgFolders reports the refusal as an exception in its fault text rather than
                // as a result.
                Assert.Contains("System.Exception: INVALID_USER", Call(c, "GetMsgFolders", "<userID>" + user + "</userID>"));
                // On success the user's ID is returned, and the client's cookies now authenticate
                // its later calls.
                Assert.Equal(user.ToString(), Call(c, "AuthenticateUser", "<userName>ws" + Run + "</userName><password>pw1</password>"));
                var id = Call(c, "BasicSendMessageWithBytes", send);
                Assert.Contains("Subject=\"Soap" + Run + "\" Status=\"In queue\" Created=", Call(c, "GetMessageDetails1", "<msgID>" + id + "</msgID>"));
                Assert.Contains("<Recipient Name=\"Bob\" Address=\"bob@example.com\"", Call(c, "GetMessageDetails1", "<msgID>" + id + "</msgID>"));
                // Wrapping the ID in "0" and "9" gives another number: ID 42 becomes "0429", which
                // is 429, not this message.
                Assert.Equal("MESSAGE_NOT_FOUND", Call(c, "GetMessageDetails1", "<msgID>0" + id + "9</msgID>"));
                Assert.Contains("<string>" + id + "</string>", Call(c, "GetMessageList1", "<userID>" + user + "</userID><folderName>Outbox</folderName><sortDescending>true</sortDescending><maxResults>5</maxResults>"));
                Assert.Equal("OK", Call(c, "MarkMsgAsUnread", "<userID>" + user + "</userID><msgID>" + id + "</msgID>"));
                Assert.Equal("false", Call(c, "IsMessageRead", "<userID>" + user + "</userID><msgID>" + id + "</msgID>"));
                // The result element is named output, and its text is the base64 of the file.
                var download = Call(c, "DownloadMessageByte1", "<messageID>" + id + "</messageID><deliveryNum>0</deliveryNum><downloadType>PDF</downloadType><startPageIndex>0</startPageIndex>", "output");
                Assert.Equal("%PDF", Encoding.ASCII.GetString(Convert.FromBase64String(download), 0, 4));
                Assert.Equal("OK", Call(c, "CancelMessage", "<msgID>" + id + "</msgID>"));
                Assert.Equal("OK", Call(c, "DeleteMessage", "<msgID>" + id + "</msgID><userID>" + user + "</userID>"));
                // After the cancel and the delete, the message status is 15, its user row is in
                // folder 1007, and the row is marked saved.
                Assert.Equal("15|1007|true", PortalClient.Query(@"SELECT m.xStatusID || '|' || um.xFolderID || '|' || um.xIsSaved FROM dbo.fxtb_Messages m
                    JOIN dbo.fxtb_Users_Messages um USING (xMessageID) WHERE m.xMessageID = $1", long.Parse(id)));
            }
        }

        [Fact]
        public void AdministratorManagesUsersRoutesAndReadsDomainsAndFaxSettings()
        {
            NewUser("wsy" + Run, 4);
            long admin = NewUser("wsa" + Run, 2);
            using (var c = new PortalClient())
            {
                // Administrator calls are refused before this client authenticates.
                Assert.Contains("System.Exception: INVALID_ADMIN", Call(c, "GetDomainList", "<adminID>" + admin + "</adminID>"));
                Assert.Equal(admin.ToString(), Call(c, "AuthenticateUser", "<userName>wsa" + Run + "</userName><password>pw1</password>"));
                // The seeded administrator is accepted too: no user has an ID that is one of the refusals (0, 1, 2).
                using (var seeded = new PortalClient())
                {
                    // A separate client, so authenticating as the seeded account does not change
                    // the session of c.
                    var id = Call(seeded, "AuthenticateUser", "<userName>admin</userName><password>admin</password>");
                    Assert.True(long.Parse(id) > 2 && id == PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = 'admin'"), id);
                }
                // Builds the CreateNewUser1 body. Only the user name, also used as the display
                // name, varies between calls.
                Func<string, string> user = name => "<userID>" + admin + "</userID><domainName>Root</domainName><userName>" + name + "</userName><password>p1</password>"
                    + "<role>StandardUser</role><isExternalAuth>false</isExternalAuth><isActive>true</isActive><displayName>" + name + "</displayName><firstName>F</firstName>"
                    + "<middleName></middleName><lastName>L</lastName><companyName>C</companyName><preferAddrType>Fax</preferAddrType><email>x@example.com</email>"
                    + "<fax>555 0400</fax><rawFax></rawFax><desc>d</desc>";
                var one = Call(c, "CreateNewUser1", user("wsu" + Run));
                Call(c, "CreateNewUser1", user("wsv" + Run));
                // A repeated user name is refused with this message, and no second user is made.
                Assert.Equal("The user name is taken.", Call(c, "CreateNewUser1", user("wsu" + Run)));
                // The entry holds the new ID and then the name twice, since the user and display
                // names are the same here.
                Assert.Contains(one + "|wsu" + Run + "|wsu" + Run, Call(c, "GetUserListWithDomainName", "<adminID>" + admin + "</adminID><domainName>Root</domainName>"));
                // The fax address comes back as type 2, the kind the profile test calls Fax.
                Assert.Contains("<Address Type=\"2\" Address=\"555 0400\"", Call(c, "GetUserDetailsByUserName", "<adminID>" + admin + "</adminID><userName>wsu" + Run + "</userName>"));
                Assert.Contains("<string>Root</string>", Call(c, "GetDomainList", "<adminID>" + admin + "</adminID>"));
                Assert.Contains("Name=\"FAX.SEND.LOCAL.CSID\"", Call(c, "GetUserFaxSettingByUserID", "<adminID>" + admin + "</adminID><userID>" + one + "</userID>"));
                // With no condition there is nothing to route by, so the route is refused.
                Assert.Equal("NO_ROUTE_STRING", Call(c, "CreateInboundRoute", "<userID>" + admin + "</userID><forwardedUserName>wsu" + Run + "</forwardedUserName><condition1>None</condition1>"
                    + "<conditionExp1></conditionExp1><isAndOperator>true</isAndOperator><condition2>None</condition2><conditionExp2></conditionExp2><isActive>true</isActive><priority>1</priority>"));
                // The result is not checked here; the search below proves the route was stored.
                Call(c, "CreateInboundRoute", "<userID>" + admin + "</userID><forwardedUserName>wsu" + Run + "</forwardedUserName><condition1>RoutingDigits</condition1>"
                    + "<conditionExp1>77" + Run + "</conditionExp1><isAndOperator>true</isAndOperator><condition2>None</condition2><conditionExp2></conditionExp2><isActive>true</isActive><priority>5</priority>");
                // The search output lists each route with its ID and readable condition. The ID is
                // taken from the route whose condition shows these routing digits.
                var route = Regex.Match(Call(c, "SearchIBRouteRules", "<adminID>" + admin + "</adminID><input>77" + Run + "</input>"), "<Route ID=\"(\\d+)\" Condition=\"\\[Routing digits\\] = 77").Groups[1].Value;
                // An empty result here is the self-closing element case, which Soap returns as "".
                Assert.Equal("", Call(c, "DisabledInboudRoute", "<adminID>" + admin + "</adminID><routeID>" + route + "</routeID>"));
                Assert.Equal("OK", Call(c, "DeactivateUser", "<adminID>" + admin + "</adminID><userID>" + one + "</userID>"));
                // Deactivating the user also deactivated the route whose xDestExprID holds that
                // user's ID as text.
                Assert.Equal("false|false", PortalClient.Query(@"SELECT u.xIsActive || '|' || r.xIsActive FROM dbo.fxtb_Users u JOIN dbo.fxtb_IBRoutes r ON r.xDestExprID = u.xUserID::text
                    WHERE u.xUserID = $1", long.Parse(one)));
            }
        }

        /// <summary>Calls an operation of a WCF service (basicHttpBinding); returns its result element's text, or the fault's.</summary>
        private static string Wcf(PortalClient c, string service, string operation, string body, string result = null)
        {
            // WCF's action is this namespace, then the service name, then the operation name, each
            // separated by "/".
            const string wf = "http://welsarixserver/services/wf/api";
            return Soap(c, "WebServices/" + service + ".svc", wf, wf + "/" + service + "/" + operation, operation, body, result);
        }

        [Fact]
        public void WcfServicesActForTheAuthenticatedUserOnBooksContactsAndDomains()
        {
            NewUser("wsz" + Run, 4);
            long user = NewUser("wsw" + Run, 4);
            long admin = NewUser("wsb" + Run, 2);
            using (var anonymous = new PortalClient())
            using (var c = new PortalClient())
            using (var a = new PortalClient())
            {
                // An unauthenticated caller gets an internal error instead of the domain list.
                Assert.Contains("INTERNAL_ERROR", Wcf(anonymous, "wfAdminApi", "GetDomainList", ""));
                // Authenticating through wfApi on client a makes a's later WCF calls act as this
                // administrator.
                Assert.Equal(admin.ToString(), Call(a, "AuthenticateUser", "<userName>wsb" + Run + "</userName><password>pw1</password>"));
                Assert.Contains(">Root<", Wcf(a, "wfAdminApi", "GetDomainList", ""));
                // The list entry starts with the user's ID and then its user name.
                Assert.Contains(user + "|wsw" + Run + "|", Wcf(a, "wfAdminApi", "GetUserListByDomainName", "<domainName>Root</domainName>"));
                Assert.Equal(user.ToString(), Call(c, "AuthenticateUser", "<userName>wsw" + Run + "</userName><password>pw1</password>"));
                // The new book's ID is returned and used by the contact below.
                var book = Wcf(c, "wfUserApi", "CreateAddressBook", "<addrBookName>Suppliers</addrBookName>");
                // The address items are in the data-contract namespace, bound to prefix a on the
                // addressList element.
                var contact = Wcf(c, "wfUserApi", "CreateContact", "<addrBookID>" + book + "</addrBookID><displayName>Kim</displayName><firstName>K</firstName><middleName></middleName>"
                    + "<lastName>L</lastName><compName>Co</compName><preferAddressType>Fax</preferAddressType><visibility>1</visibility><description>d</description>"
                    + "<notifyOnFailed>true</notifyOnFailed><notifyOnSuccess>false</notifyOnSuccess><addressList xmlns:a=\"http://schemas.datacontract.org/2004/07/FXC3.Entity.Sdk\">"
                    + "<a:AddressDetail><a:Address>555 0201</a:Address><a:AddressType>Fax</a:AddressType><a:IsPrimary>true</a:IsPrimary><a:NOR>false</a:NOR><a:NOS>false</a:NOS></a:AddressDetail></addressList>");
                Assert.Contains(contact + "|Kim|Co", Wcf(c, "wfUserApi", "GetContactList", "<addrBookID>" + book + "</addrBookID>"));
                Assert.Contains("<Address Type=\"2\" Address=\"555 0201\" />", Wcf(c, "wfUserApi", "GetContactDetails", "<contactID>" + contact + "</contactID>"));
                // Wrapping the ID in "9"s gives a different number that is not a contact of this
                // user.
                Assert.Equal("CONTACT_NOT_FOUND", Wcf(c, "wfUserApi", "GetContactDetails", "<contactID>9" + contact + "9</contactID>"));
                // The book, contact and address rows all belong to the authenticated user.
                Assert.Equal("Suppliers|Kim|555 0201", PortalClient.Query(@"SELECT b.xAddrBookName || '|' || c.xDisplayName || '|' || a.xDisplayAddress FROM dbo.fxtb_AddrBooks b
                    JOIN dbo.fxtb_Contacts c USING (xAddrBookID) JOIN dbo.fxtb_Contacts_Addresses a USING (xContactID) WHERE b.xUserID = $1", user));
            }
        }

        [Fact]
        public void WcfServicesSendListAndDownloadMessagesAndManageRoutesAndFaxSettings()
        {
            NewUser("wsq" + Run, 4);
            long user = NewUser("wsr" + Run, 4);
            long admin = NewUser("wsc" + Run, 2);
            using (var c = new PortalClient())
            using (var a = new PortalClient())
            {
                Assert.Equal(user.ToString(), Call(c, "AuthenticateUser", "<userName>wsr" + Run + "</userName><password>pw1</password>"));
                // The data-contract namespace declaration is appended to each list element, and
                // their items use the a prefix.
                const string sdk = " xmlns:a=\"http://schemas.datacontract.org/2004/07/FXC3.Entity.Sdk\"";
                // Recipient n gets address "555 09" followed by n and the name "R" followed by n.
                Func<string, string> recipient = n => "<a:MsgRecipient><a:Address>555 09" + n + "</a:Address><a:AddressType>Fax</a:AddressType><a:CompanyName>Co</a:CompanyName>"
                    + "<a:IsRRFOn>false</a:IsRRFOn><a:IsRRSOn>false</a:IsRRSOn><a:IsRawFax>false</a:IsRawFax><a:Name>R" + n + "</a:Name><a:NotifyAddress></a:NotifyAddress></a:MsgRecipient>";
                // The result is the new message's ID. Dates and billing code are left empty, and
                // both recipients share one document.
                var id = Wcf(c, "wfUserApi", "SendCompleteMessage", "<senderName>Sam</senderName><senderCompName>Co</senderCompName><subject>Wcf" + Run + "</subject><note>n</note>"
                    + "<billingCode></billingCode><scheduleDate></scheduleDate><priority>60</priority><isOnHold>false</isOnHold><mss>false</mss><msf>false</msf><msb>false</msb>"
                    + "<documentList" + sdk + "><a:MsgDocument><a:FileBytes>" + Convert.ToBase64String(Png()) + "</a:FileBytes><a:FileName>page.png</a:FileName><a:FilePath></a:FilePath>"
                    + "<a:IsMerge>false</a:IsMerge></a:MsgDocument></documentList><recipientList" + sdk + ">" + recipient("1") + recipient("2") + "</recipientList><trackingList" + sdk + " />");
                Assert.Contains("Subject=\"Wcf" + Run + "\"", Wcf(c, "wfUserApi", "GetMessageDetails", "<msgID>" + id + "</msgID>"));
                // A leading "0" and trailing "9" make an ID that is not this message.
                Assert.Equal("MESSAGE_NOT_FOUND", Wcf(c, "wfUserApi", "GetMessageDetails", "<msgID>0" + id + "9</msgID>"));
                Assert.Contains(">" + id + "<", Wcf(c, "wfUserApi", "GetMessageList1", "<folderName>Outbox</folderName><startDate></startDate><endDate></endDate><sortDescending>true</sortDescending><maxResults>5</maxResults>"));
                var pdf = Wcf(c, "wfUserApi", "DownloadMessageByte1", "<messageID>" + id + "</messageID><deliveryNum>0</deliveryNum><downloadType>PDF</downloadType><startPageIndex>0</startPageIndex>", "output");
                Assert.Equal("%PDF", Encoding.ASCII.GetString(Convert.FromBase64String(pdf), 0, 4));
                // By one of its deliveries (DownloadMessageByte3): the message's pages, as by the message.
                var delivery = PortalClient.Query("SELECT max(xMsgTransactID) FROM dbo.fxtb_Messages_Transacts WHERE xMessageID = $1 AND xMsgTransactID <> $1", long.Parse(id));
                var tiff = Wcf(c, "wfUserApi", "DownloadMessageByte1", "<messageID>" + id + "</messageID><deliveryNum>0</deliveryNum><downloadType>TIFF</downloadType><startPageIndex>0</startPageIndex>", "output");
                Assert.StartsWith("SUkq", tiff);
                // The two base64 texts are compared as returned, so the download by delivery must
                // match the download by message byte for byte.
                Assert.Equal(tiff, Wcf(c, "wfUserApi", "DownloadMessageByte3", "<deliveryID>" + delivery + "</deliveryID><downloadType>TIFF</downloadType><startPageIndex>0</startPageIndex>", "output"));
                // Each fax number is stored without its space: "555 091" becomes "555091".
                Assert.Equal("555091,555092", PortalClient.Query(@"SELECT string_agg(t.xFaxNumber, ',' ORDER BY t.xFaxNumber) FROM dbo.fxtb_Messages_Transmits_2 t
                    JOIN dbo.fxtb_Messages_Transacts x USING (xMsgTransactID) WHERE x.xMessageID = $1", long.Parse(id)));

                Assert.Equal(admin.ToString(), Call(a, "AuthenticateUser", "<userName>wsc" + Run + "</userName><password>pw1</password>"));
                const string route = "<isAndOperator>true</isAndOperator><condition2>None</condition2><conditionExp2></conditionExp2><isActive>true</isActive><priority>3</priority>";
                // A route with no condition is refused, as through wfApi.
                Assert.Equal("NO_ROUTE_STRING", Wcf(a, "wfAdminApi", "CreateInboundRoute", "<forwardedUserName>wsr" + Run + "</forwardedUserName><condition1>None</condition1><conditionExp1></conditionExp1>" + route));
                Assert.Equal("OK", Wcf(a, "wfAdminApi", "CreateInboundRoute", "<forwardedUserName>wsr" + Run + "</forwardedUserName><condition1>RoutingDigits</condition1><conditionExp1>66" + Run + "</conditionExp1>" + route));
                // The route stores destination type 11 and the forwarded user's ID, the same form
                // the user's route page lists.
                Assert.Equal("11|" + user, PortalClient.Query("SELECT xDestTypeID || '|' || xDestExprID FROM dbo.fxtb_IBRoutes WHERE xRouteByString = $1", "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 66" + Run));
                // The administrator reads another user's fax settings by ID alone, with no admin
                // ID in the body.
                Assert.Contains("Name=\"FAX.SEND.LOCAL.CSID\"", Wcf(a, "wfAdminApi", "GetUserFaxSettingByUserID", "<userID>" + user + "</userID>"));
            }
        }
    }
}
