/*
 * Code-behind that only loads the page's XAML-defined content.
 */
using Xamarin.Forms;

namespace MiveLio
{
	public partial class Privacy : ContentPage
	{
		public Privacy()
		{
			// Builds the controls declared in the XAML.
			InitializeComponent();
		}
	}
}
