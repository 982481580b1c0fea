namespace FXC3.Entity.Fax
{
    /// <summary>An inbound routing rule: DestTypeID 11 a user, 12 a group (DestExprID its ID,
    /// DestExpr its name); RouteByString the condition ("$$TOKEN$$ = value [AND|OR ...]"),
    /// RouteByStringExpr its readable form; ValidDay "0,1,..." (0 Sunday) and "HH:mm" times when IsRestrict.</summary>
    public class IBRoute
    {
        public int IBRouteID { get; set; }
        public int Priority { get; set; }
        public int DestTypeID { get; set; }
        public string DestExprID { get; set; }
        public string DestExpr { get; set; }
        public string RouteByString { get; set; }
        public string RouteByStringExpr { get; set; }
        public bool IsActive { get; set; }
        public bool IsRestrict { get; set; }
        public bool AllowLoopBack { get; set; }
        public string ValidDay { get; set; } = string.Empty;
        public string ValidBeginTime { get; set; } = string.Empty;
        public string ValidEndTime { get; set; } = string.Empty;
    }

    /// <summary>An outbound routing rule: ServerType 1 a fax agent (AgentID, PortAssignMethod
    /// PORT or GROUP with PortID, 9999 any port), 2 a remote fax server (ServerIP and accounts).</summary>
    public class OBRoute
    {
        public int OBRouteID { get; set; }
        public int Priority { get; set; }
        public string RouteByString { get; set; }
        public string RouteByStringExpr { get; set; }
        public int ServerType { get; set; }
        public int AgentID { get; set; }
        public string PortAssignMethod { get; set; } = string.Empty;
        public int PortID { get; set; }
        public string ServerIP { get; set; }
        public string RemoteUsername1 { get; set; }
        public string RemotePassword1 { get; set; }
        public string RemoteUsername2 { get; set; }
        public string RemotePassword2 { get; set; }
        public bool IsActive { get; set; }
        public bool IsRestrict { get; set; }
        public string ValidDay { get; set; } = string.Empty;
        public string ValidBeginTime { get; set; } = string.Empty;
        public string ValidEndTime { get; set; } = string.Empty;
        public bool OverridePriorityEnable { get; set; }
        public int OverridePriority { get; set; }
    }

    /// <summary>An alternative attempt of an outbound rule, tried in order when the rule's route fails.</summary>
    public class OBRouteAttempt
    {
        public int AttemptID { get; set; }
        public int OBRouteID { get; set; }
        public int ServerType { get; set; }
        public int AgentID { get; set; }
        public string PortAssignMethod { get; set; } = string.Empty;
        public int PortID { get; set; }
        public string ServerIP { get; set; }
        public string RemoteUsername1 { get; set; }
        public string RemotePassword1 { get; set; }
        public string RemoteUsername2 { get; set; }
        public string RemotePassword2 { get; set; }
        public bool IsActive { get; set; }
    }
}
