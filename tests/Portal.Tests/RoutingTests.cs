using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using static Portal.Tests.DomainManagementTests;

namespace Portal.Tests
{
    /// <summary>
    /// The administrator's routing rules and network printers (Admin/GlobalSetting), run from the
    /// start page as DomainManagementTests runs domain management.
    /// </summary>
    public class RoutingTests
    {
        [Fact]
        public void InboundRulesAreSavedEditedSearchedAndDeleted()
        {
            using (var c = Start("admin_globalsetting_inboundrouteform.aspx"))
            {
                long dmn = NewDomain(c, 1, "IbRoute" + Run);
                var user = PortalClient.NewUser("ibu" + Run, dmn).ToString();

                c.Get("Admin/GlobalSetting/IBRouteRuleForm.aspx");
                c.Post("", "", F("ddlCondition1", "$$MESSAGE.XSACT.XMIT.CALLER_ID$$", "txtCondition1", "5550" + Run, "ddlCondOp", "AND",
                    "ddlCondition2", "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$", "txtCondition2", "42", "btnCondition", "Set"));
                Assert.Equal("[Caller ID] = '5550" + Run + "' And [Routing digits] = '42'", c.Fields()["txtRouteStr"]);
                c.Post("tlbMenu", "0");
                Assert.Equal("Choose the user or group the faxes go to.", Notice(c));
                c.Post("tlbMenu", "0", F("hfFwdAddrID", user, "ddlRouteTime", "1"));
                Assert.Equal("Choose at least one day for the rule.", Notice(c));
                // The destination id is what the (missing) picker would put in the hidden field.
                c.Post("tlbMenu", "0", F("hfFwdAddrID", user, "txtPriority", "20", "ddlRouteTime", "1", "chkMon", "on", "chkWed", "on",
                    "tpStartTime", "08:00", "tpEndTime", "17:30"));
                Assert.Contains("closeWin('Inbound Routing Rule is saved.','ok')", c.Html);
                var id = PortalClient.Query("SELECT xIBRouteID FROM dbo.fxtb_IBRoutes WHERE xRouteByString LIKE $1", "%5550" + Run + "%");
                Assert.Equal("$$MESSAGE.XSACT.XMIT.CALLER_ID$$ = 5550" + Run + " AND $$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 42|20|11|" + user + "|1,3|08:00|17:30",
                    PortalClient.Query(@"SELECT xRouteByString || '|' || xPriority || '|' || xDestTypeID || '|' || xDestExprID || '|' || xValidDay || '|' ||
                        xValidBeginTime || '|' || xValidEndTime FROM dbo.fxtb_IBRoutes WHERE xIBRouteID = $1", int.Parse(id)));

                // Opened again: the stored rule, readable; saved with another priority.
                c.Get("Admin/GlobalSetting/IBRouteRuleForm.aspx?id=" + id);
                var f = c.Fields();
                Assert.Equal(new[] { "ibu" + Run, "[Caller ID] = 5550" + Run + " AND [Routing digits] = 42", "on", "08:00" },
                    new[] { f["txtFwdAddr"], f["txtRouteStr"], f["chkWed"], f["tpStartTime"] });
                c.Post("tlbMenu", "0", F("txtPriority", "30"));
                Assert.Equal("30", PortalClient.Query("SELECT xPriority FROM dbo.fxtb_IBRoutes WHERE xIBRouteID = $1", int.Parse(id)));

                c.Get("Admin/GlobalSetting/admin_globalsetting_inboundrouteform.aspx");
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", "5550" + Run));
                var row = Row(c, "grdIBRoute", "ibu" + Run);
                Assert.Equal("0", row);
                Assert.Contains(">User<", c.Html);
                c.Post("tlbMenu", "2", F("grdIBRoute$sel", row));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_IBRoutes WHERE xIBRouteID = $1", int.Parse(id)));
            }
        }

        [Fact]
        public async Task NetworkPrintersAreSavedAndPrintATestPage()
        {
            using (var c = Start("admin_globalsetting_printersettingform.aspx"))
            {
                // The printer \\127.0.0.1\<port> is a raw printer on that port (the print spooler stand-in).
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
                var received = Task.Run(() =>
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var ms = new System.IO.MemoryStream())
                    {
                        client.GetStream().CopyTo(ms);
                        return Encoding.GetEncoding(28591).GetString(ms.ToArray());
                    }
                });

                c.Get("Admin/GlobalSetting/PrinterSetting.aspx");
                c.Post("tlbMenu", "2", F("ddlFontWgt", "400"));
                Assert.Equal("700", c.Fields()["ddlFontWgt"]);
                c.Post("tlbMenu", "0", F("txtPrinterLbl", "", "txtServerNm", "127.0.0.1", "txtPrinterNm", port));
                Assert.Equal("Enter the printer's label, server and name.", Notice(c));
                c.Post("tlbMenu", "1", F("txtPrinterLbl", "Front desk " + Run, "txtServerNm", "127.0.0.1", "txtPrinterNm", port, "ddlPaperSize", "A4",
                    "txtConnUsrNm", "printer", "txtConnPwd", "pw"));
                Assert.Equal("Test Print is successful.", Notice(c));
                Assert.Same(received, await Task.WhenAny(received, Task.Delay(10000)));
                listener.Stop();
                Assert.StartsWith("\x1b" + "E", await received);

                c.Post("tlbMenu", "0", F("txtPrinterLbl", "Front desk " + Run, "txtServerNm", "127.0.0.1", "txtPrinterNm", port, "ddlPaperSize", "A4",
                    "txtConnUsrNm", "printer", "txtConnPwd", "pw"));
                Assert.Contains("closeWin('Network printer is saved.','ok')", c.Html);
                var id = PortalClient.Query("SELECT xPrinterID FROM dbo.fxtb_Printers WHERE xLabel = $1", "Front desk " + Run);
                c.Get("Admin/GlobalSetting/PrinterSetting.aspx?id=" + id);
                c.Post("tlbMenu", "0", F("txtDesc", "Lobby", "txtConnPwd", ""));
                Assert.Equal("Lobby|A4|printer|true", PortalClient.Query(
                    "SELECT xDescription || '|' || xPageSize || '|' || xNetworkUserName || '|' || (xNetworkUserPwd <> '') FROM dbo.fxtb_Printers WHERE xPrinterID = $1", int.Parse(id)));

                // No printer listens there any more: the test print reports it.
                c.Post("tlbMenu", "1");
                Assert.Equal("The test page could not be printed on \\\\127.0.0.1\\" + port + ".", Notice(c));

                c.Get("Admin/GlobalSetting/admin_globalsetting_printersettingform.aspx");
                c.Post("tlbMenu", "1", F("grdPrinter$sel", Row(c, "grdPrinter", "Front desk " + Run)));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_Printers WHERE xPrinterID = $1", int.Parse(id)));
            }
        }

