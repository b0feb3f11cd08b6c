/*
 * Holds one operation with entryname, name, relationurl and a nullable short dntype code.
 */
namespace AgriAdmin.Model
{
    public class T_Operations:GARVIVEX.Base.BaseModel<int>
    {
       public string entryname { get; set; }
            public string name { get; set; }
            public string relationurl { get; set; }
            public short? dntype { get; set; }
    }
}
