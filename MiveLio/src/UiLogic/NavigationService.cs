/*
 * Routes every navigation request in the app. A static table maps fixed page names to page types
 * and navigation bar colours, and names not in the table are looked up as exercises and then as
 * videos. Initialize must run first: it creates the shared exercise, video and daily impulse
 * handlers, wires their Loaded events to rebuild the menu, and fills the table, which GetPage,
 * IsPushInNavigationStack and GetNavbarBackgroundColor read without filling it themselves.
 * NavigateTo checks the account's access, builds the page through GetPage, and either replaces the
 * master-detail Detail with a new navigation page or pushes onto the current one. SetParameters
 * and GetParameter keep per-name arguments on table entries for page constructors to read.
 */
using MiveLio.Api.Models;
using MiveLio.Controls;
using MiveLio.UiLogic;
using MiveLio.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Exercise = MiveLio.ViewModel.Exercise;
using Video = MiveLio.ViewModel.Video;

namespace MiveLio.UiLogic
{
    /// <summary>
    /// This class handles the navigation through the app.
    /// If a new Exercise, Video or Page is included, it needs to be added to this class.
    /// 
    /// How tho add a new page: First add a constant for the page name, then add the page
    /// to the items list and set it's settings there. When you have added a name before, 
    /// it is all you need to use for displaying the page.
    /// </summary>
    public class NavigationService
    {
        /// <summary>
        /// Created once by Initialize and shared through the static properties below; they stay
        /// null until Initialize has run.
        /// </summary>
        private static ExerciseHandler exerciseHandler;
        private static VideoHandler videoHandler;
        private static DailyImpulseHandler dailyImpulseHandler;

        /// <summary>
        /// Each Pa constant is both the key into the pages table and the title given to the
        /// navigation page built for it; the empty string is the key of the main page.
        /// </summary>
        public const string PaMain = "";
        public const string PaIntro = "Einführung";
        public const string PaStart = "Start";

        // lession-related pages
        public const string PaLessionPage = "Text lesen";

        public const string PaTimer = "Timer";
        public const string PaPhilosophy = "Philosophie";
        public const string PaFormula = "12 Minuten";
        public const string PaFormula24 = "24 Minuten";
        public const string PaFFormula = "formula flash";
        public const string PaTagesimpulseinstellungen = "Tagesimpulseinstellungen";
        public const string PaQuote = "Zitat des Monats";
        //Ergänzende Übungen
        public const string PaPremium = "Ergänzende Übungen";

        public const string PaFeedback = "Feedback";
        public const string PaForum = "Blog";
        public const string PaDebugInfo = "DebugInfo";

        public const string PaBewerten = "sellarex bewerten";

        //FAQ
        public const string PaFAQ = "FAQ";

        public const string PaFaqAnswers = "FAQ - Antwort";

        public const string PaAuthor = "Max M. Muster";

        //Teilen
        public const string PaShare = "Teilen";

        //Impressum
        public const string PaImprint = "Impressum";

        //Anmeldung
        public const string PaRegistration = "Anmeldung";

        //Handhaltung
        public const string PaHandPositions = "Handhaltungen";

        public const string PaFacebook = "Facebook";

        public const string PaAnnouncementInfo = "Vorschau";

        public const string PaTagesImpuls = "Tagesimpuls";

        public const string PaNachAnmeldeInfo = "Über sellarex";

        public const string PaPrivacy = "Datenschutzerklärung";

        public const string PaConsulting = "Live-Coaching mit Max";
        public const string PaConsRegister = "Anmelden zum Live-Coaching";

        public const string PaSleepStories = "Schlaf gut";

        /// <summary>
        /// Maps each fixed page name to its NavigationItem; null until fillPages runs, which
        /// Initialize, SetParameters and GetParameter trigger.
        /// </summary>
        private static Dictionary<string, NavigationItem> pages;

        public static ExerciseHandler ExerciseHandler
        {
            get { return NavigationService.exerciseHandler; }
        }

        public static VideoHandler VideoHandler
        {
            get { return NavigationService.videoHandler; }
        }

        public static DailyImpulseHandler DailyImpulseHandler
        {
            get { return NavigationService.dailyImpulseHandler; }
        }

