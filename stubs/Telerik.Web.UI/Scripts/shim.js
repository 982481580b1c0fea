// Stand-in for Telerik's client-side API: a small shim over the plain HTML the stand-in controls
// render (elements marked data-rad="..."). $find(id) returns a wrapper with the getters/setters the
// portal's page scripts call; radalert/radconfirm/radopen/GetRadWindow work as in Telerik. The AJAX
// manager's request is a full postback: the windows open when it leaves the page are opened again. A
// CustomValidator that names no control runs its client function, which Mono's validation skips. A grid
// row's double-click raises the grid's OnRowDblClick.
(function (w, d) {
  if (w.RadShim) return;
  function el(id) { return typeof id === 'string' ? d.getElementById(id) : id; }
  function fn(name) { if (!name) return null; var f = w; var p = name.split('.'); for (var i = 0; i < p.length && f; i++) f = f[p[i]]; return typeof f === 'function' ? f : null; }
  function post(uid, arg) { if (typeof w.__doPostBack === 'function') w.__doPostBack(uid, arg); }
  function args(o) {
    var a = { _cancel: false, set_cancel: function (v) { this._cancel = v; }, get_cancel: function () { return this._cancel; } };
    for (var k in o) a[k] = o[k];
    return a;
  }
  function raise(e, attr, sender, a) { var f = fn(e.getAttribute('data-' + attr)); if (f) f(sender, a); return a; }
  function closest(e, sel) { while (e && e.nodeType === 1) { if (e.matches(sel)) return e; e = e.parentNode; } return null; }

  // ---------- tree ----------
  function nodeOf(li, tree) {
    if (!li) return null;
    var a = li.querySelector(':scope > a.rtIn');
    return {
      _li: li,
      get_value: function () { return li.getAttribute('data-v'); },
      get_text: function () { return a ? a.textContent : ''; },
      set_text: function (t) { if (a) a.textContent = t; },
      get_category: function () { return li.getAttribute('data-cat') || ''; },
      // Kept in li@data-cat and in the tree's "<UniqueID>$cat" field ("value=category;..."), which the server applies on the next post.
      set_category: function (c) {
        c = c == null ? '' : String(c); li.setAttribute('data-cat', c);
        var f = tree._e.querySelector(':scope > input[name$="$cat"]'); if (!f) return;
        var v = this.get_value(), r = f.value ? f.value.split(';').filter(function (p) { return p.substring(0, p.lastIndexOf('=')) !== v; }) : [];
        r.push(v + '=' + c); f.value = r.join(';');
      },
      get_checked: function () { var c = li.querySelector(':scope > input.rtChk'); return !!(c && c.checked); },
      get_attributes: function () { var o = JSON.parse(li.getAttribute('data-attrs') || '{}'); return { getAttribute: function (k) { return o[k]; }, get_count: function () { return Object.keys(o).length; } }; },
      get_level: function () { var n = 0, p = li.parentNode; while (p && p !== tree._e) { if (p.tagName === 'LI') n++; p = p.parentNode; } return n; },
      get_parent: function () { var p = li.parentNode && li.parentNode.parentNode; return p && p.tagName === 'LI' ? nodeOf(p, tree) : tree; },
      get_nodes: function () { var r = []; li.querySelectorAll(':scope > ul > li').forEach(function (c) { r.push(nodeOf(c, tree)); }); return list(r); },
      get_selected: function () { return a && a.classList.contains('rtSelected'); },
      get_expanded: function () { var u = li.querySelector(':scope > ul'); return !!u && u.style.display !== 'none'; },
      get_treeView: function () { return tree; },
      get_element: function () { return li; },
      get_textElement: function () { return a; },
      set_selected: function (v) { if (v) tree._select(li); else if (a) { a.classList.remove('rtSelected'); tree._hidden().value = ''; } },
      select: function () { tree._select(li); },
      unselect: function () { this.set_selected(false); },
      expand: function () { var u = li.querySelector(':scope > ul'); if (u) u.style.display = ''; },
      collapse: function () { var u = li.querySelector(':scope > ul'); if (u) u.style.display = 'none'; },
      toggle: function () { if (this.get_expanded()) this.collapse(); else this.expand(); },
      startEdit: function () {
        var t = w.prompt('', this.get_text());
        if (t !== null && t !== this.get_text()) post(tree._e.getAttribute('data-uid'), 'edit|' + this.get_value() + '|' + t);
      },
      get_contextMenu: function () { return tree.get_contextMenus()[0]; },
      scrollIntoView: function () { if (a) a.scrollIntoView(); }
    };
  }
  function list(arr) {
    return { _a: arr, get_count: function () { return arr.length; }, getNode: function (i) { return arr[i]; }, getItem: function (i) { return arr[i]; }, toArray: function () { return arr; }, forEach: function (f) { arr.forEach(f); } };
  }
  function tree(e) {
    var t = {
      _e: e,
      _hidden: function () { return e.querySelector(':scope > input[type=hidden]'); },
      _select: function (li) {
        e.querySelectorAll('a.rtSelected').forEach(function (x) { x.classList.remove('rtSelected'); });
        var a = li.querySelector(':scope > a.rtIn'); if (a) a.classList.add('rtSelected');
        var first = e.querySelector('li.rtLI[data-v="' + CSS.escape(li.getAttribute('data-v')) + '"]');
        t._hidden().value = first === li ? li.getAttribute('data-v') : li.getAttribute('data-p');
      },
      get_id: function () { return e.id; },
      get_element: function () { return e; },
      get_selectedNode: function () { var a = e.querySelector('a.rtSelected'); return a ? nodeOf(a.parentNode, t) : null; },
      get_selectedNodes: function () { var n = t.get_selectedNode(); return n ? [n] : []; },
      findNodeByValue: function (v) { var r = null; e.querySelectorAll('li.rtLI').forEach(function (li) { if (!r && li.getAttribute('data-v') === String(v)) r = nodeOf(li, t); }); return r; },
      findNodeByText: function (v) { var r = null; e.querySelectorAll('li.rtLI').forEach(function (li) { var n = nodeOf(li, t); if (!r && n.get_text() === v) r = n; }); return r; },
      get_allNodes: function () { var r = []; e.querySelectorAll('li.rtLI').forEach(function (li) { r.push(nodeOf(li, t)); }); return r; },
      get_nodes: function () { var r = []; e.querySelectorAll(':scope > ul > li').forEach(function (li) { r.push(nodeOf(li, t)); }); return list(r); },
      unselectAllNodes: function () { e.querySelectorAll('a.rtSelected').forEach(function (x) { x.classList.remove('rtSelected'); }); t._hidden().value = ''; },
      get_contextMenus: function () { var m = e.getAttribute('data-menu'); return m ? [menu(el(m))] : []; },
      trackChanges: function () { }, commitChanges: function () { },
      set_enabled: function (v) { e.style.pointerEvents = v ? '' : 'none'; e.style.opacity = v ? '' : '0.5'; }
    };
    return t;
  }
  function menu(e) {
    return { get_element: function () { return e; }, findItemByValue: function (v) { var li = e.querySelector('li[data-v="' + v + '"]'); return li ? item(li) : null; }, hide: function () { e.style.display = 'none'; } };
  }
  function item(li) {
    return { get_value: function () { return li.getAttribute('data-v'); }, get_text: function () { return li.textContent; }, set_visible: function (v) { li.style.display = v ? '' : 'none'; }, set_enabled: function (v) { li.style.opacity = v ? '' : '0.5'; } };
  }
  // A grid row's double-click raises its OnRowDblClick with the row (getDataKeyValue...) as the arguments.
  d.addEventListener('dblclick', function (ev) {
    var tr = ev.target.closest ? ev.target.closest('[data-rad=grid] tbody > tr[data-idx]') : null;
    var e = tr && closest(tr, '[data-rad=grid]');
    if (e) { var g = grid(e); raise(e, 'ondblclick', g, g._row(tr)); }
  });
  d.addEventListener('click', function (ev) {
    var open = d.querySelectorAll('.rtvContextMenu'); open.forEach(function (m) { if (!m.contains(ev.target)) m.style.display = 'none'; });
    // A node checkbox: OnClientNodeChecked (it may set_category), then the post "check|<value>" keeps the checked state.
    var cb = ev.target.closest ? ev.target.closest('.RadTreeView input.rtChk') : null;
    if (cb) {
      var ce = closest(cb, '[data-rad=tree]'); if (!ce) return;
      var ct = tree(ce), cn = nodeOf(cb.parentNode, ct);
      raise(ce, 'onchecked', ct, args({ get_node: function () { return cn; }, get_domEvent: function () { return ev; } }));
      post(ce.getAttribute('data-uid'), 'check|' + cn.get_value());
      return;
    }
    var a = ev.target.closest ? ev.target.closest('.RadTreeView a.rtIn, .RadTreeView span.rtPlus, .RadTreeView span.rtMinus, .rtvContextMenu a') : null;
    if (!a) return;
    var e = closest(a, '[data-rad=tree]'); if (!e) return;
    var t = tree(e);
    if (a.parentNode.classList.contains('rtvContextMenu') || closest(a, '.rtvContextMenu')) {
      ev.preventDefault();
      var m = closest(a, '.rtvContextMenu'); m.style.display = 'none';
      var node = nodeOf(d.getElementById(m.getAttribute('data-node')) || m._node, t), mi = item(a.parentNode);
      var r = raise(e, 'onmenuclicking', t, args({ get_node: function () { return node; }, get_menuItem: function () { return mi; }, get_domEvent: function () { return ev; } }));
      if (!r._cancel) post(e.getAttribute('data-uid'), 'menu|' + node.get_value() + '|' + mi.get_value());
      return;
    }
    var li = a.parentNode, n = nodeOf(li, t);
    if (a.tagName === 'SPAN') {
      var u = li.querySelector(':scope > ul');
      if (u) { var show = u.style.display === 'none'; u.style.display = show ? '' : 'none'; a.className = show ? 'rtMinus' : 'rtPlus'; a.innerHTML = show ? '&#9662;' : '&#9656;'; }
      else post(e.getAttribute('data-uid'), 'expand|' + (li.getAttribute('data-p') || n.get_value()));
      return;
    }
    if (a.getAttribute('href') === '#') ev.preventDefault();
    if (a.classList.contains('rtDisabled')) return;
    var ra = raise(e, 'onclicking', t, args({ get_node: function () { return n; }, get_domEvent: function () { return ev; } }));
    if (ra._cancel) return;
    t._select(li);
    raise(e, 'onclicked', t, args({ get_node: function () { return n; }, get_domEvent: function () { return ev; } }));
    if (e.getAttribute('data-pb') === '1') post(e.getAttribute('data-uid'), 'click|' + (li.getAttribute('data-p') || n.get_value()));
  });
  d.addEventListener('contextmenu', function (ev) {
    var a = ev.target.closest ? ev.target.closest('.RadTreeView a.rtIn') : null; if (!a) return;
    var e = closest(a, '[data-rad=tree]'); var mid = e && e.getAttribute('data-menu'); if (!mid) return;
    ev.preventDefault();
    var m = el(mid); m._node = a.parentNode;
    m.style.display = 'block'; m.style.position = 'fixed'; m.style.left = ev.clientX + 'px'; m.style.top = ev.clientY + 'px';
    m.style.background = '#fff'; m.style.border = '1px solid #999'; m.style.listStyle = 'none'; m.style.padding = '2px'; m.style.zIndex = 3000;
  });

  // ---------- combo ----------
  function combo(e) {
    var sel = el(e.id + '_Select'), input = el(e.id + '_Input'), val = el(e.id + '_Value'), dd = el(e.id + '_DropDown');
    function items() {
      var r = [];
      if (sel) for (var i = 0; i < sel.options.length; i++) r.push(comboItem(c, sel.options[i], i));
      else if (dd) dd.querySelectorAll(':scope > .rcbItem').forEach(function (x, i) { r.push(comboItem(c, x, i)); });
      return r;
    }
    var c = {
      _e: e,
      get_id: function () { return e.id; },
      get_element: function () { return e; },
      get_value: function () { return sel ? sel.value : (val ? val.value : ''); },
      set_value: function (v) { if (sel) sel.value = v; else if (val) val.value = v; },
      get_text: function () { return sel ? (sel.selectedIndex >= 0 ? sel.options[sel.selectedIndex].text : '') : (input ? input.value : ''); },
      set_text: function (t) { if (input) input.value = t; if (sel) { for (var i = 0; i < sel.options.length; i++) if (sel.options[i].text === t) sel.selectedIndex = i; } },
      get_selectedIndex: function () { return sel ? sel.selectedIndex : -1; },
      get_selectedItem: function () { return sel && sel.selectedIndex >= 0 ? comboItem(c, sel.options[sel.selectedIndex], sel.selectedIndex) : (items()[0] || null); },
      get_items: function () { return list(items()); },
      findItemByValue: function (v) { var r = null; items().forEach(function (i) { if (!r && i.get_value() === String(v)) r = i; }); return r; },
      findItemByText: function (v) { var r = null; items().forEach(function (i) { if (!r && i.get_text() === v) r = i; }); return r; },
      set_enabled: function (v) { [sel, input].forEach(function (x) { if (x) x.disabled = !v; }); },
      get_enabled: function () { var x = sel || input; return x ? !x.disabled : true; },
      enable: function () { c.set_enabled(true); }, disable: function () { c.set_enabled(false); },
      showDropDown: function () { if (dd) dd.style.display = 'block'; },
      hideDropDown: function () { if (dd) dd.style.display = 'none'; },
      toggleDropDown: function () { if (dd) dd.style.display = dd.style.display === 'none' ? 'block' : 'none'; },
      clearSelection: function () { if (sel) sel.selectedIndex = -1; if (input) input.value = ''; if (val) val.value = ''; },
      clearItems: function () { if (sel) sel.innerHTML = ''; },
      trackChanges: function () { }, commitChanges: function () { },
      attachDropDown: function () { }, get_dropDownElement: function () { return dd; },
      get_inputDomElement: function () { return input; },
      _changed: function () {
        if (input && sel) input.value = c.get_text();
        var it = c.get_selectedItem();
        raise(e, 'onchanged', c, args({ get_item: function () { return it; }, get_domEvent: function () { return null; } }));
        if (e.getAttribute('data-pb') === '1') post(e.getAttribute('data-uid'), '');
      }
    };
    return c;
  }
  function comboItem(c, x, i) {
    var isOpt = x.tagName === 'OPTION';
    return {
      get_value: function () { return isOpt ? x.value : x.getAttribute('data-v'); },
      get_text: function () { return isOpt ? x.text : c.get_text(); },
      set_text: function (t) { if (isOpt) x.text = t; else c.set_text(t); },
      set_value: function (v) { if (isOpt) x.value = v; else x.setAttribute('data-v', v); },
      get_index: function () { return i; },
      get_comboBox: function () { return c; },
      get_element: function () { return x; },
      select: function () { if (isOpt) { x.selected = true; c._changed(); } },
      set_selected: function (v) { if (isOpt) x.selected = v; },
      get_selected: function () { return isOpt ? x.selected : true; },
      set_enabled: function (v) { if (isOpt) x.disabled = !v; },
      set_visible: function (v) { x.style.display = v ? '' : 'none'; },
      get_attributes: function () { return { getAttribute: function (k) { return x.getAttribute(k); } }; }
    };
  }

  // ---------- toolbar ----------
  function toolbar(e) {
    function wrap(a) {
      if (!a) return null;
      return {
        get_value: function () { return a.getAttribute('data-v'); },
        get_text: function () { var s = a.querySelector('.rtbText'); return s ? s.textContent : ''; },
        set_text: function (t) { var s = a.querySelector('.rtbText'); if (s) s.textContent = t; },
        get_commandName: function () { return a.getAttribute('data-cmd') || ''; },
        get_index: function () { var p = a.getAttribute('data-idx').split(':'); return parseInt(p[p.length - 1], 10); },
        get_toolBar: function () { return tb; },
        get_element: function () { return a.parentNode; },
        get_isChecked: function () { return a.classList.contains('rtbChecked'); },
        get_checked: function () { return a.classList.contains('rtbChecked'); },
        set_checked: function (v) { a.classList.toggle('rtbChecked', !!v); },
        set_enabled: function (v) { if (v) a.removeAttribute('data-disabled'); else a.setAttribute('data-disabled', '1'); a.style.opacity = v ? '' : '0.5'; },
        get_enabled: function () { return a.getAttribute('data-disabled') !== '1'; },
        enable: function () { this.set_enabled(true); }, disable: function () { this.set_enabled(false); },
        set_visible: function (v) { a.parentNode.style.display = v ? '' : 'none'; },
        get_visible: function () { return a.parentNode.style.display !== 'none'; },
        show: function () { this.set_visible(true); }, hide: function () { this.set_visible(false); },
        set_imageUrl: function (u) { var i = a.querySelector('img'); if (i) i.src = u; },
        click: function () { RadShim.tbClick(a); },
        get_attributes: function () { return { getAttribute: function (k) { return a.getAttribute(k); } }; }
      };
    }
    var tb = {
      _wrap: wrap,
      get_id: function () { return e.id; },
      get_element: function () { return e; },
      findItemByValue: function (v) { var r = null; e.querySelectorAll('a[data-idx]').forEach(function (a) { if (!r && a.getAttribute('data-v') === String(v)) r = wrap(a); }); return r; },
      findItemByText: function (v) { var r = null; e.querySelectorAll('a[data-idx]').forEach(function (a) { var x = wrap(a); if (!r && x.get_text() === v) r = x; }); return r; },
      get_items: function () { var r = []; e.querySelectorAll(':scope > ul > li > a[data-idx]').forEach(function (a) { r.push(wrap(a)); }); return list(r); },
      get_allItems: function () { var r = []; e.querySelectorAll('a[data-idx]').forEach(function (a) { r.push(wrap(a)); }); return r; },
      set_enabled: function (v) { e.querySelectorAll('a[data-idx]').forEach(function (a) { wrap(a).set_enabled(v); }); },
      trackChanges: function () { }, commitChanges: function () { }
    };
    return tb;
  }

  // ---------- windows ----------
  var openWins = [];
  function win(e) {
    if (e._rw) return e._rw;
    var box = null, frame = null, title = e.getAttribute('data-title') || '', url = e.getAttribute('data-url') || '', arg = null;
    var rw = {
      _e: e,
      get_id: function () { return e.id; },
      get_name: function () { return e.id; },
      get_element: function () { return box || e; },
      get_navigateUrl: function () { return url; },
      setUrl: function (u) { url = u; if (frame) frame.src = u; },
      set_navigateUrl: function (u) { rw.setUrl(u); },
      set_title: function (t) { title = t; if (box) box.querySelector('.rwTitle').textContent = t; },
      get_title: function () { return title; },
      setSize: function (wd, ht) { e.setAttribute('data-width', wd + 'px'); e.setAttribute('data-height', ht + 'px'); if (box) { box.style.width = wd + 'px'; frame.style.height = (ht - 30) + 'px'; } },
      set_width: function (v) { e.setAttribute('data-width', v + 'px'); }, set_height: function (v) { e.setAttribute('data-height', v + 'px'); },
      center: function () { }, maximize: function () { }, restore: function () { }, autoSize: function () { }, moveTo: function () { },
      set_modal: function () { }, set_visibleStatusbar: function () { }, set_behaviors: function () { }, set_status: function () { },
      isVisible: function () { return !!box && box.style.display !== 'none'; },
      isClosed: function () { return !rw.isVisible(); },
      get_contentFrame: function () { return frame; },
      get_argument: function () { return arg; },
      set_argument: function (a) { arg = a; },
      BrowserWindow: w,
      add_close: function (f) { (rw._close = rw._close || []).push(f); },
      remove_close: function (f) { rw._close = (rw._close || []).filter(function (x) { return x !== f; }); },
      show: function () {
        if (!box) {
          box = d.createElement('div');
          box.className = 'RadWindow rwShown';
          box.id = e.id + '_wnd';
          box.style.cssText = 'position:fixed;left:50%;top:40px;transform:translateX(-50%);background:#fff;border:1px solid #666;z-index:2000;box-shadow:0 2px 8px #888;';
          box.style.width = e.getAttribute('data-width') || '600px';
          var bar = d.createElement('div');
          bar.style.cssText = 'background:#ddd;padding:4px;display:flex;justify-content:space-between';
          var tt = d.createElement('span'); tt.className = 'rwTitle'; tt.textContent = title; bar.appendChild(tt);
          var x = d.createElement('a'); x.href = '#'; x.className = 'rwCloseButton'; x.textContent = '\u00d7'; x.onclick = function () { rw.close(); return false; }; bar.appendChild(x);
          box.appendChild(bar);
          if (e.getAttribute('data-inline') === '1') { while (e.firstChild) box.appendChild(e.firstChild); }
          else {
            frame = d.createElement('iframe');
            frame.name = e.id; frame.style.cssText = 'width:100%;border:0;display:block';
            frame.style.height = (parseInt(e.getAttribute('data-height') || '400', 10) - 30) + 'px';
            frame.radWindow = rw;
            box.appendChild(frame);
          }
          (e.closest('form') || d.body).appendChild(box);
          if (frame) frame.addEventListener('load', function () { try { frame.contentWindow.radWindow = rw; } catch (x) { } raise(e, 'onpageload', rw, args({})); });
        }
        if (frame && (!frame.getAttribute('src') || frame.getAttribute('src') !== url)) frame.src = url;
        box.style.display = 'block';
        if (openWins.indexOf(rw) < 0) openWins.push(rw);
        raise(e, 'onshow', rw, args({}));
        return rw;
      },
      close: function (a) {
        if (!box || box.style.display === 'none') return;
        var b = raise(e, 'onbeforeclose', rw, args({ get_argument: function () { return a; } }));
        if (b._cancel) return;
        arg = a === undefined ? null : a;
        box.style.display = 'none';
        openWins.splice(openWins.indexOf(rw), 1);
        var ca = args({ get_argument: function () { return arg; } });
        raise(e, 'onclose', rw, ca);
        (rw._close || []).forEach(function (f) { f(rw, ca); });
        if (frame) { frame.src = 'about:blank'; frame.removeAttribute('src'); }
      },
      hide: function () { if (box) box.style.display = 'none'; }
    };
    e._rw = rw;
    return rw;
  }

  // ---------- simple inputs, ajax manager, others ----------
  function input(e) {
    return {
      get_id: function () { return e.id; },
      get_element: function () { return e; },
      get_value: function () { return e.type === 'checkbox' || e.type === 'radio' ? e.checked : e.value; },
      set_value: function (v) { e.value = v; },
      get_textBoxValue: function () { return e.value; },
      get_displayValue: function () { return e.value; },
      get_editValue: function () { return e.value; },
      get_text: function () { return e.value; },
      set_text: function (v) { e.value = v; },
      clear: function () { e.value = ''; },
      focus: function () { e.focus(); },
      set_enabled: function (v) { e.disabled = !v; },
      get_enabled: function () { return !e.disabled; },
      enable: function () { e.disabled = false; }, disable: function () { e.disabled = true; },
      get_checked: function () { return !!e.checked; },
      set_checked: function (v) { e.checked = !!v; },
      set_readOnly: function (v) { e.readOnly = v; },
      get_selectedDate: function () { return e.value ? new Date(e.value) : null; },
      set_selectedDate: function (dt) { e.value = dt ? dt.toISOString().substring(0, 10) : ''; },
      get_dateInput: function () { return this; },
      get_html: function () { return e.value; }, set_html: function (v) { e.value = v; }
    };
  }
  // The AJAX manager's request is a full postback here: the windows open when the page goes are opened again after it, as they stay open in Telerik.
  var keepWins = false;
  w.addEventListener('pagehide', function () {
    if (keepWins) sessionStorage.setItem('RadShim.wins', JSON.stringify({ page: location.pathname, wins: openWins.map(function (x) { return [x.get_id(), x.get_navigateUrl()]; }) }));
  });
  function ajax(e) {
    var uid = e.getAttribute('data-uid');
    return {
      get_id: function () { return e.id; },
      ajaxRequest: function (a) { keepWins = true; post(uid, a === undefined || a === null ? '' : String(a)); },
      ajaxRequestWithTarget: function (target, a) { post(target, a === undefined || a === null ? '' : String(a)); },
      set_enableAJAX: function () { }, get_enableAJAX: function () { return false; }
    };
  }
  function grid(e) {
    function row(tr) {
      var keys = JSON.parse(tr.getAttribute('data-keys') || '{}');
      return {
        getDataKeyValue: function (k) { return keys[k]; },
        get_itemIndex: function () { return parseInt(tr.getAttribute('data-idx'), 10); },
        get_itemIndexHierarchical: function () { return tr.getAttribute('data-idx'); },
        get_element: function () { return tr; },
        get_selected: function () { var c = tr.querySelector('input.rgSelect'); return !!(c && c.checked); },
        set_selected: function (v) { var c = tr.querySelector('input.rgSelect'); if (c) c.checked = !!v; tr.classList.toggle('rgSelectedRow', !!v); },
        get_cell: function (name) { return null; }
      };
    }
    var g = {
      get_id: function () { return e.id; },
      get_element: function () { return e; },
      get_masterTableView: function () { return g; },
      get_dataItems: function () { var r = []; e.querySelectorAll('tbody > tr[data-idx]').forEach(function (tr) { r.push(row(tr)); }); return r; },
      get_selectedItems: function () { return g.get_dataItems().filter(function (r) { return r.get_selected(); }); },
      selectItem: function (i) { var r = g.get_dataItems()[i]; if (r) r.set_selected(true); },
      clearSelectedItems: function () { g.get_dataItems().forEach(function (r) { r.set_selected(false); }); },
      rebind: function () { post(e.getAttribute('data-uid'), 'Cmd|RebindGrid|-1|'); },
      fireCommand: function (cmd, a) { post(e.getAttribute('data-uid'), 'Cmd|' + cmd + '|-1|' + (a || '')); },
      get_pageSize: function () { return 0; },
      _row: row
    };
    return g;
  }
  function tabstrip(e) {
    return {
      get_id: function () { return e.id; },
      get_selectedIndex: function () { return parseInt(e.querySelector('input').value, 10); },
      findTabByValue: function () { return null; }
    };
  }

  function listbox(e) {
    var s = el(e.id + '_select'), lb = input(s || e);
    lb.get_items = function () { var r = []; if (s) for (var i = 0; i < s.options.length; i++) r.push(comboItem(lb, s.options[i], i)); return list(r); };
    return lb;
  }

  var makers = { tree: tree, combo: combo, toolbar: toolbar, window: win, input: input, ajax: ajax, grid: grid, tabstrip: tabstrip, listbox: listbox };
  function find(id) {
    var e = el(id);
    if (!e) return null;
    var k = e.getAttribute('data-rad');
    if (!k) { var w2 = e.id && el(e.id + '_wnd'); return w2 ? find(w2) : null; }
    if (k === 'windowmanager') return windowManager(e);
    return makers[k] ? makers[k](e) : null;
  }
  function windowManager(e) {
    return {
      open: function (url, name) { return w.radopen(url, name); },
      getWindowByName: function (n) { var x = el(n); return x ? win(x) : null; },
      getActiveWindow: function () { return openWins[openWins.length - 1] || null; },
      get_windows: function () { return openWins.slice(); },
      closeAll: function () { openWins.slice().forEach(function (x) { x.close(); }); }
    };
  }

  var RadShim = w.RadShim = {
    find: find,
    tbClick: function (a) {
      var e = closest(a, '[data-rad=toolbar]'); if (!e) return false;
      if (a.getAttribute('data-disabled') === '1') return false;
      var tb = toolbar(e), it = tb._wrap(a);
      var g = closest(a, 'ul.rtbGroup'); if (g) g.style.display = 'none';
      var r = raise(e, 'onclicking', tb, args({ get_item: function () { return it; }, get_domEvent: function () { return null; } }));
      if (r._cancel) return false;
      raise(e, 'onclicked', tb, args({ get_item: function () { return it; } }));
      if (a.getAttribute('data-pb') === '0') return a.getAttribute('href') !== '#';
      if (a.getAttribute('data-cv') !== '0' && typeof w.Page_ClientValidate === 'function' && !w.Page_ClientValidate(a.getAttribute('data-vg') || '')) return false;
      post(e.getAttribute('data-uid'), a.getAttribute('data-idx'));
      return false;
    },
    tbToggle: function (a) {
      var li = a.parentNode, u = li.querySelector(':scope > ul.rtbGroup');
      if (u) u.style.display = u.style.display === 'none' ? 'block' : 'none';
      return false;
    },
    comboToggle: function (i) { var e = closest(i, '[data-rad=combo]'); if (e) combo(e).toggleDropDown(); },
    comboChanged: function (s) { var e = closest(s, '[data-rad=combo]'); if (e) combo(e)._changed(); },
    gridSelectAll: function (c) { var e = closest(c, '[data-rad=grid]'); e.querySelectorAll('input.rgSelect').forEach(function (x) { x.checked = c.checked; }); },
    lbTransfer: function (uid, dir, selectId, all) {
      var s = el(selectId), idx = [];
      if (!s) return;
      for (var i = 0; i < s.options.length; i++) if (all || s.options[i].selected) idx.push(s.options[i].value);
      if (idx.length) post(uid, 'transfer|' + dir + '|' + (all ? 'all' : idx.join(',')));
    },
    tabClick: function (a) {
      var e = closest(a, '[data-rad=tabstrip]'), i = a.getAttribute('data-idx');
      e.querySelector('input').value = i;
      e.querySelectorAll('a.rtsLink').forEach(function (x) { x.classList.toggle('rtsSelected', x === a); x.style.fontWeight = x === a ? 'bold' : ''; });
      var mp = el(e.getAttribute('data-mp'));
      if (mp) {
        mp.querySelector(':scope > input').value = i;
        var views = mp.querySelectorAll(':scope > .rmpView');
        views.forEach(function (v, k) { v.style.display = String(k) === i ? '' : 'none'; });
      }
      raise(e, 'onselected', tabstrip(e), args({ get_tab: function () { return { get_index: function () { return parseInt(i, 10); }, get_text: function () { return a.textContent; } }; } }));
      if (e.getAttribute('data-pb') === '1') post(e.getAttribute('data-uid'), i);
      return false;
    }
  };

  if (!w.$find) w.$find = find;
  if (!w.$get) w.$get = function (id) { return el(id); };
  w.radopen = function (url, name) {
    var e = name ? el(name) : null;
    if (!e || e.getAttribute('data-rad') !== 'window') {
      e = d.createElement('div'); e.id = name || ('rw' + Date.now()); e.setAttribute('data-rad', 'window'); e.style.display = 'none';
      var m = d.querySelector('[data-rad=windowmanager]'); if (m) ['onclose', 'onshow', 'onpageload', 'width', 'height'].forEach(function (k) { var v = m.getAttribute('data-' + k); if (v) e.setAttribute('data-' + k, v); });
      (d.forms[0] || d.body).appendChild(e);
    }
    var rw = win(e); if (url) rw.setUrl(url); return rw.show();
  };
  w.radalert = function (text, wd, ht, title, cb) { w.alert(String(text).replace(/<br\s*\/?>/gi, '\n').replace(/<[^>]*>/g, '')); if (typeof cb === 'function') cb(); };
  w.radconfirm = function (text, cb) { var r = w.confirm(String(text).replace(/<[^>]*>/g, '')); if (typeof cb === 'function') cb(r); return r; };
  w.radprompt = function (text, cb, wd, ht, caller, title, def) { var r = w.prompt(String(text), def || ''); if (typeof cb === 'function') cb(r); return r; };
  if (!w.GetRadWindow) w.GetRadWindow = function () { if (w.radWindow) return w.radWindow; if (w.frameElement && w.frameElement.radWindow) return w.frameElement.radWindow; return null; };
  if (!w.GetRadWindowManager) w.GetRadWindowManager = function () { var m = d.querySelector('[data-rad=windowmanager]'); return m ? windowManager(m) : windowManager(d.body); };
  if (!w.Sys) w.Sys = { Application: { add_load: function (f) { if (d.readyState === 'complete') setTimeout(function () { f(); }, 0); else w.addEventListener('load', function () { f(); }); }, remove_load: function () { } } };

  // On load: template combos show the text of the selected node of the tree they hold; windows marked VisibleOnPageLoad open.
  w.addEventListener('DOMContentLoaded', function () {
    // An asp:ScriptManager's ASP.NET AJAX replaces $find with its own, which knows none of these controls.
    if (w.$find !== find) { var ajaxFind = w.$find; w.$find = function (id) { return find(id) || ajaxFind.apply(w, arguments); }; }
    d.querySelectorAll('[data-rad=combo]').forEach(function (e) {
      var input = el(e.id + '_Input'), dd = el(e.id + '_DropDown');
      if (!dd || !input || input.value) return;
      var a = dd.querySelector('.RadTreeView a.rtSelected'); if (a) input.value = a.textContent;
    });
    // Mono's client validation passes a CustomValidator that names no control without running its client
    // function, which ASP.NET runs: such a validator names itself and runs its function.
    (w.Page_Validators || []).forEach(function (v) {
      if (v.controltovalidate || !v.clientvalidationfunction) return;
      v.controltovalidate = v.id;
      v.evaluationfunction = function (vo) { var a = { Value: '', IsValid: true }; fn(vo.clientvalidationfunction)(vo, a); return a.IsValid; };
    });
    d.querySelectorAll('[data-rad=window][data-show="1"]').forEach(function (e) { win(e).show(); });
    var kept = JSON.parse(sessionStorage.getItem('RadShim.wins') || 'null'); sessionStorage.removeItem('RadShim.wins');
    if (kept && kept.page === location.pathname) kept.wins.forEach(function (x) { w.radopen(x[1], x[0]); });
  });
})(window, document);
