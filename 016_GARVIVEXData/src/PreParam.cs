/*
 * Carries one name and value for raw-SQL methods. MySqlDbAccess.ToParameters strips a leading @, :
 * or ? from Name.
 */
namespace GARVIVEX.Data
{
    /// <summary>
    /// SQL 参数（名称不带或带 @ 均可）
    /// </summary>
    public class PreParam
    {
        public PreParam(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }
}
