/*
 * Binds a lesson page to a step and hooks the shell's Exit toolbar item so that clicking it stops
 * the given audio engine.
 */
using System.Linq;
using MiveLio.ViewModel;
using Xamarin.Forms;

namespace MiveLio
{
    public partial class LessionPage : ContentPage
    {
        private readonly AudioEngine _engine;
        private ToolbarItem _exitButton;

        public LessionPage(Step step, AudioEngine engine)
        {
            InitializeComponent();

            // A null step leaves BindingContext unchanged.
            if (step != null)
            {
                BindingContext = step;
            }

            _engine = engine;

            Page detailPage = App.MDPage.Detail;
            if (detailPage != null)
            {
                // The match is case-sensitive, unlike the lookup in App. Each constructed page
                // adds one more handler to this shared item.
                _exitButton = detailPage.ToolbarItems.Where(item => item.Text == "Exit").FirstOrDefault();
                if (_exitButton != null)
                {
                    _exitButton.Clicked += (sender, e) =>
                    {
                        _engine.Stop();
                    };
                }
            }
        }
    }
}