        /// <summary>
        /// Navigates to a navigation target (ExerciseTitle, VideoTitle, PageTitle)
        /// </summary>
        /// <param name="data"></param>
        public static void NavigateTo(NavigationData data)
        {
            string nameOrId = data.Target;
            try
            {
                // Feedback and rating are handled before any page lookup because they open an
                // external action, the mail composer or the store review page, instead of a page.
                if (nameOrId == PaFeedback)
                {
                    string subject = NavigationService.PaFeedback;
                    string body = string.Empty;
                    App.Instance.Plattform.Dialogs.ComposeMail(subject, body, new string[] { "info@mailbox.example" });
                }
                else
                    if (nameOrId == PaBewerten)
                    {
                        var releaseInfo = App.Instance.Plattform.ReleaseNumber;
                        Plugin.StoreReview.CrossStoreReview.Current.OpenStoreReviewPage(releaseInfo.GetPackageName());
                    }
                    else
                    {
                        Page page = GetPage(nameOrId); //liefert eine MainPage (Bibliothek) anstelle einer TagesimpulsPage (Tagesimpuls)

                        // Tagesimpuls muss auch auf die MainPage navigieren, 
                        // damit der ExitButton in der HLNavigationPage funktioniert
                        if (nameOrId == NavigationService.PaTagesImpuls)
                        {
                            ((MainPage)page).ShowTagesImpuls = true;
                        }

                        AccountEntitlement ae = App.Instance.AccountInfo;

                        // && binds tighter than ||, so access is granted when the link needs no
                        // account (Anonym), or when the account status is at least the restriction
                        // and the membership is active. For example, a restriction above the
                        // user's status is denied even with an active membership.
                        bool allowAccess = (data.Restriction <= ae.Status) && ae.IsMembershipActive || (data.Restriction == AccountStatus.Anonym);
                        if (allowAccess)
                        {
                            page.Icon = "settings.png";

                            // The page shows the caller's display title, while the navigation page
                            // built below uses the target name as its title.
                            page.Title = data.Title;
                            if (page is StepPlayerPage)
                            {
                                // When both the target and the current detail page are step
                                // players, the main page is shown first through a recursive
                                // NavigateTo, and only then is the new player's page set up.
                                if (((HLNavigationPage)App.MDPage.Detail).CurrentPage is StepPlayerPage)
                                {
                                    NavigateTo(new NavigationData(NavigationService.PaMain, AccountStatus.Anonym));
                                }
                            }
                            // Names outside the table, such as exercises and videos, and table
                            // entries with PushInStack false become the root of a new
                            // HLNavigationPage that replaces Detail. In the table as filled, only
                            // the FAQ answer and lesson pages are pushed onto the current stack.
                            if (!IsPushInNavigationStack(nameOrId))
                            {
                                HLNavigationPage navPage = new HLNavigationPage(page)
                                {
                                    BarBackgroundColor = GetNavbarBackgroundColor(nameOrId),
                                    Title = nameOrId,
                                    BarTextColor = Color.White
                                };
                                // The main page and the daily impulse page get no Exit button;
                                // every other root page gets one that navigates back to the main
                                // page.
                                if (nameOrId != NavigationService.PaMain)
                                {
                                    if (nameOrId != NavigationService.PaTagesImpuls)
                                    {
                                        navPage.ToolbarItems.Add(new ToolbarItem("Exit", "exit_light.png", delegate ()
                                        {
                                            NavigateTo(new NavigationData(PaMain, AccountStatus.Anonym));
                                        }));
                                    }
                                }

                                // Autoplay only applies to exercises with more than one step,
                                // because only those are given an OverViewPage by GetPage. The
                                // step player is pushed on top of the overview without animation,
                                // so Back leads to the overview.
                                if (data.AutoPlayExercise && page is OverViewPage)
                                {
                                    try
                                    {
                                        Exercise exercise = (page as OverViewPage).Exercise;
                                        // For a zen story, the step whose Id equals idZenStory is
                                        // selected before the player opens; for example, with step
                                        // ids s1, s2, s3 and idZenStory s3, index 2 is selected.
                                        // If no step matches, the selection stays as it was.
                                        if (data.isZenStory)
                                        {
                                            int index = 0;
                                            foreach (Step step in exercise.Steps)
                                            {
                                                if (step.Id.Equals(data.idZenStory))
                                                {
                                                    exercise.SelectedIndex = index;
                                                    break;
                                                }
                                                index++;
                                            }
                                        }
                                        navPage.Navigation.PushAsync(new StepPlayerPage(exercise), false);
                                    }
                                    catch (Exception x)
                                    {
                                        ExceptionHandler.Handle(x);
                                    }
                                }
                                // Assigning Detail swaps out the whole detail area, and setting
                                // IsPresented to false closes the side menu.
                                App.MDPage.Detail = navPage;
                                App.MDPage.IsPresented = false;
                            }
                            else
                            {
                                // A pushed page sits on top of the current stack, so Back returns
                                // to the page that was showing before.
                                App.MDPage.Detail.Navigation.PushAsync(page);
                            }
                            UpdateNavBarTextColorAndIcons();
                        }
                        else if (data.Restriction != AccountStatus.Locked)
                        {
                            data.ShowUpsellingHint();
                        }
                    }
            }
            catch (Exception ex)
            {
                // Any failure during navigation is passed to ExceptionHandler and does not reach
                // the caller.
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Returns false for names outside the table, so exercises, videos and unknown names always
        /// open as new roots.
        /// </summary>
        private static bool IsPushInNavigationStack(string name)
        {
            bool isPushInNavigationStack = false;
            if (pages.ContainsKey(name))
                isPushInNavigationStack = pages[name].PushInStack;
            return isPushInNavigationStack;
        }

        public static void UpdateNavBarTextColorAndIcons()
        {

        }

        /// <summary>
        /// Table entries use their configured colour. An exercise gets HLGreen when it has several
        /// steps or a single step without images, and HLDarkGrey for a single step with images;
        /// videos and unknown names stay black. For example, a one-step exercise whose step has
        /// images gets HLDarkGrey.
        /// </summary>
        public static Color GetNavbarBackgroundColor(string name)
        {
            Color color = Color.Black;
            if (pages.ContainsKey(name))
                color = pages[name].NavigationBarBackgroundColor;
            else
            {
                Exercise exercise = exerciseHandler.GetExercise(name);
                if (exercise != null)
                {
                    if (exercise.Steps.Count() > 1)
                        color = (Color)Xamarin.Forms.Application.Current.Resources["HLGreen"];
                    else if (!exercise.Steps[0].HasImages)
                        color = (Color)Xamarin.Forms.Application.Current.Resources["HLGreen"];
                    else
                        color = (Color)Xamarin.Forms.Application.Current.Resources["HLDarkGrey"];
                }
            }
            return color;
        }

        /// <summary>
        /// Initializes the handler classes
        /// </summary>
        /// <param name="menuData"></param>
        public static void Initialize(MenuData menuData)
        {
            // The Loaded delegate captures the menuData of this first call and reads videoHandler
            // only when it fires. On later calls the existing handlers are reused and the menu is
            // rebuilt directly from their current lists.
            if (exerciseHandler == null)
            {
                exerciseHandler = new ExerciseHandler(menuData);
                exerciseHandler.Loaded += delegate (List<Exercise> exerciseList)
                {
                    menuData.Initialize(exerciseList, videoHandler.VideoList);
                };
            }
            else
            {
                menuData.Initialize(exerciseHandler.ExerciseList, videoHandler.VideoList);
            }
            // Each Loaded delegate rebuilds the menu from both lists, taking the list that did not
            // change from the other handler.
            if (videoHandler == null)
            {
                videoHandler = new VideoHandler(menuData);
                videoHandler.Loaded += delegate (List<Video> videoList)
                {
                    menuData.Initialize(exerciseHandler.ExerciseList, videoList);
                };
            }
            else
            {
                menuData.Initialize(exerciseHandler.ExerciseList, videoHandler.VideoList);
            }
            if (dailyImpulseHandler == null)
            {
                dailyImpulseHandler = new DailyImpulseHandler(menuData);
            }
            // The page table is filled only once, so later calls keep the existing entries
            // together with any stored parameters.
            if (pages == null)
                fillPages();
        }

        /// <summary>
        /// Returns a blank Page rather than null when no exercise matches.
        /// </summary>
        public static Page GetExercisePlayer(string exerciseId)
        {
            Exercise exercise = exerciseHandler.GetExercise(exerciseId);
            if (exercise != null)
                return new StepPlayerPage(exercise);
            return new Page();
        }

        /// <summary>
        /// A fixed page name wins over a video with the same title, which matches the lookup order
        /// in GetPage.
        /// </summary>
        public static bool IsVideoPage(string name)
        {
            if ((!pages.ContainsKey(name)) && ((videoHandler.GetVideo(name) != null)))
                return true;
            return false;
        }

        /// <summary>
        /// Returns a page depending on the current pages dictionary (if exists), the exercise list (if exists) or simply a blank page
        /// </summary>
        /// <param name="name">name of the page</param>
        /// <returns>the right page for given name</returns>
        public static Page GetPage(string name)
        {
            Page page = null;

            // A new instance of the registered type is created on every call, so page state is not
            // reused between navigations; if construction throws, the error is handled and null is
            // returned.
            if (pages.ContainsKey(name))
            {
                NavigationItem item = pages[name];
                try
                {
                    page = (Page)Activator.CreateInstance(item.PageType);
                }
                catch (Exception x)
                {
                    ExceptionHandler.Handle(x);
                }
            }
            else
            { //if not in dictionary, look in exercise list
                Exercise ex = exerciseHandler.GetExercise(name);
                if (ex != null)
                {
                    // Exercises with zero or one step open straight in the player, and longer ones
                    // open the overview; for example, an exercise with three steps gets an
                    // OverViewPage.
                    if (ex.Steps.Count() <= 1)
                    {
                        page = new StepPlayerPage(ex);
                    }
                    else
                    {
                        page = new OverViewPage();
                        (page as OverViewPage).Exercise = ex;
                    }
                }
                else //..or if still not inside, look into video list
                {
                    Video video = videoHandler.GetVideo(name);
                    if (video != null)
                        page = new VideoPage(video);

                    else
                    { //or if its really nothing, return an empty page
                        page = new Page();
                    }
                }
            }
            return page;
        }

        /// <summary>
        /// Sets parameters to be used in page constructor.
        /// </summary>
        /// <param name="name">name of the page to set parameters for</param>
        /// <param name="argument">parameter object</param>
        internal static void SetParameters(string name, object argument)
        {
            // Unlike GetPage, these two methods fill the table themselves, so parameters can be
            // set before Initialize. Unknown names are ignored, and a stored value stays until it
            // is overwritten.
            if (pages == null)
                fillPages();
            if (pages.ContainsKey(name))
            {
                pages[name].Parameters = argument;
            }
        }

        internal static object GetParameter(string name)
        {
            if (pages == null)
                fillPages();
            object result = null;
            if (pages.ContainsKey(name))
            {
                // Returns null for unknown names and for entries where nothing has been set.
                result = pages[name].Parameters;
            }
            return result;
        }

        /// <summary>
        /// Definition of the navigation items.
        /// Runtime Exercise navigation items will be set through @exerciseHandler.
        /// </summary>
        private static void fillPages()
        {
            // Dictionary.Add throws on a repeated key, so every Pa constant used here must be
            // distinct. Entries built with the three-argument constructor are not pushed onto the
            // stack; only entries built with an explicit true are.
            Dictionary<string, NavigationItem> dictio = new Dictionary<string, NavigationItem>();

            dictio.Add(PaMain, new NavigationItem(PaMain, typeof(MainPage), "HLGreen"));
            // Several names share MainPage; NavigateTo tells the daily impulse entry apart by
            // setting ShowTagesImpuls on the created page.
            dictio.Add(PaTagesImpuls, new NavigationItem(PaTagesImpuls, typeof(MainPage), "HLGreen"));
            dictio.Add(PaTimer, new NavigationItem(PaTimer, typeof(TimerPage), "HLDarkGreen"));
            dictio.Add(PaPremium, new NavigationItem(PaPremium, typeof(MainPage), "HLDarkGrey"));
            dictio.Add(PaTagesimpulseinstellungen, new NavigationItem(PaTagesimpulseinstellungen, typeof(TagesimpulsSettingsPage), "HLDarkGrey"));
            dictio.Add(PaFAQ, new NavigationItem(PaFAQ, typeof(FaqPage), "HLDarkGrey", "", false));
            dictio.Add(PaFaqAnswers, new NavigationItem(PaFaqAnswers, typeof(FaqAnswerPage), "HLDarkGrey", true));
            dictio.Add(PaAuthor, new NavigationItem(PaAuthor, typeof(AuthorPage), "HLDarkGrey", "", false));
            dictio.Add(PaShare, new NavigationItem(PaShare, typeof(SharePage), "HLDarkGrey"));
            dictio.Add(PaLessionPage, new NavigationItem(PaLessionPage, typeof(LessionPage), "HLDarkGrey", true));
            dictio.Add(PaImprint, new NavigationItem(PaImprint, typeof(ImprintPage), "HLDarkGrey"));
            dictio.Add(PaRegistration, new NavigationItem(PaRegistration, typeof(RegistrationPage), "HLDarkGrey", "", false));
            dictio.Add(PaAnnouncementInfo, new NavigationItem(PaAnnouncementInfo, typeof(AnnouncementInfo), "HLDarkGrey", false));
            dictio.Add(PaFacebook, new NavigationItem(PaFacebook, typeof(FacebookPage), "HLDarkGrey", false));
            dictio.Add(PaForum, new NavigationItem(PaForum, typeof(ForumPage), "HLDarkGrey", false));
            dictio.Add(PaFeedback, new NavigationItem(PaFeedback, typeof(FacebookPage), "HLDarkGrey", false));
            dictio.Add(PaNachAnmeldeInfo, new NavigationItem(PaNachAnmeldeInfo, typeof(NachAnmeldeInfo), "HLDarkGrey", false));
            dictio.Add(PaPrivacy, new NavigationItem(PaPrivacy, typeof(Privacy), "HLDarkGrey", false));
            dictio.Add(PaConsulting, new NavigationItem(PaConsulting, typeof(ConsultingPage), "HLDarkGrey", false));
            dictio.Add(PaConsRegister, new NavigationItem(PaConsRegister, typeof(ConsRegister), "HLDarkGrey", false));
            dictio.Add(PaQuote, new NavigationItem(PaQuote, typeof(QuotePage), "HLDarkGrey", false));
            dictio.Add(PaDebugInfo, new NavigationItem(PaDebugInfo, typeof(DebugInfoPage), "HLDarkGrey", false));

            dictio.Add(PaSleepStories, new NavigationItem(PaSleepStories, typeof(MainPage), "HLDarkGrey", false));

            pages = dictio;
        }

        /// <summary>
        /// Describes one fixed page: the type Activator creates, a colour resource key resolved
        /// into the navigation bar colour, whether the page is pushed onto the existing stack, and
        /// a slot for constructor parameters.
        /// </summary>
        public class NavigationItem
        {
            public NavigationItem(string title, Type pageType, string color) : this(title, pageType, color, null, false)
            { }

            public NavigationItem(string title, Type pageType, string color, bool pushinStack) : this(title, pageType, color, null, pushinStack)
            { }

            public NavigationItem() { }

            public NavigationItem(string title, Type pageType, string color, string trackingPoint, bool pushInStack)
            {
                Title = title;
                PageType = pageType;
                Color = color;
                // The colour is resolved at construction, so Application.Current.Resources must
                // already hold the key when fillPages runs.
                NavigationBarBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources[color];
                PushInStack = pushInStack;
            }

            public Type PageType { get; private set; }

            public Color NavigationBarBackgroundColor { get; private set; }

            public string Title { get; private set; }

            public string Color { get; private set; }

            /// <summary>
            /// Written by SetParameters and read by GetParameter; nothing in this class clears it.
            /// </summary>
            public object Parameters { get; set; }

            public bool PushInStack { get; set; }
        }
    }
}
