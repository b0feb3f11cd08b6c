/*
 * Serves user-management endpoints against the admin database: paged user lists, single-user
 * lookup, create, edit, delete, moving users between organizations, password resets and a short
 * username lookup. Most actions parse their input with GetFormModel, run SQL or entity calls
 * through the admin IDbAccess, and return the result serialized by JsonText. A user's organization
 * is held in R_User_Org rows, so Add writes the user first to get the id for that link, and Delete
 * clears the user rows and then each user's relation rows. QueryUsers builds its SQL per
 * configured database provider and, for keys starting with an ASCII letter, adds per-character
 * conditions from GetHanziScope.
 */
using AgriAdmin.Model;
using GARVIVEX.Base;
using GARVIVEX.Web;
using GARVIVEX.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Collections.Generic;
using System.Collections;

namespace CommonWeb.Controllers
{

    public class UserController : BaseController
    {
        /// <summary>
        /// Set once per controller instance from DBFactory.AdminDbAccess; every action here except
        /// QueryUsers goes through it.
        /// </summary>
        private IDbAccess adminDB = DBFactory.AdminDbAccess;

        [HttpGet]
        public ActionResult Edit()
        {
            return View();
        }

        [HttpPost]
        public string GetUsersByOrg(string query, int orgid)
        {
            // The parsed pager is handed to Query together with the SQL; only its search field is
            // read here.
            TableQuery pager = GetFormModel<TableQuery>(query);
            TableResult<T_Users> res = null;
            // A non-blank search becomes a contains match on username or sysname, e.g. "li" is
            // bound as "%li%"; the join with R_User_Org keeps only users linked to orgid, and
            // accounttype<3 drops accounts of type 3 or higher.
            if (!string.IsNullOrWhiteSpace(pager.search))
                res = adminDB.Query<T_Users>(pager, "select t.* from T_Users t,R_User_Org r where t.id=r.userid and r.orgid=@orgid and t.accounttype<3  and (username like @username or sysname like @sysname)", new PreParam("orgid", orgid), new PreParam("username", "%" + pager.search + "%"), new PreParam("sysname", "%" + pager.search + "%"));
            else
                res = adminDB.Query<T_Users>(pager, "select t.* from T_Users t,R_User_Org r where t.id=r.userid and r.orgid=@orgid and t.accounttype<3", new PreParam("orgid", orgid));
            return JsonText(res);
        }

        [HttpPost]
        public string GetUsers(string query)
        {
            TableQuery pager = GetFormModel<TableQuery>(query);
            TableResult<T_Users> res = null;
            // Same filtering as GetUsersByOrg but across all users, without the organization join.
            if (!string.IsNullOrWhiteSpace(pager.search))
                res = adminDB.Query<T_Users>(pager, "select t.* from T_Users t where t.accounttype<3 and (t.username like @username or t.sysname like @sysname)", new PreParam("username", "%" + pager.search + "%"), new PreParam("sysname", "%" + pager.search + "%"));
            else
                res = adminDB.Query<T_Users>(pager, "select t.* from T_Users t where t.accounttype<3");
            return JsonText(res);
        }

        [HttpPost]
        public string GetUser(int id)
        {
            T_Users user = adminDB.Get<T_Users>(id);
            return JsonText(user);
        }

        [HttpPost]
        public string Add(int orgid, string FormData)
        {
            // Organization id 0 is refused with a failure result whose message says the root node
            // cannot take new users.
            if (orgid == 0)
                return JsonText("根节点无法新增用户！", ResultFlag.Faild);
            T_Users form = GetFormModel<T_Users>(FormData);
            // Only the listed fields are copied from the parsed form, so any id or passwords value
            // sent by the client is not stored.
            T_Users model = new T_Users();
            model.sysname = form.sysname;
            model.username = form.username;
            model.phoneno = form.phoneno;
            model.relation = form.relation;
            model.address = form.address;
            model.isappuser = form.isappuser;
            model.accounttype = form.accounttype;
            model.passwords = FormsAuthentication.HashPasswordForStoringInConfigFile(model.sysname + "123456", "SHA1");
            // Add returns the new key, which the R_User_Org link needs, so the user must be
            // inserted before the link.
            int newId = adminDB.Add(model);
            R_User_Org r = new R_User_Org();
            r.orgid = orgid;
            r.userid = newId;
            adminDB.Add(r);
            return JsonText(model);
        }

        [HttpPost]
        public string Update()
        {
            // Unlike Add, the parsed model is passed to Update as it is, without copying selected
            // fields.
            T_Users user = GetFormModel<T_Users>();
            adminDB.Update(user);
            return JsonText(user);
        }

