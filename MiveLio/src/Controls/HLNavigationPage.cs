/*
 * Navigation page that colours its bar from the app resource "HLGreen" when built around a root
 * page; the parameterless constructor keeps the default bar colour.
 */
using Xamarin.Forms;

namespace MiveLio.Controls
{
    public class HLNavigationPage : NavigationPage
    {
        public HLNavigationPage(Page page) : base(page)
        {
            BarBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["HLGreen"];
        }
        public HLNavigationPage()
        {

        }
    }
}
