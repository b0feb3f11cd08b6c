// CommonWeb pages: form posts to the actions, trees, tables and forms in plain script
var site = {
    base: '/CommonWeb/',

    encode: function (data) {
        var parts = [];
        for (var k in data) {
            var v = data[k];
            if (v !== null && typeof v === 'object') v = JSON.stringify(v);
            parts.push(encodeURIComponent(k) + '=' + encodeURIComponent(v === undefined || v === null ? '' : v));
        }
        return parts.join('&');
    },

    // POST form fields to Controller/Action; cb gets the parsed answer. A flag other than Success is shown.
    // done (optional) is called after any answer.
    post: function (action, data, cb, done) {
        var x = new XMLHttpRequest();
        x.open('POST', site.base + action);
        x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded; charset=UTF-8');
        x.onload = function () {
            if (done) done();
            var r = x.responseText;
            try { r = JSON.parse(r); } catch (e) { }
            if (x.status !== 200) { site.msg('错误 ' + x.status); return; }
            if (r && r.flag && r.flag !== 'Success') { site.msg(r.msg); return; }
            if (cb) cb(r);
        };
        x.send(site.encode(data || {}));
    },

    get: function (action, cb) {
        var x = new XMLHttpRequest();
        x.open('GET', site.base + action);
        x.onload = function () { cb(JSON.parse(x.responseText)); };
        x.send();
    },

    msg: function (text) {
        var el = document.getElementById('msg');
        if (el) el.textContent = text; else alert(text);
    },

    // bootstrap-table style paging query (form key "query")
    query: function (search, limit) {
        return JSON.stringify({ limit: limit || 100, offset: 0, search: search || '' });
    },

    esc: function (s) {
        return String(s === undefined || s === null ? '' : s).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/"/g, '&quot;');
    },

    // tree of TreeNode {id,text,type,children}; onclick(node); checks: show check boxes (class "chk", value id)
    tree: function (el, root, onclick, checks) {
        el.innerHTML = '';
        var ul = document.createElement('ul');
        (function add(parent, node) {
            var li = document.createElement('li');
            if (checks && node.id !== 0) {
                var cb = document.createElement('input');
                cb.type = 'checkbox'; cb.className = 'chk'; cb.value = node.id;
                li.appendChild(cb);
            }
            var a = document.createElement('a');
            a.href = 'javascript:void(0)';
            a.textContent = node.text + (node.type && node.type !== 'default' ? ' [' + node.type + ']' : '') + ' #' + node.id;
            a.onclick = function () { if (onclick) onclick(node); };
            li.appendChild(a);
            if (node.children && node.children.length) {
                var sub = document.createElement('ul');
                node.children.forEach(function (c) { add(sub, c); });
                li.appendChild(sub);
            }
            parent.appendChild(li);
        })(ul, root);
        el.appendChild(ul);
    },

    checked: function (el) {
        return Array.prototype.map.call(el.querySelectorAll('input.chk:checked'), function (c) { return parseInt(c.value, 10); });
    },

    setChecked: function (el, ids) {
        Array.prototype.forEach.call(el.querySelectorAll('input.chk'), function (c) { c.checked = ids.indexOf(parseInt(c.value, 10)) >= 0; });
    },

    // table of rows with the given columns; a check box per row (value id); onclick(row)
    table: function (el, rows, cols, onclick) {
        var h = '<table border="1" cellspacing="0" cellpadding="3"><tr><th></th>';
        cols.forEach(function (c) { h += '<th>' + site.esc(c) + '</th>'; });
        h += '</tr>';
        (rows || []).forEach(function (r, i) {
            h += '<tr data-i="' + i + '"><td><input type="checkbox" class="chk" value="' + r.id + '"></td>';
            cols.forEach(function (c) { h += '<td>' + site.esc(r[c]) + '</td>'; });
            h += '</tr>';
        });
        el.innerHTML = h + '</table>';
        Array.prototype.forEach.call(el.querySelectorAll('tr[data-i]'), function (tr) {
            tr.onclick = function (e) { if (onclick && e.target.tagName !== 'INPUT') onclick(rows[parseInt(tr.getAttribute('data-i'), 10)]); };
        });
    },

    // the named fields of a form as an object; fill: the reverse
    form: function (f) {
        var o = {};
        Array.prototype.forEach.call(f.elements, function (e) {
            if (!e.name) return;
            if (e.type === 'checkbox') o[e.name] = e.checked ? 1 : 0;
            else if (e.value !== '') o[e.name] = e.value;
        });
        return o;
    },

    fill: function (f, o) {
        Array.prototype.forEach.call(f.elements, function (e) {
            if (!e.name) return;
            var v = o ? o[e.name] : null;
            if (e.type === 'checkbox') e.checked = v == 1;
            else e.value = v === undefined || v === null ? '' : v;
        });
    },

    // the signed-in user's menu (OrgAuth/GetEntryInfos) as a tree of links
    menu: function (el) {
        site.post('OrgAuth/GetEntryInfos', {}, function (r) {
            document.getElementById('username').textContent = r.UserName + (r.platName ? ' - ' + r.platName : '');
            var byParent = {};
            r.enties.forEach(function (e) { (byParent[e.parentid] = byParent[e.parentid] || []).push(e); });
            var ids = {};
            r.enties.forEach(function (e) { ids[e.id] = true; });
            function list(items) {
                var h = '<ul>';
                items.forEach(function (e) {
                    h += '<li>' + (e.url ? '<a href="' + site.esc(e.url) + '">' + site.esc(e.text) + '</a>' : site.esc(e.text));
                    if (byParent[e.id]) h += list(byParent[e.id]);
                    h += '</li>';
                });
                return h + '</ul>';
            }
            el.innerHTML = list(r.enties.filter(function (e) { return !ids[e.parentid]; }));
        });
    },

    logout: function () {
        site.post('Login/DoLogOut', {}, function () { location.href = site.base + 'Login'; });
    }
};
