/*
 * Image control carrying three bindable doubles for a circle: X offset, Y offset and radius. Each
 * defaults to 0 and is stored through the bindable-property system, so XAML can bind or style
 * them.
 */
using Xamarin.Forms;

namespace MiveLio.Controls
{
	public class CircleImage : Image
	{
		/// <summary>
		/// Uses the generic expression-based Create overload: the lambda only names the property,
		/// and the 0 literal gives the default.
		/// </summary>
		public static readonly BindableProperty CircleOffsetYProperty =
		BindableProperty.Create<CircleImage, double>(p => p.CircleOffsetY, 0);
		public static readonly BindableProperty CircleOffsetXProperty =
		BindableProperty.Create<CircleImage, double>(p => p.CircleOffsetX, 0);
		public static readonly BindableProperty CircleRadiusProperty =
		BindableProperty.Create<CircleImage, double>(p => p.CircleRadius, 0);


		public double CircleOffsetY
		{
			get { return (double)base.GetValue(CircleOffsetYProperty); }
			set { base.SetValue(CircleOffsetYProperty, value); }
		}
		public double CircleOffsetX
		{
			get { return (double)base.GetValue(CircleOffsetXProperty); }
			set { base.SetValue(CircleOffsetXProperty, value); }
		}
		public double CircleRadius
		{
			get { return (double)base.GetValue(CircleRadiusProperty); }
			set { base.SetValue(CircleRadiusProperty, value); }
		}
	}
}
