/*
 * Holds a query form's format text, fixed when the object is constructed.
 */
namespace GARVIVEX.Web
{
    /// <summary>
    /// 查询表单的格式说明
    /// </summary>
    public class DataForm
    {
        public DataForm(string format)
        {
            Format = format;
        }

        public string Format { get; private set; }
    }
}
