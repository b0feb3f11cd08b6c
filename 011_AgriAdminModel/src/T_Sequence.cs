/*
 * Pairs a sequence_name with a nullable integer value and a discrip text.
 */
namespace AgriAdmin.Model
{
    public class T_Sequence : GARVIVEX.Base.BaseModel<int>
    {
        public string sequence_name { get; set; }
        public int? value { get; set; }
        public string discrip { get; set; }
    }
}
