// Stand-in for XLabs.Forms (not served here): XLabs.Forms.Controls.ImageButton, a button showing
// an image, with the members the app uses.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// A button with an image. Its Image is the bindable Image of Xamarin.Forms' Button (the
    /// image source the button shows), so XAML and code set it as they set it on a Button.
    /// </summary>
    public class ImageButton : Button
    {
    }
}
