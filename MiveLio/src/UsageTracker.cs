/*
 * Defines an empty class with only a parameterless constructor.
 */
using MiveLio.ViewModel;

namespace MiveLio
{
    public class UsageTracker
    {
        public UsageTracker()
        {
        }
    }
}
