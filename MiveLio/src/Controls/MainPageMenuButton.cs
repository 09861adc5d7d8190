/*
 * Menu button whose click command is rebuilt from its own Text. Every Text change calls
 * SetNavigationTarget, which, while default navigation is on, wires a command that navigates to
 * that text with the button's Restriction.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using MiveLio.Utils;
using MiveLio.Api.Models;
using MiveLio.UiLogic;

namespace MiveLio.Controls
{
	public class MainPageMenuButton: Button
    {
		
		public AccountStatus Restriction { get; set; }
		public bool UseDefaultNavigation { get; set; }

	
        public MainPageMenuButton() : base()
        {
            UseDefaultNavigation = true;
        }
		
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// Der Target muss sich aus dem Text ergeben!
			
			if(propertyName == "Text")
			{
				SetNavigationTarget(this.Text);
			}
			base.OnPropertyChanged(propertyName);
		}	
		public void SetNavigationTarget(string target)
		{
			// The flag is checked only when the command is built, so switching it off after Text
			// was set leaves the existing command in place. Restriction, by contrast, is read at
			// click time because the lambda reads this.Restriction.
			if(UseDefaultNavigation)
			{
				this.Command = new Command(o => {
					NavigationService.NavigateTo(new NavigationData(target,this.Restriction));
				});
			}
		}
	}
}
