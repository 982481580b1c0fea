/*
 * Saves and deletes the routing rules for received and sent faxes, the ordered alternative targets
 * (attempts) of an outbound rule, and network printers, and prints a test page on a printer. Each
 * save checks its input and builds one parameter array. It then updates when the id is above zero,
 * raising a not-found error when no row matches, and inserts otherwise. Outbound rules and their
 * attempts share CheckRouteTarget and RouteTarget, so both validate and store the server type,
 * agent, port, address and encrypted remote passwords the same way. Attempts keep a per-rule xSeq
 * of 1, 2, ... that adding, deleting and swapping maintain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using FXC3.Entity.Cfg;
using FXC3.Entity.Fax;
using WelsaRix.FaxServer.Imaging;

namespace FXC3.BP
{
    /// <summary>The administrator's inbound and outbound routing rules and network printers.</summary>
    internal partial class AdminManager
    {
        /// <summary>
        /// Salts passed to EncryptPwd: the first for the remote passwords of outbound routes and
        /// attempts, the second for printers' network passwords.
        /// </summary>
        internal const string RoutePwdSalt = "fxtb_OBRoutes";
        internal const string PrinterPwdSalt = "fxtb_Printers";

        #region Inbound routes
        public void SaveIBRoute(IBRoute ib)
        {
            // The condition is required; a null fails here too, so the Trim below never sees null.
            if (string.IsNullOrWhiteSpace(ib.RouteByString))
                throw new FXCException(ErrorCodes.RouteConditionRequired, "Set the routing condition.", true);
            // Days are required only for a rule restricted in time; an unrestricted rule may leave
            // ValidDay empty.
            if (ib.IsRestrict && string.IsNullOrEmpty(ib.ValidDay))
                throw new FXCException(ErrorCodes.RouteDaysRequired, "Choose at least one day for the rule.", true);
            // The destination is a user or group of the administrator's domains.
            var dest = Query(@"SELECT 1 FROM (SELECT @type AS xDestTypeID, @dest AS xDestExprID) r WHERE " + RouteDestDomainSql + " IN " + ScopeSql,
                P("@type", ib.DestTypeID), P("@dest", ib.DestExprID));
            // The one-row table r carries the destination under the routes table's column names,
            // so RouteDestDomainSql can be tested before any row is written. The same fragment
            // filters the UPDATE below, which is why that table is aliased r.
            if (dest.Rows.Count == 0)
                throw new FXCException(ErrorCodes.RouteDestinationRequired, "Choose the user or group the faxes go to.", true);
            var p = new[] { P("@id", ib.IBRouteID), P("@prio", ib.Priority), P("@route", ib.RouteByString.Trim()), P("@type", ib.DestTypeID),
                            P("@dest", ib.DestExprID), P("@active", ib.IsActive), P("@restrict", ib.IsRestrict), P("@loop", ib.AllowLoopBack),
                            P("@days", ib.ValidDay), P("@begin", ib.ValidBeginTime), P("@end", ib.ValidEndTime) };
            // An update also requires the rule's current destination to lie within ScopeSql, so
            // such a rule reports not found even when its new destination passed the check above.
            if (ib.IBRouteID > 0)
            {
                if (Execute(@"UPDATE dbo.fxtb_IBRoutes r SET xPriority = @prio, xRouteByString = @route, xDestTypeID = @type, xDestExprID = @dest,
                                     xIsActive = @active, xIsRestrict = @restrict, xAllowLoopBack = @loop, xValidDay = @days,
                                     xValidBeginTime = @begin, xValidEndTime = @end
                              WHERE xIBRouteID = @id AND " + RouteDestDomainSql + " IN " + ScopeSql, p) == 0)
                    throw new FXCException(ErrorCodes.RouteNotFound, "The routing rule does not exist.", false);
                return;
            }
            // The insert relies on the destination check above for its scope.
            Execute(@"INSERT INTO dbo.fxtb_IBRoutes (xPriority, xRouteByString, xDestTypeID, xDestExprID, xIsActive, xIsRestrict, xAllowLoopBack,
                                                     xValidDay, xValidBeginTime, xValidEndTime)
                      VALUES (@prio, @route, @type, @dest, @active, @restrict, @loop, @days, @begin, @end)", p);
        }
        #endregion

        #region Outbound routes and their attempts
        public void SaveOBRoute(OBRoute ob)
        {
            if (string.IsNullOrWhiteSpace(ob.RouteByString))
                throw new FXCException(ErrorCodes.RouteConditionRequired, "Set the routing condition.", true);
            if (ob.IsRestrict && string.IsNullOrEmpty(ob.ValidDay))
                throw new FXCException(ErrorCodes.RouteDaysRequired, "Choose at least one day for the rule.", true);
            // The target is checked before the parameters are built, so a missing agent or address
            // stops the save before any database write.
            CheckRouteTarget(ob.ServerType, ob.AgentID, ob.ServerIP);
            // RouteTarget's parameters come first and the collection initializer appends the
            // rule's own, giving one array that serves either statement.
            var p = new List<DL.DC.InputDataParameter>(RouteTarget(ob.ServerType, ob.AgentID, ob.PortAssignMethod, ob.PortID, ob.ServerIP,
                ob.RemoteUsername1, ob.RemotePassword1, ob.RemoteUsername2, ob.RemotePassword2))
            {
                P("@id", ob.OBRouteID), P("@prio", ob.Priority), P("@route", ob.RouteByString.Trim()), P("@active", ob.IsActive),
                P("@restrict", ob.IsRestrict), P("@days", ob.ValidDay), P("@begin", ob.ValidBeginTime), P("@end", ob.ValidEndTime),
                P("@override", ob.OverridePriorityEnable), P("@overridePrio", ob.OverridePriority)
            }.ToArray();
            if (ob.OBRouteID > 0)
            {
                // NULLIF turns the @agent of 0, which RouteTarget passes for every server type
                // other than 1, into a NULL xAgentID; server type 2 with AgentID 7 stores NULL.
                if (Execute(@"UPDATE dbo.fxtb_OBRoutes SET xPriority = @prio, xRouteByString = @route, xServerType = @stype, xAgentID = NULLIF(@agent, 0),
                                     xPortAssignMethod = @method, xPortID = @port, xServerIP = @ip, xRemoteUsername1 = @user1, xRemotePassword1 = @pwd1,
                                     xRemoteUsername2 = @user2, xRemotePassword2 = @pwd2, xIsActive = @active, xIsRestrict = @restrict, xValidDay = @days,
                                     xValidBeginTime = @begin, xValidEndTime = @end, xOverridePriorityEnable = @override, xOverridePriority = @overridePrio
                              WHERE xOBRouteID = @id", p) == 0)
                    throw new FXCException(ErrorCodes.RouteNotFound, "The routing rule does not exist.", false);
                return;
            }
            Execute(@"INSERT INTO dbo.fxtb_OBRoutes (xPriority, xRouteByString, xServerType, xAgentID, xPortAssignMethod, xPortID, xServerIP,
                                                     xRemoteUsername1, xRemotePassword1, xRemoteUsername2, xRemotePassword2, xIsActive, xIsRestrict,
                                                     xValidDay, xValidBeginTime, xValidEndTime, xOverridePriorityEnable, xOverridePriority)
                      VALUES (@prio, @route, @stype, NULLIF(@agent, 0), @method, @port, @ip, @user1, @pwd1, @user2, @pwd2, @active, @restrict,
                              @days, @begin, @end, @override, @overridePrio)", p);
        }

        public void DeleteOBRouteList(List<int> obRouteIDs)
        {
            // Ids that match no rule are ignored.
            Execute("DELETE FROM dbo.fxtb_OBRoutes WHERE xOBRouteID = ANY(@ids)", P("@ids", Ids(obRouteIDs)));
        }

        public void SaveOBRouteAttempt(OBRouteAttempt attempt)
        {
            // Attempts pass the same target check as their rules.
            CheckRouteTarget(attempt.ServerType, attempt.AgentID, attempt.ServerIP);
            var p = new List<DL.DC.InputDataParameter>(RouteTarget(attempt.ServerType, attempt.AgentID, attempt.PortAssignMethod, attempt.PortID,
                attempt.ServerIP, attempt.RemoteUsername1, attempt.RemotePassword1, attempt.RemoteUsername2, attempt.RemotePassword2))
            {
                P("@id", attempt.AttemptID), P("@route", attempt.OBRouteID), P("@active", attempt.IsActive)
            }.ToArray();
            // An update keeps the attempt's rule and position; only its target and active flag
            // change.
            if (attempt.AttemptID > 0)
            {
                if (Execute(@"UPDATE dbo.fxtb_OBRoutes_Attempts SET xServerType = @stype, xAgentID = NULLIF(@agent, 0), xPortAssignMethod = @method,
                                     xPortID = @port, xServerIP = @ip, xRemoteUsername1 = @user1, xRemotePassword1 = @pwd1, xRemoteUsername2 = @user2,
                                     xRemotePassword2 = @pwd2, xIsActive = @active WHERE xAttemptID = @id", p) == 0)
                    throw new FXCException(ErrorCodes.RouteNotFound, "The alternative route does not exist.", false);
                return;
            }
            // The insert selects from the outbound rules table, so when @route names no rule it
            // writes nothing and RouteNotFound follows. Otherwise the attempt goes last, one above
            // the rule's highest xSeq, or 1 for its first attempt.
            if (Execute(@"INSERT INTO dbo.fxtb_OBRoutes_Attempts (xOBRouteID, xSeq, xServerType, xAgentID, xPortAssignMethod, xPortID, xServerIP,
                                                                 xRemoteUsername1, xRemotePassword1, xRemoteUsername2, xRemotePassword2, xIsActive)
                          SELECT r.xOBRouteID, (SELECT COALESCE(max(xSeq), 0) + 1 FROM dbo.fxtb_OBRoutes_Attempts WHERE xOBRouteID = r.xOBRouteID),
                                 @stype, NULLIF(@agent, 0), @method, @port, @ip, @user1, @pwd1, @user2, @pwd2, @active
                          FROM dbo.fxtb_OBRoutes r WHERE r.xOBRouteID = @route", p) == 0)
                throw new FXCException(ErrorCodes.RouteNotFound, "The routing rule does not exist.", false);
        }

        /// <summary>
        /// The subquery reads the same snapshot as the DELETE in d and still sees the deleted rows,
        /// which is why they are excluded by id. For attempts at 1, 2, 3, 4, deleting the one at 2
        /// leaves 1, 3, 4, renumbered to 1, 2, 3; rules that lost no attempt are not renumbered.
        /// </summary>
        public void DeleteOBRouteAttemptList(List<int> attemptIDs)
        {
            // The remaining attempts of each rule are numbered 1, 2, ... again.
            Execute(@"WITH d AS (DELETE FROM dbo.fxtb_OBRoutes_Attempts WHERE xAttemptID = ANY(@ids) RETURNING xOBRouteID, xAttemptID)
                      UPDATE dbo.fxtb_OBRoutes_Attempts a SET xSeq = n.seq
                      FROM (SELECT xAttemptID, row_number() OVER (PARTITION BY xOBRouteID ORDER BY xSeq) AS seq FROM dbo.fxtb_OBRoutes_Attempts
                            WHERE xOBRouteID IN (SELECT xOBRouteID FROM d) AND xAttemptID NOT IN (SELECT xAttemptID FROM d)) n
                      WHERE a.xAttemptID = n.xAttemptID", P("@ids", Ids(attemptIDs)));
        }

        public void SwapOBRouteAttempt(int attemptID1, int attemptID2)
        {
            // Only two attempts of the same rule trade places.
            Execute(@"UPDATE dbo.fxtb_OBRoutes_Attempts a SET xSeq = o.xSeq
                      FROM dbo.fxtb_OBRoutes_Attempts o
                      WHERE ((a.xAttemptID = @a AND o.xAttemptID = @b) OR (a.xAttemptID = @b AND o.xAttemptID = @a)) AND a.xOBRouteID = o.xOBRouteID",
                P("@a", attemptID1), P("@b", attemptID2));
        }

        /// <summary>
        /// Server type 1 needs an existing fax agent; every other type needs a non-blank server
        /// address and its agent is not checked.
        /// </summary>
        private void CheckRouteTarget(int serverType, int agentID, string serverIP)
        {
            if (serverType == 1 && Query("SELECT 1 FROM dbo.fxtb_FaxAgents WHERE xAgentID = @agent", P("@agent", agentID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.RouteTargetRequired, "Choose the fax agent.", true);
            if (serverType != 1 && string.IsNullOrWhiteSpace(serverIP))
                throw new FXCException(ErrorCodes.RouteTargetRequired, "Enter the fax server's address.", true);
        }

        private static DL.DC.InputDataParameter[] RouteTarget(int serverType, int agentID, string method, int portID, string ip,
            string user1, string pwd1, string user2, string pwd2)
        {
            return new[] { P("@stype", serverType), P("@agent", serverType == 1 ? agentID : 0), P("@method", method), P("@port", portID),
                           P("@ip", ip), P("@user1", user1), P("@pwd1", EncryptPwd(pwd1, RoutePwdSalt)), P("@user2", user2),
                           P("@pwd2", EncryptPwd(pwd2, RoutePwdSalt)) };
        }
        #endregion

        #region Network printers
        public void SavePrinter(Printer printer)
        {
            // Label, server and name are required; a null fails here too, so the Trim calls below
            // never see null.
            if (string.IsNullOrWhiteSpace(printer.Label) || string.IsNullOrWhiteSpace(printer.ServerName) || string.IsNullOrWhiteSpace(printer.Name))
                throw new FXCException(ErrorCodes.PrinterRequired, "Enter the printer's label, server and name.", true);
            // The target domain is checked before any write.
            CheckDomain(printer.DomainID);
            // The network password is stored only as EncryptPwd's result with PrinterPwdSalt.
            var p = new[] { P("@id", printer.PrinterID), P("@dmn", printer.DomainID), P("@label", printer.Label.Trim()), P("@desc", printer.Description),
                            P("@name", printer.Name.Trim()), P("@server", printer.ServerName.Trim()), P("@page", printer.PageSize),
                            P("@font", printer.FontName), P("@size", printer.FontSize), P("@weight", printer.FontWeight),
                            P("@hm", printer.HorizontalMargin), P("@vm", printer.VerticalMargin), P("@ndmn", printer.NetworkDomain),
                            P("@nuser", printer.NetworkUserName),
                            P("@npwd", EncryptPwd(printer.NetworkUserPwd, PrinterPwdSalt)),
                            P("@banner", printer.AllowBannerPage), P("@bannerText", printer.BannerPageValue), P("@vis", printer.VisibilityID),
                            P("@active", printer.IsActive) };
            const string exists = "A printer with this label already exists in the domain.";
            // An update matches only a printer whose current domain is in ScopeSql; otherwise a
            // row count of 0 raises PrinterNotFound.
            if (printer.PrinterID > 0)
            {
                if (ExecuteUnique(ErrorCodes.PrinterExists, exists,
                        @"UPDATE dbo.fxtb_Printers SET xDomainID = @dmn, xLabel = @label, xDescription = @desc, xName = @name, xServerName = @server,
                                 xPageSize = @page, xFontName = @font, xFontSize = @size, xFontWeight = @weight, xHorizontalMargin = @hm,
                                 xVerticalMargin = @vm, xNetworkDomain = @ndmn, xNetworkUserName = @nuser, xNetworkUserPwd = @npwd,
                                 xAllowBannerPage = @banner, xBannerPageValue = @bannerText, xVisibilityID = @vis, xIsActive = @active
                          WHERE xPrinterID = @id AND xDomainID IN " + ScopeSql, p) == 0)
                    throw new FXCException(ErrorCodes.PrinterNotFound, "The printer does not exist.", false);
                return;
            }
            ExecuteUnique(ErrorCodes.PrinterExists, exists,
                @"INSERT INTO dbo.fxtb_Printers (xDomainID, xLabel, xDescription, xName, xServerName, xPageSize, xFontName, xFontSize, xFontWeight,
                                                 xHorizontalMargin, xVerticalMargin, xNetworkDomain, xNetworkUserName, xNetworkUserPwd,
                                                 xAllowBannerPage, xBannerPageValue, xVisibilityID, xIsActive)
                  VALUES (@dmn, @label, @desc, @name, @server, @page, @font, @size, @weight, @hm, @vm, @ndmn, @nuser, @npwd, @banner, @bannerText, @vis, @active)", p);
        }

        /// <summary>
        /// Printers outside ScopeSql are skipped even when their ids are listed.
        /// </summary>
        public void DeletePrinterList(List<int> printerIDs)
        {
            Execute("DELETE FROM dbo.fxtb_Printers WHERE xPrinterID = ANY(@ids) AND xDomainID IN " + ScopeSql, P("@ids", Ids(printerIDs)));
        }

        /// <summary>Prints a one-page test page on \\ServerName\Name with the page size and margins given.</summary>
        public void TestPrinting(Printer printer)
        {
            // The UNC path \\server\name is built from the server and printer name exactly as
            // entered.
            var path = @"\\" + printer.ServerName + @"\" + printer.Name;
            PaperKind kind;
            // The page size is matched to a PaperKind name ignoring case, so "a4" gives A4; any
            // other text prints as Custom.
            if (!Enum.TryParse(printer.PageSize, true, out kind)) kind = PaperKind.Custom;
            // Margins are decimal inches in invariant culture, turned into the hundredths of an
            // inch that Margins uses and then truncated: "0.5" gives 50, "0.257" gives 25, and
            // "1,5" or blank text gives 0.
            Func<string, int> inch = s => { double d; return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)(d * 100) : 0; };
            int h = inch(printer.HorizontalMargin), v = inch(printer.VerticalMargin);
            // GetTempFileName creates the temporary file whose path the PNG then overwrites; the
            // TIFF uses the same name with .tif.
            var png = Path.GetTempFileName();
            var tiff = Path.ChangeExtension(png, ".tif");
            try
            {
                // A white page showing the printer path and the current UTC time is drawn and
                // saved as PNG, and the bitmap is disposed before the conversion reads the file.
                using (var page = new Bitmap(1728, 2200))
                using (var g = Graphics.FromImage(page))
                using (var font = new Font(FontFamily.GenericSansSerif, 48))
                {
                    g.Clear(Color.White);
                    g.DrawString("WelsaRix test page\n\n" + path + "\n" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm") + " UTC", font, Brushes.Black, 100, 200);
                    page.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                }
                // The PNG is converted to a TIFF, and the TIFF is the file actually printed.
                FaxDocumentServer.ConvertImageFile(png, tiff);
                // Margins takes left, right, top, bottom, so the horizontal margin goes to both
                // sides and the vertical one to top and bottom; a Print result below 1 counts as
                // failure.
                if (new FaxImagePrint().Print(tiff, path, kind, new Margins(h, h, v, v)) < 1)
                    throw new FXCException(ErrorCodes.PrintFailed, "The test page could not be printed on " + path + ".", true);
            }
            finally
            {
                // Both temporary files are removed even when drawing, conversion or printing
                // throws; File.Delete does not fail on a file that was never created.
                File.Delete(png);
                File.Delete(tiff);
            }
        }
        #endregion
    }
}
