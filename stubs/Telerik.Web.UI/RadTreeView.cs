// Stand-in for Telerik's RadTreeView, RadTreeNode and RadTreeViewContextMenu.
//
// Nodes load from Telerik's tree XML (<Tree><Node Text=".." Value=".." Category=".."
// any-other-attr=".."><Node/></Node></Tree>; unknown attributes go to node.Attributes) and are kept
// in ViewState as that XML, so they survive postbacks.
//
// HTTP post format (tree UniqueID e.g. "tvDomain", or "ddlDomain$i0$tvDomain" inside a combo item):
//   selection : form field <tree UniqueID> = value of the selected node (sent on every post; the
//               rendered hidden input holds it, the client shim updates it on click).
//   A node may also be named by its place, "#0:1" (the second child of the first root node): the
//   selection field and the clicks and expansions the shim posts use it where an earlier node has
//   the same value.
//   node click: __EVENTTARGET=<tree UniqueID>  __EVENTARGUMENT=click|<node value>
//   expand    : __EVENTARGUMENT=expand|<node value>       (NodeExpand, for ExpandMode=ServerSideCallBack)
//   rename    : __EVENTARGUMENT=edit|<node value>|<new text>   (NodeEdit)
//   menu item : __EVENTARGUMENT=menu|<node value>|<menu item value>   (ContextMenuItemClick)
//   check     : __EVENTARGUMENT=check|<node value>        (NodeCheck; toggles Checked). With CheckBoxes
//               the shim posts this when a node's checkbox is clicked, after raising OnClientNodeChecked.
//   category  : form field <tree UniqueID>$cat = "<node value>=<category>;<node value>=<category>;..."
//               (sent on every post, empty unless changed) sets those nodes' Category when the post data
//               loads (before the events); split at ';', then at the last '='. The client shim's
//               node.set_category(v) writes it; the server then keeps the category in ViewState.
// A node reference may also be "#0:2:1" (child indexes from the root).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Imitates Telerik's tree view, its nodes and its context menu. Each node keeps its flags in
    /// its own state bag, and a node collection sets a node's parent node or owner tree as the node
    /// is added and clears both when it is removed. The tree walks the whole hierarchy through
    /// GetAllNodes for every lookup and for its selected and checked lists. It reads the posted
    /// selection and categories before raising its click, expand, check, edit and menu events.
    /// </summary>
    public enum TreeNodeExpandMode { ClientSide, ServerSide, ServerSideCallBack, WebService }

    public class RadTreeNode : ControlItem
    {
        private RadTreeNodeCollection _nodes;

        public RadTreeNode() { }
        public RadTreeNode(string text) { Text = text; }
        public RadTreeNode(string text, string value) { Text = text; Value = value; }
        public RadTreeNode(string text, string value, string navigateUrl) { Text = text; Value = value; NavigateUrl = navigateUrl; }

        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public RadTreeNodeCollection Nodes
        {
            get { return _nodes ?? (_nodes = new RadTreeNodeCollection(this)); }
        }

        internal RadTreeView OwnerTree;
        internal RadTreeNode ParentNodeInternal;

        public RadTreeNode ParentNode { get { return ParentNodeInternal; } }
        public RadTreeView TreeView { get { return OwnerTree ?? (ParentNodeInternal != null ? ParentNodeInternal.TreeView : null); } }
        public int Level { get { return ParentNodeInternal == null ? 0 : ParentNodeInternal.Level + 1; } }
        public int Index
        {
            get
            {
                if (ParentNodeInternal != null) return ParentNodeInternal.Nodes.IndexOf(this);
                return TreeView != null ? TreeView.Nodes.IndexOf(this) : -1;
            }
        }

        public string Category { get { return (string)ViewState["Category"] ?? string.Empty; } set { ViewState["Category"] = value; } }
        public bool Expanded { get { return (bool?)ViewState["Expanded"] ?? false; } set { ViewState["Expanded"] = value; } }
        public bool Checked { get { return (bool?)ViewState["Checked"] ?? false; } set { ViewState["Checked"] = value; } }
        /// <summary>
        /// Checkable, AllowEdit and PostBack are plain properties that the rendering and postback
        /// handling never read. In this stub a node with Checkable false still gets a checkbox when
        /// CheckBoxes is on, and AllowEdit and PostBack change nothing. In Telerik, Checkable false
        /// hides that node's checkbox, and AllowEdit and PostBack turn off editing and postback for
        /// that node.
        /// </summary>
        public bool Checkable { get; set; } = true;
        public bool AllowEdit { get; set; } = true;
        public bool PostBack { get; set; } = true;
        public TreeNodeExpandMode ExpandMode
        {
            get { return (TreeNodeExpandMode?)ViewState["ExpandMode"] ?? TreeNodeExpandMode.ClientSide; }
            set { ViewState["ExpandMode"] = value; }
        }

        public bool Selected
        {
            get { return (bool?)ViewState["Selected"] ?? false; }
            set
            {
                if (value)
                {
                    var tv = TreeView;
                    if (tv != null && !tv.MultipleSelect) tv.UnselectAllNodes();
                }
                ViewState["Selected"] = value;
            }
        }

        public string FullPath
        {
            get { return ParentNodeInternal == null ? Text : ParentNodeInternal.FullPath + "/" + Text; }
        }

        public void Select() { Selected = true; }
        public void Expand() { Expanded = true; }
        public void Collapse() { Expanded = false; }
        public void ExpandParentNodes()
        {
            for (var p = ParentNodeInternal; p != null; p = p.ParentNodeInternal) p.Expanded = true;
        }

        public void Remove()
        {
            if (ParentNodeInternal != null) ParentNodeInternal.Nodes.Remove(this);
            else if (TreeView != null) TreeView.Nodes.Remove(this);
        }

        public RadTreeNode FindNodeByValue(string value)
        {
            foreach (var n in GetAllNodes()) if (n.Value == value) return n;
            return null;
        }

        public RadTreeNode FindNodeByText(string text)
        {
            foreach (var n in GetAllNodes()) if (n.Text == text) return n;
            return null;
        }

        public IList<RadTreeNode> GetAllNodes()
        {
            var list = new List<RadTreeNode>();
            foreach (RadTreeNode n in Nodes) { list.Add(n); list.AddRange(n.GetAllNodes()); }
            return list;
        }
    }

    public class RadTreeNodeCollection : ControlItemCollection<RadTreeNode>
    {
        public RadTreeNodeCollection() { }

        internal RadTreeNodeCollection(object owner)
        {
            Added = n =>
            {
                if (owner is RadTreeNode) { n.ParentNodeInternal = (RadTreeNode)owner; n.OwnerTree = null; }
                else { n.OwnerTree = owner as RadTreeView; n.ParentNodeInternal = null; }
            };
            Removed = n => { n.OwnerTree = null; n.ParentNodeInternal = null; };
        }

        public RadTreeNode FindNodeByValue(string value)
        {
            foreach (var n in this)
            {
                if (n.Value == value) return n;
                var f = n.FindNodeByValue(value);
                if (f != null) return f;
            }
            return null;
        }
    }

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNodeEventArgs(RadTreeNode node) { Node = node; }
        public RadTreeNode Node { get; private set; }
    }

    public class RadTreeNodeEditEventArgs : RadTreeNodeEventArgs
    {
        public RadTreeNodeEditEventArgs(RadTreeNode node, string text) : base(node) { Text = text; }
        public string Text { get; private set; }
    }

    public class RadTreeViewContextMenuEventArgs : EventArgs
    {
        public RadTreeViewContextMenuEventArgs(RadTreeNode node, RadMenuItem item) { Node = node; MenuItem = item; }
        public RadTreeNode Node { get; private set; }
        public RadMenuItem MenuItem { get; private set; }
    }

    public delegate void RadTreeViewEventHandler(object sender, RadTreeNodeEventArgs e);
    public delegate void RadTreeViewEditEventHandler(object sender, RadTreeNodeEditEventArgs e);
    public delegate void RadTreeViewContextMenuEventHandler(object sender, RadTreeViewContextMenuEventArgs e);

    /// <summary>Stand-in for Telerik's RadMenuItem (context menu items).</summary>
    public class RadMenuItem : ControlItem
    {
        public RadMenuItem() { }
        public RadMenuItem(string text) { Text = text; }
        public RadMenuItem(string text, string value) { Text = text; Value = value; }
        /// <summary>
        /// IsSeparator and PostBack are never read, so in this stub a separator renders as an
        /// ordinary clickable item. Telerik draws a separator as a divider.
        /// </summary>
        public bool IsSeparator { get; set; }
        public bool PostBack { get; set; } = true;
    }

    public class RadMenuItemCollection : ControlItemCollection<RadMenuItem> { }

    /// <summary>Stand-in for Telerik's RadTreeViewContextMenu: rendered as a hidden list the shim shows on right-click.</summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadTreeViewContextMenu : WebControl
    {
        private readonly RadMenuItemCollection _items = new RadMenuItemCollection();

        public RadTreeViewContextMenu() : base(HtmlTextWriterTag.Ul) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadMenuItemCollection Items { get { return _items; } }

        public RadMenuItem FindItemByValue(string value) { return _items.FindItemByValue(value); }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadMenu rtvContextMenu");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (var item in _items)
            {
                if (!item.Visible) continue;
                writer.AddAttribute("data-v", item.Value);
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
        }
    }

    public class RadTreeViewContextMenuCollection : List<RadTreeViewContextMenu> { }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadTreeView : WebControl, IPostBackEventHandler, IPostBackDataHandler, INamingContainer
    {
        private static readonly object EventNodeClick = new object();
        private static readonly object EventNodeExpand = new object();
        private static readonly object EventNodeEdit = new object();
        private static readonly object EventNodeCheck = new object();
        private static readonly object EventContextMenuItemClick = new object();
        private static readonly object EventNodeDataBound = new object();

        private RadTreeNodeCollection _nodes;
        private readonly RadTreeViewContextMenuCollection _menus = new RadTreeViewContextMenuCollection();

        public RadTreeView() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadTreeNodeCollection Nodes { get { return _nodes ?? (_nodes = new RadTreeNodeCollection(this)); } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadTreeViewContextMenuCollection ContextMenus { get { return _menus; } }

        public bool MultipleSelect { get; set; }
        public bool CheckBoxes { get; set; }
        public bool AllowNodeEditing { get; set; }
        /// <summary>
        /// CheckChildNodes and ShowLineImages are never read. In this stub, checking a node toggles
        /// only that node and no connecting lines are drawn. In Telerik, CheckChildNodes also
        /// checks a node's children when the node is checked, and ShowLineImages draws lines
        /// between nodes.
        /// </summary>
        public bool CheckChildNodes { get; set; }
        public bool ShowLineImages { get; set; }
        /// <summary>
        /// Skin is never read, so in this stub only CssClass reaches the markup. Telerik applies
        /// the named skin's styles.
        /// </summary>
        public string Skin { get; set; }
        public object DataSource { get; set; }
        public string DataFieldID { get; set; }
        public string DataFieldParentID { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        public string DataNavigateUrlField { get; set; }
        public string OnClientNodeClicking { get; set; }
        public string OnClientNodeClicked { get; set; }
        public string OnClientContextMenuItemClicking { get; set; }
        /// <summary>
        /// OnClientContextMenuShowing, OnClientNodeExpanding and OnClientLoad are never written
        /// into the markup, so in this stub the client never calls these handlers. Telerik calls
        /// them when a menu opens, a node expands and the tree loads.
        /// </summary>
        public string OnClientContextMenuShowing { get; set; }
        public string OnClientNodeEditing { get; set; }
        public string OnClientNodeExpanding { get; set; }
        public string OnClientNodeChecked { get; set; }
        public string OnClientLoad { get; set; }

        public event RadTreeViewEventHandler NodeClick { add { Events.AddHandler(EventNodeClick, value); } remove { Events.RemoveHandler(EventNodeClick, value); } }
        public event RadTreeViewEventHandler NodeExpand { add { Events.AddHandler(EventNodeExpand, value); } remove { Events.RemoveHandler(EventNodeExpand, value); } }
        public event RadTreeViewEventHandler NodeCheck { add { Events.AddHandler(EventNodeCheck, value); } remove { Events.RemoveHandler(EventNodeCheck, value); } }
        public event RadTreeViewEventHandler NodeDataBound { add { Events.AddHandler(EventNodeDataBound, value); } remove { Events.RemoveHandler(EventNodeDataBound, value); } }
        public event RadTreeViewEditEventHandler NodeEdit { add { Events.AddHandler(EventNodeEdit, value); } remove { Events.RemoveHandler(EventNodeEdit, value); } }
        public event RadTreeViewContextMenuEventHandler ContextMenuItemClick { add { Events.AddHandler(EventContextMenuItemClick, value); } remove { Events.RemoveHandler(EventContextMenuItemClick, value); } }

        public RadTreeNode SelectedNode
        {
            get
            {
                foreach (var n in GetAllNodes()) if (n.Selected) return n;
                return null;
            }
        }

        public string SelectedValue { get { var n = SelectedNode; return n == null ? string.Empty : n.Value; } }

        public IList<RadTreeNode> SelectedNodes
        {
            get { return new List<RadTreeNode>(GetAllNodes()).FindAll(n => n.Selected); }
        }

        public IList<RadTreeNode> CheckedNodes
        {
            get { return new List<RadTreeNode>(GetAllNodes()).FindAll(n => n.Checked); }
        }

        public IList<RadTreeNode> GetAllNodes()
        {
            var list = new List<RadTreeNode>();
            foreach (RadTreeNode n in Nodes) { list.Add(n); list.AddRange(n.GetAllNodes()); }
            return list;
        }

        public RadTreeNode FindNodeByValue(string value)
        {
            return FindNodeByValue(value, false);
        }

        public RadTreeNode FindNodeByValue(string value, bool ignoreCase)
        {
            foreach (var n in GetAllNodes()) if (string.Equals(n.Value, value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) return n;
            return null;
        }

        public RadTreeNode FindNodeByText(string text)
        {
            foreach (var n in GetAllNodes()) if (n.Text == text) return n;
            return null;
        }

        public RadTreeNode FindNodeByAttribute(string attribute, string value)
        {
            foreach (var n in GetAllNodes()) if (n.Attributes[attribute] == value) return n;
            return null;
        }

        public void UnselectAllNodes()
        {
            foreach (var n in GetAllNodes()) n.State["Selected"] = false;
        }

        public void UncheckAllNodes()
        {
            foreach (var n in GetAllNodes()) n.Checked = false;
        }

        public void ExpandAllNodes() { foreach (var n in GetAllNodes()) n.Expanded = true; }
        public void CollapseAllNodes() { foreach (var n in GetAllNodes()) n.Expanded = false; }
        public void ClearSelectedNodes() { UnselectAllNodes(); }

        // ---------------- Telerik tree XML ----------------

        /// <summary>Replaces the nodes with those of a Telerik tree XML string.</summary>
        public void LoadXml(string xml)
        {
            Nodes.Clear();
            if (string.IsNullOrWhiteSpace(xml)) return;
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlNode x in doc.DocumentElement.ChildNodes)
                if (x is XmlElement && x.Name == "Node") Nodes.Add(ReadNode((XmlElement)x));
        }

        public void LoadXmlString(string xml) { LoadXml(xml); }

        public void LoadContentFile(string path)
        {
            var file = path.StartsWith("~") || path.StartsWith("/") ? Context.Server.MapPath(path) : path;
            LoadXml(File.ReadAllText(file));
        }

        private static RadTreeNode ReadNode(XmlElement x)
        {
            var n = new RadTreeNode();
            foreach (XmlAttribute a in x.Attributes)
            {
                switch (a.Name)
                {
                    case "Text": n.Text = a.Value; break;
                    case "Value": n.Value = a.Value; break;
                    case "Category": n.Category = a.Value; break;
                    case "ImageUrl": n.ImageUrl = a.Value; break;
                    case "NavigateUrl": n.NavigateUrl = a.Value; break;
                    case "Target": n.Target = a.Value; break;
                    case "ToolTip": n.ToolTip = a.Value; break;
                    case "CssClass": n.CssClass = a.Value; break;
                    case "Expanded": n.Expanded = Bool(a.Value); break;
                    case "Selected": n.State["Selected"] = Bool(a.Value); break;
                    case "Checked": n.Checked = Bool(a.Value); break;
                    case "Enabled": n.Enabled = Bool(a.Value); break;
                    case "Visible": n.Visible = Bool(a.Value); break;
                    case "ExpandMode": n.ExpandMode = (TreeNodeExpandMode)Enum.Parse(typeof(TreeNodeExpandMode), a.Value, true); break;
                    default: n.Attributes[a.Name] = a.Value; break;
                }
            }
            foreach (XmlNode c in x.ChildNodes)
                if (c is XmlElement && c.Name == "Node") n.Nodes.Add(ReadNode((XmlElement)c));
            return n;
        }

        private static bool Bool(string s) { return s != null && (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "1"); }

        /// <summary>The nodes as Telerik tree XML.</summary>
        public string GetXml()
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("Tree");
                foreach (RadTreeNode n in Nodes) WriteNode(w, n);
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        private static void WriteNode(XmlWriter w, RadTreeNode n)
        {
            w.WriteStartElement("Node");
            w.WriteAttributeString("Text", n.Text);
            w.WriteAttributeString("Value", n.Value);
            if (n.Category.Length > 0) w.WriteAttributeString("Category", n.Category);
            if (n.ImageUrl.Length > 0) w.WriteAttributeString("ImageUrl", n.ImageUrl);
            if (n.NavigateUrl.Length > 0) w.WriteAttributeString("NavigateUrl", n.NavigateUrl);
            if (n.Target.Length > 0) w.WriteAttributeString("Target", n.Target);
            if (n.ToolTip.Length > 0) w.WriteAttributeString("ToolTip", n.ToolTip);
            if (n.CssClass.Length > 0) w.WriteAttributeString("CssClass", n.CssClass);
            if (n.Expanded) w.WriteAttributeString("Expanded", "True");
            if (n.Selected) w.WriteAttributeString("Selected", "True");
            if (n.Checked) w.WriteAttributeString("Checked", "True");
            if (!n.Enabled) w.WriteAttributeString("Enabled", "False");
            if (!n.Visible) w.WriteAttributeString("Visible", "False");
            if (n.ExpandMode != TreeNodeExpandMode.ClientSide) w.WriteAttributeString("ExpandMode", n.ExpandMode.ToString());
            foreach (string k in n.Attributes.Keys)
            {
                if (XmlConvert.EncodeLocalName(k) == k) w.WriteAttributeString(k, n.Attributes[k]);
            }
            foreach (RadTreeNode c in n.Nodes) WriteNode(w, c);
            w.WriteEndElement();
        }

        // ---------------- data binding (flat table with id/parent id) ----------------

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            if (DataSource == null) return;
            Nodes.Clear();
            var byId = new Dictionary<string, RadTreeNode>();
            var pending = new List<KeyValuePair<string, RadTreeNode>>();
            foreach (var row in Data.Enumerate(DataSource))
            {
                var n = new RadTreeNode
                {
                    Text = Data.Field(row, DataTextField),
                    Value = Data.Field(row, string.IsNullOrEmpty(DataValueField) ? DataFieldID : DataValueField),
                };
                if (!string.IsNullOrEmpty(DataNavigateUrlField)) n.NavigateUrl = Data.Field(row, DataNavigateUrlField);
                var id = Data.Field(row, DataFieldID);
                if (id.Length > 0) byId[id] = n;
                pending.Add(new KeyValuePair<string, RadTreeNode>(Data.Field(row, DataFieldParentID), n));
                var h = (RadTreeViewEventHandler)Events[EventNodeDataBound];
                if (h != null) h(this, new RadTreeNodeEventArgs(n));
            }
            foreach (var p in pending)
            {
                RadTreeNode parent;
                if (p.Key.Length > 0 && byId.TryGetValue(p.Key, out parent) && parent != p.Value) parent.Nodes.Add(p.Value);
                else Nodes.Add(p.Value);
            }
        }

        // ---------------- state ----------------

        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), GetXml());
        }

        protected override void LoadViewState(object savedState)
        {
            var p = savedState as Pair;
            if (p == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(p.First);
            LoadXml((string)p.Second);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            var cats = postCollection[UniqueID + "$cat"];
            if (!string.IsNullOrEmpty(cats))
            {
                foreach (var pair in cats.Split(';'))
                {
                    int eq = pair.LastIndexOf('=');
                    var catNode = eq > 0 ? FindNode(pair.Substring(0, eq)) : null;
                    if (catNode != null) catNode.Category = pair.Substring(eq + 1);
                }
            }
            var posted = postCollection[UniqueID];
            if (posted == null) return false;
            var current = SelectedNode;
            if (posted.Length == 0)
            {
                if (current != null) UnselectAllNodes();
                return false;
            }
            var node = FindNode(posted);
            if (node != null && node != current) node.Selected = true;
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        private RadTreeNode FindNode(string reference)
        {
            if (reference.StartsWith("#"))
            {
                RadTreeNodeCollection nodes = Nodes;
                RadTreeNode n = null;
                foreach (var part in reference.Substring(1).Split(':'))
                {
                    int i;
                    if (!int.TryParse(part, out i) || i < 0 || i >= nodes.Count) return null;
                    n = nodes[i];
                    nodes = n.Nodes;
                }
                return n;
            }
            return FindNodeByValue(reference);
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            RaisePostBackEvent(eventArgument);
        }

        protected virtual void RaisePostBackEvent(string eventArgument)
        {
            var parts = (eventArgument ?? string.Empty).Split(new[] { '|' }, 3);
            if (parts.Length < 2) return;
            var node = FindNode(parts[1]);
            if (node == null) return;
            switch (parts[0].ToLowerInvariant())
            {
                case "click":
                    node.Selected = true;
                    var h = (RadTreeViewEventHandler)Events[EventNodeClick];
                    if (h != null) h(this, new RadTreeNodeEventArgs(node));
                    break;
                case "expand":
                    node.Expanded = true;
                    var hx = (RadTreeViewEventHandler)Events[EventNodeExpand];
                    if (hx != null) hx(this, new RadTreeNodeEventArgs(node));
                    if (node.ExpandMode == TreeNodeExpandMode.ServerSideCallBack || node.ExpandMode == TreeNodeExpandMode.ServerSide)
                        node.ExpandMode = TreeNodeExpandMode.ClientSide;
                    break;
                case "collapse":
                    node.Expanded = false;
                    break;
                case "check":
                    node.Checked = !node.Checked;
                    var hc = (RadTreeViewEventHandler)Events[EventNodeCheck];
                    if (hc != null) hc(this, new RadTreeNodeEventArgs(node));
                    break;
                case "edit":
                    var he = (RadTreeViewEditEventHandler)Events[EventNodeEdit];
                    if (he != null) he(this, new RadTreeNodeEditEventArgs(node, parts.Length > 2 ? parts[2] : string.Empty));
                    break;
                case "menu":
                    RadMenuItem item = null;
                    var v = parts.Length > 2 ? parts[2] : string.Empty;
                    foreach (var m in _menus) { item = m.FindItemByValue(v); if (item != null) break; }
                    if (item == null) item = new RadMenuItem(v, v);
                    var hm = (RadTreeViewContextMenuEventHandler)Events[EventContextMenuItemClick];
                    if (hm != null) hm(this, new RadTreeViewContextMenuEventArgs(node, item));
                    break;
            }
        }

        // ---------------- rendering ----------------

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            foreach (var m in _menus) if (!Controls.Contains(m)) Controls.Add(m);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Shim.Register(Page);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("RadTreeView " + CssClass).Trim());
            writer.AddAttribute("data-rad", "tree");
            writer.AddAttribute("data-uid", UniqueID);
            if (Events[EventNodeClick] != null) writer.AddAttribute("data-pb", "1");
            if (AllowNodeEditing) writer.AddAttribute("data-edit", "1");
            Shim.AddClientAttr(writer, "onclicking", OnClientNodeClicking);
            Shim.AddClientAttr(writer, "onclicked", OnClientNodeClicked);
            Shim.AddClientAttr(writer, "onmenuclicking", OnClientContextMenuItemClicking);
            Shim.AddClientAttr(writer, "onediting", OnClientNodeEditing);
            Shim.AddClientAttr(writer, "onchecked", OnClientNodeChecked);
            // Only the first context menu is tied to the tree, so in this stub every node shows
            // that menu. In Telerik a node can name another menu through its ContextMenuID.
            if (_menus.Count > 0) writer.AddAttribute("data-menu", _menus[0].ClientID);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_sel");
            // The selected node's value, or its place when an earlier node has the same value.
            var selected = SelectedNode;
            writer.AddAttribute(HtmlTextWriterAttribute.Value, selected == null || FindNodeByValue(selected.Value) == selected ? SelectedValue : Path(selected));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$cat");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_cat");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, string.Empty);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            RenderNodes(writer, Nodes, true);
            foreach (var m in _menus) m.RenderControl(writer);
        }

        /// <summary>A node's place ("#0:2"), which the page posts back for it, as values may repeat.</summary>
        private static string Path(RadTreeNode n)
        {
            return (n.ParentNode == null ? "#" : Path(n.ParentNode) + ":") + n.Index;
        }

        private void RenderNodes(HtmlTextWriter writer, RadTreeNodeCollection nodes, bool visible)
        {
            if (nodes.Count == 0) return;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtUL");
            if (!visible) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (RadTreeNode n in nodes)
            {
                if (!n.Visible) continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtLI");
                writer.AddAttribute("data-v", n.Value);
                writer.AddAttribute("data-p", Path(n));
                if (n.Category.Length > 0) writer.AddAttribute("data-cat", n.Category);
                var attrs = new StringBuilder();
                foreach (string k in n.Attributes.Keys)
                    attrs.Append(Shim.JsString(k)).Append(':').Append(Shim.JsString(n.Attributes[k])).Append(',');
                if (attrs.Length > 0) writer.AddAttribute("data-attrs", "{" + attrs.ToString().TrimEnd(',') + "}");
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                bool expandable = n.Nodes.Count > 0 || n.ExpandMode == TreeNodeExpandMode.ServerSideCallBack || n.ExpandMode == TreeNodeExpandMode.ServerSide;
                writer.AddAttribute(HtmlTextWriterAttribute.Class, expandable ? (n.Expanded ? "rtMinus" : "rtPlus") : "rtSp");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                if (expandable) writer.Write(n.Expanded ? "&#9662;" : "&#9656;");
                writer.RenderEndTag();
                if (n.ImageUrl.Length > 0)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(n.ImageUrl));
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtImg");
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }
                if (CheckBoxes)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtChk");
                    if (n.Checked) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                    writer.RenderBeginTag(HtmlTextWriterTag.Input);
                    writer.RenderEndTag();
                }
                writer.AddAttribute(HtmlTextWriterAttribute.Class, ("rtIn" + (n.Selected ? " rtSelected" : string.Empty) + (n.Enabled ? string.Empty : " rtDisabled") + " " + n.CssClass).Trim());
                writer.AddAttribute(HtmlTextWriterAttribute.Href, n.NavigateUrl.Length > 0 ? ResolveClientUrl(n.NavigateUrl) : "#");
                if (n.Target.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Target, n.Target);
                if (n.ToolTip.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Title, n.ToolTip);
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(n.Text);
                writer.RenderEndTag();
                RenderNodes(writer, n.Nodes, n.Expanded);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
