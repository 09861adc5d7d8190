/*
 * Builds a Xamarin.Forms page that loads its XAML and handles Appearing, routing any construction
 * exception to ExceptionHandler.
 */
using Xamarin.Forms;

namespace MiveLio
{
	public partial class TestPageA : ContentPage
	{
		public TestPageA()
		{
            try
            {
                InitializeComponent();
                // If InitializeComponent throws, this handler is never attached to Appearing.
                this.Appearing += TestPageA_Appearing;
            }
            catch (System.Exception ex)
            {
                // Not rethrown, so callers still receive a page instance after a failure.
                ExceptionHandler.Handle(ex);
            }
            
		}

        async void TestPageA_Appearing(object sender, System.EventArgs e)
        {
        }
   }
}
