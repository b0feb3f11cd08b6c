/*
 * Extends the base model with one nullable integer, usercounts, and nothing else.
 */
namespace AgriAdmin.Model
{
    public class E_Org_Cooperative : GARVIVEX.Base.BaseModel<int>
    {
         public int? usercounts { get; set; }
    }
}
