/*
 * Link row pairing a userid with an entryid; both read as 0 when unset.
 */
namespace AgriAdmin.Model
{
    public class R_User_Entry : GARVIVEX.Base.BaseModel<int>
    {
        public int userid { get; set; }
         public int entryid { get; set; }
    }
    
}
