/*
 * The licence check that decides which modules are registered. No licence can be verified here,
 * so the check refuses: CheckRegistState reports "not registered" and RegModels registers no module.
 */
namespace GARVIVEX.NORVOVIO.Common
{
    public class Register
    {
        /// <summary>CheckRegistState result: no valid licence.</summary>
        public const int NotRegistered = -1;

        /// <summary>The modules the licence registers: a fresh record each time, so nothing set on it passes the check.</summary>
        public static RegisteredModels RegModels
        {
            get { return new RegisteredModels(); }
        }

        public int CheckRegistState()
        {
            return NotRegistered;
        }
    }
}