        /// <summary>The rule's attempts in order: "seq:type:agent or server:port", joined by ",".</summary>
        private static string Attempts(string route)
        {
            return PortalClient.Query(@"SELECT string_agg(xSeq || ':' || xServerType || ':' || COALESCE(xAgentID::text, xServerIP) || ':' || xPortID, ',' ORDER BY xSeq)
                                        FROM dbo.fxtb_OBRoutes_Attempts WHERE xOBRouteID = $1", int.Parse(route));
        }

        [Fact]
        public void OutboundRulesAndTheirAlternativeRoutesAreSavedReorderedAndDeleted()
        {
            using (var c = Start("admin_globalsetting_outboundrouteform.aspx"))
            {
                PortalClient.Sql("INSERT INTO dbo.fxtb_FaxAgents (xServerName, xServerLabel) VALUES ($1, $2)", "agent" + Run, "Agent " + Run);
                var agent = PortalClient.Query("SELECT xAgentID FROM dbo.fxtb_FaxAgents WHERE xServerName = $1", "agent" + Run);
                PortalClient.Sql(@"INSERT INTO dbo.fxtb_FaxChannels (xAgentID, xPortNo) VALUES ($1, 1), ($1, 2);
                                   INSERT INTO dbo.fxtb_FaxChannelGroups (xAgentID, xChannelGrpName) VALUES ($1, 'Sales lines')".Replace("$1", agent));
                var group = PortalClient.Query("SELECT xChannelGrpID FROM dbo.fxtb_FaxChannelGroups WHERE xAgentID = $1", int.Parse(agent));
                var port2 = PortalClient.Query("SELECT xChannelID FROM dbo.fxtb_FaxChannels WHERE xAgentID = $1 AND xPortNo = 2", int.Parse(agent));

                c.Get("Admin/GlobalSetting/OBRouteRuleForm.aspx");
                c.Post("ddlFaxAgent", "", F("ddlFaxAgent", agent));
                c.Post("tlbMenu", "0");
                Assert.Equal("Set the routing condition.", Notice(c));
                c.Post("", "", F("ddlCondition1", "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$", "txtCondition", "77" + Run, "ddlCondition2", "", "btnSet", "Set"));
                Assert.Equal("[Routing digits] = '77" + Run + "'", c.Fields()["txtRouteStr"]);
                c.Post("tlbMenu", "0", F("ddlRouteType", "2", "txtFaxServer", ""));
                Assert.Equal("Enter the fax server's address.", Notice(c));
                c.Post("tlbMenu", "0", F("ddlRouteType", "1", "ddlAssignMethod", "GROUP", "ddlGroup", group, "txtPriority", "40", "ddlOvrMsgPrio", "1", "ddlMsgPriority", "70"));
                Assert.Contains("closeWin('Outbound Routing Rule is saved.','ok')", c.Html);
                var route = PortalClient.Query("SELECT xOBRouteID FROM dbo.fxtb_OBRoutes WHERE xRouteByString = $1", "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 77" + Run);
                Assert.Equal("1|" + agent + "|GROUP|" + group + "|40|true|70", PortalClient.Query(@"SELECT xServerType || '|' || xAgentID || '|' || xPortAssignMethod || '|' ||
                    xPortID || '|' || xPriority || '|' || xOverridePriorityEnable || '|' || xOverridePriority FROM dbo.fxtb_OBRoutes WHERE xOBRouteID = $1", int.Parse(route)));

                // Routed to a fax server: the stored password stays out of the page, and its mask posted back keeps it.
                c.Get("Admin/GlobalSetting/OBRouteRuleForm.aspx?id=" + route);
                c.Post("tlbMenu", "0", F("ddlRouteType", "2", "txtFaxServer", "fax1.example.test", "txtRmtUsrNm", "relay", "txtRmtPwd", "Secret" + Run));
                Assert.Contains("closeWin('Outbound Routing Rule is saved.','ok')", c.Html);
                var pwd = PortalClient.Query("SELECT xRemotePassword1 FROM dbo.fxtb_OBRoutes WHERE xOBRouteID = $1", int.Parse(route));
                c.Get("Admin/GlobalSetting/OBRouteRuleForm.aspx?id=" + route);
                Assert.DoesNotContain("Secret" + Run, c.Html);
                Assert.Equal("********", c.Fields()["hfPwd"]);
                // The page's script puts the hidden field's value into the empty password box.
                c.Post("tlbMenu", "0", F("txtRmtPwd", c.Fields()["hfPwd"], "txtPriority", "45"));
                Assert.NotEqual("", pwd);
                Assert.Equal("2|fax1.example.test|45|" + pwd, PortalClient.Query(
                    "SELECT xServerType || '|' || xServerIP || '|' || xPriority || '|' || xRemotePassword1 FROM dbo.fxtb_OBRoutes WHERE xOBRouteID = $1", int.Parse(route)));

                // Two alternative routes: a port of the agent, then a remote fax server; reordered and one deleted.
                c.Get("Admin/GlobalSetting/aOBRRAttemptForm.aspx?obid=" + route);
                c.Post("ddlFaxAgent", "", F("ddlFaxAgent", agent));
                c.Post("tlbMenu", "0", F("ddlAssignMethod", "PORT", "ddlPortNum", port2));
                c.Get("Admin/GlobalSetting/aOBRRAttemptForm.aspx?obid=" + route);
                c.Post("tlbMenu", "0", F("ddlServerType", "2", "txtFaxServer", "fax2.example.test", "txtRmtUsrNm", "relay", "txtRmtUsrPwd", "pw"));
                Assert.Contains("closeWin('Alternative network routing is saved.','ok')", c.Html);
                Assert.Equal("1:1:" + agent + ":" + port2 + ",2:2:fax2.example.test:9999", Attempts(route));
                c.Get("Admin/GlobalSetting/OBRRAttempt.aspx?id=" + route);
                c.Post("grdOBRRAttempt$ctl02$lbtnDown", "");
                Assert.Equal("1:2:fax2.example.test:9999,2:1:" + agent + ":" + port2, Attempts(route));
                c.Post("tlbMenu", "1", F("grdOBRRAttempt$sel", "0"));
                Assert.Equal("1:1:" + agent + ":" + port2, Attempts(route));

                c.Get("Admin/GlobalSetting/admin_globalsetting_outboundrouteform.aspx");
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", "77" + Run));
                var row = Row(c, "grdOBRoute", "[Routing digits] = 77" + Run);
                Assert.Equal("0", row);
                c.Post("tlbMenu", "2", F("grdOBRoute$sel", row));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_OBRoutes WHERE xOBRouteID = $1", int.Parse(route)));
            }
        }
    }
}
