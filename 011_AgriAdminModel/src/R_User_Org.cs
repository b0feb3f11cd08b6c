/*
 * Link row pairing a userid with an orgid, both nullable integers.
 */
namespace AgriAdmin.Model
{
    public class R_User_Org : GARVIVEX.Base.BaseModel<int>
    {
        public int? userid { get; set; }
        public int? orgid { get; set; }
    }
}