        [HttpPost]
        public string Delete(string ids)
        {
            // ids is parsed as a list of integers; the users are deleted in one call, then each
            // id's rows in R_User_Org, R_User_Entry and R_User_Opr are deleted one table at a
            // time.
            List<int> idList = GetFormModel<List<int>>(ids);
            adminDB.Delete<T_Users>(idList.ToArray());
            foreach (int id in idList)
            {
                adminDB.Delete<R_User_Org>(s => s.userid == id);
                adminDB.Delete<R_User_Entry>(s => s.userid == id);
                adminDB.Delete<R_User_Opr>(s => s.userid == id);
            }
            return JsonText();
        }

        [HttpPost]
        public string MoveUser(string ids, int treeid)
        {
            List<int> idList = GetFormModel<List<int>>(ids);
            foreach (int id in idList)
            {
                // Sets orgid to treeid on every R_User_Org row of the user, so a user with several
                // organization rows ends up with all of them pointing at treeid.
                adminDB.Update<R_User_Org>(s => new R_User_Org { orgid = treeid }, t => t.userid == id);
                // The user is reloaded and converted after the move so RefreshCache works from the
                // current row.
                UserInfo user = UserInfo.ConvertUser(adminDB.Get<T_Users>(id));
                user.RefreshCache();
            }
            return JsonText();
        }

        [HttpPost]
        public string ResetPwd(int id, string sysname)
        {
            // Twelve characters with a minimum of zero non-alphanumeric ones; the hash is taken
            // over sysname followed by the new password, and the plain password is returned to the
            // caller.
            var newPwd = Membership.GeneratePassword(12, 0);
            var pwd = FormsAuthentication.HashPasswordForStoringInConfigFile(sysname + newPwd, "SHA1");
            // Only the passwords column of the matching row is written.
            adminDB.Update<T_Users>(s => new T_Users { passwords = pwd }, t => t.id == id);
            return JsonText(newPwd);
        }

        [HttpPost]
        public string ResetSN(int id, string sysname)
        {
            // Also writes the sysname passed in, so the stored hash and sysname agree, since the
            // hash is built from that same sysname.
            var newPwd = Membership.GeneratePassword(12, 0);
            var pwd = FormsAuthentication.HashPasswordForStoringInConfigFile(sysname + newPwd, "SHA1");
            adminDB.Update<T_Users>(s => new T_Users { passwords = pwd, sysname = sysname }, t => t.id == id);
            return JsonText(newPwd);
        }

        [HttpPost]
        public string QueryUsers(string key)
        {
            // Collects one condition per key character, joined with " and ".
            var hcString = string.Empty;
            var pList = new List<PreParam>();
            // Prefix matches; they are bound even for an empty key, where "%" matches every row
            // and the later row cap limits the result.
            pList.Add(new PreParam("username", key + "%"));
            pList.Add(new PreParam("sysname", key + "%"));
            if (!string.IsNullOrEmpty(key))
            {
                // Only the first character decides whether pinyin-initial matching is tried: 65–90
                // is A–Z and 97–122 is a–z.
                int firstChar = key[0];
                if ((firstChar >= 65 && firstChar <= 90) || (firstChar >= 97 && firstChar <= 122))
                {
                    var scopes = GetHanziScope(key);
                    // Each segment compares one position of username with one range, e.g. key "zs"
                    // gives hzstart0/hzend0 for the first character and hzstart1/hzend1 for the
                    // second.
                    for (int seg = 0; seg < scopes.GetLength(0); seg++)
                    {
                        if (!string.IsNullOrEmpty(hcString))
                            hcString += " and ";
                        var startParam = "hzstart" + seg;
                        var endParam = "hzend" + seg;
                        pList.Add(new PreParam(startParam, scopes[seg, 0]));
                        pList.Add(new PreParam(endParam, scopes[seg, 1]));
                        // Oracle compares under the SCHINESE_PINYIN_M sort, MySQL compares after
                        // converting both sides to gbk, and other providers compare the raw
                        // substrings.
                        if (Config.DefaultDBProvider == SQLType.Oracle)
                        {
                            hcString = hcString + "nlssort(SUBSTR(\"username\", " + (seg + 1) + ", 1),'NLS_SORT=SCHINESE_PINYIN_M') >= nlssort(:" + startParam + ",'NLS_SORT=SCHINESE_PINYIN_M') AND nlssort(SUBSTR(\"username\", " + (seg + 1) + ", 1),'NLS_SORT=SCHINESE_PINYIN_M') <= nlssort(:" + endParam + ",'NLS_SORT=SCHINESE_PINYIN_M')";
                        }
                        else if (Config.DefaultDBProvider == SQLType.MySql)
                            hcString = hcString + "CONVERT(SUBSTRING(username, " + (seg + 1) + ", 1) USING gbk ) >= CONVERT(@" + startParam + " USING gbk ) AND CONVERT(SUBSTRING(username, " + (seg + 1) + ", 1) USING gbk ) <= CONVERT(@" + endParam + " USING gbk )";
                        else
                            hcString = hcString + "SUBSTRING(username, " + (seg + 1) + ", 1) >= @" + startParam + " AND SUBSTRING(username, " + (seg + 1) + ", 1) <= @" + endParam;
                    }

                }
            }
            var sql = "";
            if (Config.DefaultDBProvider == SQLType.Oracle)
                sql = "select ID as \"id\", USERNAME as \"username\" from T_Users where \"username\" like :username or \"sysname\" like :sysname";
            else
                sql = "select id,username from T_Users where username like @username or sysname like @sysname";
            // The character conditions are added as one parenthesized group OR'd with the prefix
            // matches.
            if (!string.IsNullOrEmpty(hcString))
                sql += " or (" + hcString + ")";
            // Each dialect caps the rows at ten by wrapping the query as FilterUsers.
            if (Config.DefaultDBProvider == SQLType.Oracle)
            {
                sql = "select * from (" + sql + ") FilterUsers Where rownum <= 10";
            }
            else if (Config.DefaultDBProvider == SQLType.MySql)
            {
                sql = "select * from (" + sql + ") FilterUsers limit 0,10";
            }
            else
            {
                sql = "select top 10 * from (" + sql + ") FilterUsers";
            }

            var users = DBFactory.AdminDbAccess.Query<T_Users>(sql, pList.ToArray());
            // Builds an id-to-username map for JSON output; a repeated id keeps the last username
            // seen.
            Hashtable ht = new Hashtable();
            foreach (T_Users user in users)
            {
                ht[user.id] = user.username;
            }
            return JsonText(ht);
        }

