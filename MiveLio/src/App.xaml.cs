/*
 * Builds the app's shell when constructed. The constructor stores itself in the static Instance,
 * keeps the platform object and creates the account entitlement from its file access, then loads
 * the first page. LoadFirstPage installs a master-detail page whose detail wraps MainPage in an
 * HLNavigationPage. Other pages reach that shell through these static fields.
 */
using MiveLio.Controls;
using MiveLio.Utils;
using System;
using System.Linq;
using Xamarin.Forms;

namespace MiveLio
{
	public partial class App : Application
	{
		public static App Instance;
        public static Page mainPage;

		public static MasterDetailPage MDPage;

		public string Error { get; set; } = "Kein Fehler";
		public string User { get; set; } = "Kein Anwender";

        public PlattformDependent Plattform { get; private set; }
        public AccountEntitlement AccountInfo { get; private set; }

        public App(PlattformDependent plattform)
		{
			InitializeComponent();

			// Instance must be set before LoadFirstPage, because LoadFirstPage assigns MainPage
			// through it.
			Instance = this;
            Instance.Plattform = plattform;
            Instance.AccountInfo = new AccountEntitlement(plattform.FileAccess);

			LoadFirstPage();
        }

		internal static void LoadFirstPage()
		{
			try
			{
				Settings.Get();
                
				mainPage = new MainPage(new AppStart());

                MDPage = new MasterDetailPage
                {
                    Master = new MenuPage(),
                    Detail = new HLNavigationPage(mainPage)
				};

				PrepareNavigationPage();

                Instance.MainPage = MDPage;
            }
			catch (Exception e)
			{
				// Any startup exception goes to ExceptionHandler; if it happens before the last
				// step, MainPage stays unassigned.
				ExceptionHandler.Handle(e);
			}
		}

		private static void PrepareNavigationPage()
		{
			// Detail was just created as an HLNavigationPage, so this cast yields it.
			var navPage = MDPage.Detail as HLNavigationPage;
			navPage.BarTextColor = Color.White;
			// The match ignores case, so "Exit" and "EXIT" both get the light icon.
			var exitButton = navPage.ToolbarItems.FirstOrDefault(e => e.Text.ToLower() == "exit");

			if(exitButton != null)
			{
				exitButton.Icon = "exit_light.png";
			}
			MDPage.Master.Icon = "menu_light.png";
		}

		protected override void OnStart()
		{
		}

		protected override void OnSleep()
		{
		}

		protected override void OnResume()
		{
		}
	}
}
