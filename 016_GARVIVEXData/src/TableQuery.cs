/*
 * Carries the TableQuery inputs that the IDbAccess Query overloads accept, and the TableResult<T>
 * shape they return: a row sequence plus a nullable total.
 */
namespace GARVIVEX.Data
{
    public class TableQuery
    {
        public int? limit { get; set; }
        public int? offset { get; set; }
        public string order { get; set; }
        public string search { get; set; }
        public string sort { get; set; }
    }
    public class TableResult<T>
    {
        public System.Collections.Generic.IEnumerable<T> data { get; set; }
        public int? total { get; set; }
    }
}
