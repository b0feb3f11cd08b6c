/*
 * Link row pairing an orgid with an oprid; both nullable, unlike R_Org_Entry.
 */
namespace AgriAdmin.Model
{
    public class R_Org_Opr:GARVIVEX.Base.BaseModel<int>
    {
        public int? orgid { get; set; }
        public int? oprid { get; set; }
    }
}
