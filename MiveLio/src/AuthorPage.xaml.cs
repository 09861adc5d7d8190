/*
 * Author page that loads its XAML and sets a fixed title.
 */
using Xamarin.Forms;

namespace MiveLio
{
	public partial class AuthorPage : ContentPage
	{
		public AuthorPage()
		{
			InitializeComponent();

            Title = "Über Jan Beispiel";
		}
	}
}
