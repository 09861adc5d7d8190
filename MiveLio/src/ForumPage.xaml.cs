/*
 * Shows a page whose one button opens a fixed web address through Device.OpenUri, with any
 * exception passed to ExceptionHandler instead of propagating.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MiveLio
{
    public partial class ForumPage : ContentPage
    {
        public ForumPage()
        {
            this.InitializeComponent();
            this.btnOpenWebPage.Clicked += this.BtnOpenWebPage_Clicked;
        }

        private void BtnOpenWebPage_Clicked(object sender, EventArgs e )
        {
            try
            {
                Device.OpenUri(new Uri("http://www.product-site.example/blog"));
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
    }
}
