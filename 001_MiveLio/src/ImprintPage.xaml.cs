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
            InitializeComponent ();


            IReleaseNumber rn = App.Instance.Plattform.ReleaseNumber;

            string sXamVersion = "";

            // The version text is put in brackets after the title; the suffix added to it is
            // empty.
            nameImpressum.Text = "Impressum (" + rn.GetVersionNumber() + sXamVersion + ")";
            lblCopyright.Text = "Copyright " + DateTime.Now.Year.ToString() + ",";
        }
    }
}
