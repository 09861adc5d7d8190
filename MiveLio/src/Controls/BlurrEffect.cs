/*
 * Routing effect that the platform resolves through its registered effect id.
 */
using Xamarin.Forms;

namespace MiveLio.Controls
{
    public class BlurrEffect : RoutingEffect
    {
        public BlurrEffect() : base("SellaRex.BlurrEffect")
        {
        }
    }
}
