/*
 * Link row pairing an orgid with an entryid; both are non-nullable, so unset values read as 0.
 */
namespace AgriAdmin.Model
{
    public class R_Org_Entry:GARVIVEX.Base.BaseModel<int>
    {
        public int orgid { get; set; }
         public int entryid { get; set; }
    }
}
