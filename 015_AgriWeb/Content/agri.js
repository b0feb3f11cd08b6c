// AgriWeb pages, in plain script; uses CommonWeb's site.js (/CommonWeb/Content/site.js) for tables, forms, trees and the menu
var agri = {
    // POST form fields to an AgriWeb action (Area/Controller/Action)
    post: function (action, data, cb) {
        var b = site.base;
        site.base = '/';
        try { site.post(action, data, cb); } finally { site.base = b; }
    },

    // org tree loaded level by level: root {id,text,type}; children(node, cb(list of {id,text,type})); onselect(node)
    orgTree: function (el, root, children, onselect) {
        el.innerHTML = '';
        var ul = document.createElement('ul');
        el.appendChild(ul);
        (function add(parent, node) {
            var li = document.createElement('li');
            var a = document.createElement('a');
            a.href = 'javascript:void(0)';
            a.textContent = node.text + ' [' + node.type + '] #' + node.id;
            var sub = null;
            a.onclick = function () {
                agri.current = node;
                if (onselect) onselect(node);
                if (sub) return;
                sub = document.createElement('ul');
                li.appendChild(sub);
                children(node, function (list) { (list || []).forEach(function (c) { add(sub, c); }); });
            };
            li.appendChild(a);
            parent.appendChild(li);
        })(ul, root);
    },

    // children of an org through BaseInfo/Machines/GetOrgs (paged T_Orgs)
    orgChildren: function (node, cb) {
        agri.post('BaseInfo/Machines/GetOrgs', { id: node.id, query: site.query('', 1000) }, function (r) { cb(r.data); });
    },

    // an object's fields as "name: value" lines (the JSON an action answers)
    show: function (el, o) {
        var h = '';
        for (var k in o) {
            var v = o[k];
            if (v !== null && typeof v === 'object') v = JSON.stringify(v);
            h += '<div><b>' + site.esc(k) + '</b>: ' + site.esc(v) + '</div>';
        }
        el.innerHTML = h;
    },

    // the root org of the signed-in user (ViewBag.RootID/RootName/RootType)
    root: function (id, text, type) {
        return { id: id, text: text, type: type };
    },

    // one table page of a FormController: ctl 'Area/Controller/', cols, form (edit form), grid (element),
    // keys() the extra form keys of the query (e.g. parentid), newModel() the fields a new row starts with
    crud: function (o) {
        var c = {
            load: function () {
                var d = o.keys(); d.query = site.query(o.search ? o.search() : '');
                agri.post(o.ctl + (o.quick ? 'QueryQuick' : 'Query'), d, function (r) {
                    site.table(o.grid, r.data, o.cols, function (row) {
                        agri.post(o.ctl + 'Get', { id: row.id }, function (m) { site.fill(o.form, m); c.func = 'Modify'; });
                    });
                });
            },
            add: function () { site.fill(o.form, o.newModel ? o.newModel() : {}); c.func = 'Add'; },
            save: function () {
                var m = site.form(o.form);
                agri.post(o.ctl + 'Save', { FuncType: c.func, FormData: m }, function () { site.msg('已保存'); c.load(); });
                return false;
            },
            del: function () {
                site.checked(o.grid).forEach(function (id) {
                    agri.post(o.ctl + 'Delete', { id: id }, function () { site.msg('已删除'); c.load(); });
                });
            },
            // Excel export: a posted form (the query keys go with it)
            exportExcel: function () {
                var f = document.createElement('form');
                f.method = 'post'; f.action = '/' + o.ctl + 'ExportExcel';
                var d = o.keys(); d.query = site.query(o.search ? o.search() : ''); if (o.quick) d.quick = 'true';
                for (var k in d) { var i = document.createElement('input'); i.type = 'hidden'; i.name = k; i.value = d[k]; f.appendChild(i); }
                document.body.appendChild(f); f.submit(); document.body.removeChild(f);
            },
            // Excel import: the file of the given input, with orgid
            importExcel: function (fileInput) {
                if (!fileInput.files.length) { site.msg('请选择文件'); return; }
                var fd = new FormData();
                fd.append('file', fileInput.files[0]);
                var d = o.keys();
                for (var k in d) fd.append(k, d[k]);
                var x = new XMLHttpRequest();
                x.open('POST', '/' + o.ctl + 'ImportExcel');
                x.onload = function () { var r = JSON.parse(x.responseText); site.msg(r.msg); c.load(); };
                x.send(fd);
            },
            func: 'Add'
        };
        return c;
    }
};
