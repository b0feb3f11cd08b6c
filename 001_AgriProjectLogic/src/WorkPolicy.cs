using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AgriAdmin.Model;
using AgriProject.Model;
using GARVIVEX.Data;

namespace AgriProject.Logic
{
    /// <summary>
    /// 作业质量标准的参数(T_Policys.paramname)
    /// </summary>
    public enum PolicyParam
    {
        [Description("深度")]
        DeepthName,
        [Description("高度")]
        HeightName,
        洁净度
    }

    /// <summary>
    /// 作业质量标准的条件(T_Policys.conditions): 作业值应满足的关系
    /// </summary>
    public enum Conditon
    {
        [Description("大于")]
        Great,
        [Description("大于等于")]
        Particle,
        [Description("等于")]
        Equal,
        [Description("小于")]
        Less,
        [Description("小于等于")]
        LessEqual,
        大于
    }

    /// <summary>
    /// 作业质量标准: 各作业类型(T_Enums WorkType 的值)考核的参数与条件, 及组织的标准
    /// </summary>
    public class WorkPolicy
    {
        /// <summary>
        /// 作业类型 → 考核参数
        /// </summary>
        public static Dictionary<string, PolicyParam> Params = new Dictionary<string, PolicyParam>()
        {
            { "1", PolicyParam.DeepthName },
            { "2", PolicyParam.DeepthName }
        };

        /// <summary>
        /// 作业类型 → 考核条件
        /// </summary>
        public static Dictionary<string, Conditon> Conditons = new Dictionary<string, Conditon>()
        {
            { "1", Conditon.Great },
            { "2", Conditon.Great }
        };

        /// <summary>
        /// 组织的作业标准: 组织自己没有时取最近上级的, 都没有为 null
        /// </summary>
        public static T_Policys GetPolicy(short worktype, int orgid)
        {
            var policy = DBFactory.ProjectDbAccess.Get<T_Policys>(s => s.worktype == worktype && s.orgid == orgid, "*");
            if (policy != null)
                return policy;
            var org = DBFactory.AdminDbAccess.Get<T_Orgs>(orgid);
            if (org == null || string.IsNullOrEmpty(org.fullid))
                return null;
            foreach (var sid in org.fullid.Split(new[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries).Reverse())
            {
                int pid;
                if (!int.TryParse(sid, out pid) || pid == orgid)
                    continue;
                policy = DBFactory.ProjectDbAccess.Get<T_Policys>(s => s.worktype == worktype && s.orgid == pid, "*");
                if (policy != null)
                    return policy;
            }
            return null;
        }
    }
}
