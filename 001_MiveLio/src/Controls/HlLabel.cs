using Xamarin.Forms;

namespace MiveLio.Controls
{
    public class HlLabel : Label
    {
        public HlLabel()
        {

        }

        /// <summary>
        /// Defaults to Regular, so a label with no FontWeight set keeps the regular weight.
        /// </summary>
        private FireWeight _fontWeight = FireWeight.Regular;

        public FireWeight FontWeight 
        {
            get { return _fontWeight; }
            set { _fontWeight = value;}
        }
    }

    public enum FireWeight
    {
        Regular=1,
        Medium=2
    }
}
