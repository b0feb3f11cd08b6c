/*
 * Checks project names against a fixed regular expression through a general Regex.IsMatch wrapper.
 */
using System.Text.RegularExpressions;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// 输入合法性验证工具类
    /// </summary>
    public class InputFilterUtils
    {
        /// <summary>
        /// 项目名称的正则表达式
        /// </summary>
        private static string projectNameRegex = "^[a-zA-Z0-9\\u4e00-\\u9fa5][\\-a-zA-Z0-9_\\u4e00-\\u9fa5]*$";

        /// <summary>
        /// 匹配属性信息
        /// </summary>
        /// <param name="value">输入</param>
        /// <param name="pattern">表达式</param>
        public static bool Matches(string value, string pattern)
        {
            // Regex.IsMatch throws ArgumentNullException for a null value or pattern, so callers
            // must pass strings.
            return Regex.IsMatch(value, pattern);
        }

        /// <summary>
        /// 验证项目名称合法性
        /// </summary>
        /// <returns>true：匹配通过</returns>
        public static bool MatchProjectName(string prjName)
        {
            // A name must start with a letter, digit or CJK character from U+4E00 to U+9FA5 and
            // may then add hyphens and underscores; "a-1" passes, while "-a" and "" fail.
            return Matches(prjName, projectNameRegex);
        }
    }
}
