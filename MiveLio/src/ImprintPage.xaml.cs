using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveLio
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ImprintPage : ContentPage
	{
		public ImprintPage ()
        {
            // Runs first because it creates the labels that are written below.
            InitializeComponent ();


            IReleaseNumber rn = App.Instance.Plattform.ReleaseNumber;

            // The version text is put in brackets after the title.
            nameImpressum.Text = "Impressum (" + rn.GetVersionNumber() + ")";
            lblCopyright.Text = "Copyright " + DateTime.Now.Year.ToString() + ",";
        }
    }
}
