/*
 * Link row pairing an oprid with a userid, both nullable integers.
 */
namespace AgriAdmin.Model
{
    public class R_User_Opr:GARVIVEX.Base.BaseModel<int>
    {
        public int? oprid { get; set; }
        public int? userid { get; set; }
    }
}
