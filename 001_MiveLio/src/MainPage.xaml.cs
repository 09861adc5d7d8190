using Xamarin.Forms;

namespace MiveLio
{
	public partial class MainPage : ContentPage
	{
		public bool ShowTagesImpuls { get; set; }

		public MainPage()
		{
			InitializeComponent();
		}

		public MainPage(AppStart appStart) : this()
		{
		}
	}
}