        /// <summary>
        /// 根据拼音顺序获取对应范围的汉字
        /// </summary>
        /// <param name="pinyinIndex">拼音首字母串</param>
        /// <returns>下标0是区间开始1是区间结束</returns>
        private string[,] GetHanziScope(string pinyinIndex)
        {
            // Lowercasing lets uppercase initials reach the same cases.
            pinyinIndex = pinyinIndex.ToLower();
            // One row per input character, where column 0 is the range start and column 1 the
            // range end.
            var list = new string[pinyinIndex.Length, 2];
            for (int i = 0; i < pinyinIndex.Length; i++)
            {
                var letter = pinyinIndex.Substring(i, 1);
                //以下字符来自百度百科（http://baike.baidu.com/view/55031.htm）
                switch (letter)
                {
                    case "a":
                        list[i, 0] = "吖";
                        list[i, 1] = "驁";
                        break;
                    case "b":
                        list[i, 0] = "八";
                        list[i, 1] = "簿";
                        break;
                    case "c":
                        list[i, 0] = "嚓";
                        list[i, 1] = "錯";
                        break;
                    case "d":
                        list[i, 0] = "咑";
                        list[i, 1] = "鵽";
                        break;
                    case "e":
                        list[i, 0] = "妸";
                        list[i, 1] = "樲";
                        break;
                    case "f":
                        list[i, 0] = "发";
                        list[i, 1] = "猤";
                        break;
                    case "g":
                        list[i, 0] = "旮";
                        list[i, 1] = "腂";
                        break;
                    case "h":
                        list[i, 0] = "妎";
                        list[i, 1] = "夻";
                        break;
                    case "j":
                        list[i, 0] = "丌";
                        list[i, 1] = "攈";
                        break;
                    case "k":
                        list[i, 0] = "咔";
                        list[i, 1] = "穒";
                        break;
                    case "l":
                        list[i, 0] = "垃";
                        list[i, 1] = "鱳";
                        break;
                    case "m":
                        list[i, 0] = "嘸";
                        list[i, 1] = "椧";
                        break;
                    case "n":
                        list[i, 0] = "拏";
                        list[i, 1] = "桛";
                        break;
                    case "o":
                        list[i, 0] = "噢";
                        list[i, 1] = "漚";
                        break;
                    case "p":
                        list[i, 0] = "妑";
                        list[i, 1] = "曝";
                        break;
                    case "q":
                        list[i, 0] = "七";
                        list[i, 1] = "裠";
                        break;
                    case "r":
                        list[i, 0] = "亽";
                        list[i, 1] = "鶸";
                        break;
                    case "s":
                        list[i, 0] = "仨";
                        list[i, 1] = "蜶";
                        break;
                    case "t":
                        list[i, 0] = "他";
                        list[i, 1] = "籜";
                        break;
                    case "w":
                        list[i, 0] = "屲";
                        list[i, 1] = "鶩";
                        break;
                    case "x":
                        list[i, 0] = "夕";
                        list[i, 1] = "鑂";
                        break;
                    case "y":
                        list[i, 0] = "丫";
                        list[i, 1] = "韻";
                        break;
                    case "z":
                        list[i, 0] = "帀";
                        list[i, 1] = "咗";
                        break;
                    // Any character without a case, such as i, u, v or a digit, is used as both
                    // bounds, so that position of username must equal it.
                    default:
                        list[i, 0] = letter;
                        list[i, 1] = letter;
                        break;
                }
            }
            return list;
        }
    }
}
