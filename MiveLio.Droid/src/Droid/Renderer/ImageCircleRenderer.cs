/*
 * Renders the CircleImage control on Android using the stock image renderer. On first attach,
 * devices below API level 21 get a software layer type. Each non-null new element is kept in a
 * field as a CircleImage.
 */
using System.ComponentModel;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Runtime;
using Android.OS;
using Android.Content;
using Android.Views;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using MiveLio.Controls;

[assembly: ExportRenderer(typeof(CircleImage), typeof(MiveLio.Droid.Renderer.ImageCircleRenderer))]

namespace MiveLio.Droid.Renderer
{
	[Preserve(AllMembers = true)]
	public class ImageCircleRenderer : ImageRenderer
	{
		CircleImage circleImage;
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
		{          
			base.OnElementChanged(e);

			// A null OldElement means this is the first attach, so the layer type is set once per
			// renderer.
			if (e.OldElement == null)
			{
				if ((int)Build.VERSION.SdkInt < 21) 
				{
					SetLayerType(global::Android.Views.LayerType.Software, null);
				}
			}

			if (e.NewElement != null) 
			{
				// The cast throws if the element is not a CircleImage. A null NewElement leaves
				// the field holding the previous element.
				circleImage = (CircleImage)e.NewElement;
			}
		}

		/// <summary>
		/// This only forwards to the base renderer; no property gets special handling here.
		/// </summary>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
		}

	}
}
