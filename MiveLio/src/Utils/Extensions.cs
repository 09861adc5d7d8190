/*
 * Extension returning a relative layout's smaller side, width or height.
 */
using Xamarin.Forms;

namespace MiveLio.Utils
{
	static class Extensions
	{
		internal static double GetMinMeasure(this RelativeLayout layout)
		{
			return System.Math.Min(layout.Width, layout.Height);
		}
	}
}
