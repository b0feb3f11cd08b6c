/*
 * Declares one method that maps a sequence name string to an int.
 */
namespace GARVIVEX.Data
{
    public interface ISquence
    {
        int nextval(string seqName);
    }
}
