/*
 * Tints a slider's native Android SeekBar white when the effect is attached. Both the progress
 * track and the thumb get a white PorterDuff filter in SrcIn mode, which keeps each drawable's
 * shape and alpha but replaces its colours.
 */
using MiveLio;
using MiveLio.Droid;
using MiveLio.Droid.Effects;
using Android.Widget;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("SellaRex")]
[assembly: ExportEffect(typeof(ColoredSliderEffect), "ColoredSliderEffect")]
namespace MiveLio.Droid.Effects
{
	public class ColoredSliderEffect : PlatformEffect
	{
		protected override void OnAttached()
		{
			// Get the native SeekBar
			var seekBar = Control as SeekBar;

			seekBar.ProgressDrawable.SetColorFilter(new PorterDuffColorFilter(Xamarin.Forms.Color.White.ToAndroid(), PorterDuff.Mode.SrcIn));

			// The thumb is a separate drawable from the track, so it needs its own filter to
			// match.
			seekBar.Thumb.SetColorFilter(new PorterDuffColorFilter(Xamarin.Forms.Color.White.ToAndroid(), PorterDuff.Mode.SrcIn));
		}

		/// <summary>
		/// Nothing is undone here, so the white filters stay on the drawables after the effect is
		/// removed.
		/// </summary>
		protected override void OnDetached()
		{
			// Do nothing
		}
	}
}
