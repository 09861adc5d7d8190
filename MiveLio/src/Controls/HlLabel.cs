/*
 * Extends Label with a FontWeight property, either Regular or Medium, which defaults to Regular;
 * this class only stores the value and applies nothing itself.
 */
using Xamarin.Forms;

namespace MiveLio.Controls
{
    public class HlLabel : Label
    {
        public HlLabel()
        {

        }

        private FontWeight _fontWeight = FontWeight.Regular;

        public FontWeight FontWeight 
        {
            get { return _fontWeight; }
            set { _fontWeight = value;}
        }
    }

    public enum FontWeight
    {
        Regular=1,
        Medium=2
    }
}
