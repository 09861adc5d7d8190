/*
 * Replaces the Android action bar title for a NavigationPage with a custom view inflated from the
 * TitleTextView layout. When the page element is first set, ShowCustom is enabled and the current
 * page's title is written, centred, into the actionbar_title TextView. Later property changes on
 * the navigation page are copied into that same TextView, which is found by id on the hosting
 * activity. Title changes also set the bar's own Title and switch the alignment to the view start.
 * BarTextColor changes recolour the text.
 */
using System;
using System.ComponentModel;

using Android.Content;
using Android.Graphics;
using Android.App;
using Android.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(NavigationPage), typeof(MiveLio.Droid.Renderer.HLNavigationRenderer))]

namespace MiveLio.Droid.Renderer
{
	public class HLNavigationRenderer : NavigationRenderer
	{
		private const double centerFactor = 0.06388889;

		/// <summary>
		/// This runs for every property change on the navigation page. It relies on
		/// OnElementChanged having already installed the custom layout, since the title views are
		/// looked up by their ids from that layout.
		/// </summary>
		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			var actionBar = ((FormsApplicationActivity)Context).ActionBar;
			var navPage = sender as NavigationPage;
			var titleView = ((Activity)Context).FindViewById<TextView>(Resource.Id.actionbar_title);
			var titleViewLayout = ((Activity)Context).FindViewById<LinearLayout>(Resource.Id.actionbar_title_container);

			if (navPage.Width > 0 && actionBar.CustomView.Width > 0)
			{
				var diff = (navPage.Width - actionBar.CustomView.Width) / 2;
			}

			// A title change updates both the built-in action bar title and the custom TextView.
			if (e.PropertyName == "Title")
			{
				actionBar.Title = navPage.Title;
				titleView.TextAlignment = Android.Views.TextAlignment.ViewStart;
				titleView.Text = navPage.Title;
			}
			else if (e.PropertyName == "BarTextColor") 
			{
				titleView.SetTextColor(navPage.BarTextColor.ToAndroid());
			}
			// The view redraws after each property change, whichever property it was.
			this.Invalidate();
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			base.OnLayout(changed, l, t, r, b);
		}

		protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
		{
			try
			{
				base.OnElementChanged(e);
				var actionBar = ((FormsApplicationActivity)Context).ActionBar;
				// With this mask, ShowCustom is turned on and ShowHome is turned off, while other
				// display options stay as they were.
				actionBar.SetDisplayOptions(ActionBarDisplayOptions.ShowCustom, ActionBarDisplayOptions.ShowHome | ActionBarDisplayOptions.ShowCustom);

				var v = ((FormsApplicationActivity)Context).LayoutInflater.Inflate(Resource.Layout.TitleTextView, null);

				// The custom view is set from the layout resource id; that layout supplies the
				// actionbar_title views looked up below.
				actionBar.SetCustomView(Resource.Layout.TitleTextView);
				actionBar.SetDisplayShowCustomEnabled(true);

				var navPage = e.NewElement;
				var title = navPage.CurrentPage.Title;

				if (navPage.Width > 10)
				{
					var titleViewLayout = ((Activity)Context).FindViewById<LinearLayout>(Resource.Id.actionbar_title_container);
					var diff = (navPage.Width - actionBar.CustomView.Width) / 2;
				}

				// A null or empty current-page title leaves the TextView with whatever text the
				// layout gives it.
				if (!string.IsNullOrEmpty(title))
				{
					var titleView = ((Activity)Context).FindViewById<TextView>(Resource.Id.actionbar_title);
					titleView.TextAlignment = Android.Views.TextAlignment.Center;
					// Two spaces are prepended, so "Home" is shown as "  Home".
					titleView.Text = "  " + title;
				}

			}
			catch (Exception ex)
			{
			}
		}
	}
}
