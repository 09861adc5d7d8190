/*
 * Builds the side-menu link list: a fixed set of entries, a separator entry, and after it the
 * non-blacklisted exercises and videos, newest first. Initialize replaces LinkList and hooks each
 * link and inserted exercise to a handler that mirrors an exercise's Loading flag onto its link's
 * IsDownloading. It then raises a change for LinkList so bound views reload. Settings are read
 * again for each inserted item to mark favourites by title.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using MiveLio.Api.Models;
using MiveLio.Utils;

namespace MiveLio.ViewModel
{
	public class MenuData : BaseViewModel
	{
		public MenuData()
		{
            LinkList = new ObservableCollection<MenuLink>();
		}
	
		public ObservableCollection<MenuLink> LinkList { get; set; }

	    public MenuLink PremiumItem { get; set; }

	    /// <summary>
	    /// Ids that fixed entries below also use; Initialize filters them out of the dynamic
	    /// section.
	    /// </summary>
	    List<string> exblacklist = new List<string>() { Constants.ExIdHandPositioning, Constants.ExIdIntroduction, Constants.ExIdPhilosophy, Constants.ExIdFormula, Constants.ExId24Minutes, Constants.ExIdFFlash };

	    public void resetLinkListIsDownloadingFlags()
		{
			foreach (MenuLink link in LinkList)
			{
				link.IsDownloading = false;
			}
		}
        public void Initialize(List<Exercise> exercises, List<Video> videos)
		{
			try
			{
				// With no exercises nothing is rebuilt and the previous LinkList stays, so videos
				// alone never populate the menu.
				if (exercises != null && exercises.Count > 0)
				{
					var exerciseMenuItem = new MenuLink("Ergänzende Übungen", AccountStatus.Anonym, "Ergänzende Übungen", false);

					// For active premium members the separator's restriction is raised to Locked.
					if (App.Instance.AccountInfo.IsMembershipActive && 
							App.Instance.AccountInfo.Status==AccountStatus.Premium)
					{
						exerciseMenuItem.Restriction = AccountStatus.Locked;
					}

					var linkList = new ObservableCollection<MenuLink>
					{
						new MenuLink("sellarex bewerten", AccountStatus.Anonym),
						new MenuLink("Über sellarex", AccountStatus.Anonym),
					    new MenuLink("Philosophie",AccountStatus.Anonym, Constants.ExIdPhilosophy), // Die Philosophie hinter sellarex (help info item)
                        new MenuLink("Einführung", AccountStatus.Anonym, Constants.ExIdIntroduction), // So sag ich's (help info item)
					    new MenuLink("Handhaltungen",AccountStatus.Basis, Constants.ExIdHandPositioning), // So mach ich's (help info item)
					    new MenuLink("12 Minuten",AccountStatus.Basis, Constants.ExIdFormula){Icon = IconSource.Logo},
					    new MenuLink("24 Minuten",AccountStatus.Basis, Constants.ExId24Minutes){Icon = IconSource.Logo},
					    new MenuLink("formula flash",AccountStatus.Basis, Constants.ExIdFFlash){Icon = IconSource.Logo},
                        new MenuLink("Tagesimpuls", AccountStatus.Basis),
                        new MenuLink("Tagesimpulseinstellungen", AccountStatus.Basis),
					    new MenuLink("Timer", AccountStatus.Basis),
					    new MenuLink("Blog", AccountStatus.Basis),
					    exerciseMenuItem, // Ergänzende Übungen -> Premium-section separator
					    // Premium items --- Muss bleiben (saubere Trennung Übersicht etc.)
					    new MenuLink("FAQ",AccountStatus.Anonym),
					    new MenuLink("Max M. Muster",AccountStatus.Anonym),
					    new MenuLink("Teilen",AccountStatus.Anonym){Icon = IconSource.Share},
					    new MenuLink("Facebook",AccountStatus.Anonym){Icon = IconSource.Facebook},
					    new MenuLink("Feedback",AccountStatus.Basis),
					    new MenuLink("Datenschutzerklärung",AccountStatus.Anonym),
					    new MenuLink("Impressum",AccountStatus.Anonym)
					};
					this.LinkList = linkList;

					foreach (var link in this.LinkList)
					{
					    link.PropertyChanged += Exercise_PropertyChanged;
					}

				    // Index nach "Ergänzende Übungen":
				    PremiumItem = LinkList.FirstOrDefault(m => m.Text == "Ergänzende Übungen");
                    // The separator sits at index 12, so the newest item goes to 13, the next to
                    // 14 and so on. Pre-incrementing keeps the inserted items in sorted order.
                    var startIndex = LinkList.IndexOf(PremiumItem);

                    //Neue Übungen/Videos:

				    List<ISortable> list = new List<ISortable>(exercises);
				    // If videos is null, AddRange throws, which lands in the catch below and is
				    // reported as a broken exercise list.
				    list.AddRange(videos);

				    // A descending sort on a nullable time puts items without a publish time last.
				    // The query is deferred and runs again for each enumeration below, giving the
				    // same order because list does not change.
				    var newItems = list.Where(arg => !exblacklist.Contains(arg.Id)).OrderByDescending(arg => arg.Published);

			        var neuestesItem = newItems.FirstOrDefault();

				    if (neuestesItem != null)
				    {
				        InsertExerciseOrVideo(neuestesItem, ++startIndex, IconSource.New); // neue Übung bekommt ein neues.png.
				    }
				    foreach (var other in newItems)
                    {
                        // Skips the newest item, which is already inserted; any item sharing its
                        // Id is skipped as well.
                        if (other.Id != neuestesItem.Id)
                        {
                            InsertExerciseOrVideo(other, ++startIndex, IconSource.Audio);
                        }
			        }
				    
				    OnPropertyChanged(nameof(LinkList));
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex, Errors.ExceriseListBroken);
			}
		}

	    private void InsertExerciseOrVideo(ISortable item, int index, string iconSource)
	    {
	        if (item is Exercise)
	        {
	            InsertExercise((Exercise) item, index, iconSource);
	        }
	        else
	        {
	            // A video keeps the New icon when it is the newest entry; any other icon passed in
	            // becomes the video icon.
	            InsertVideo((Video) item, index, iconSource==IconSource.New?iconSource:IconSource.Video);
	        }
	    }

	    private void InsertExercise(Exercise item, int index, string iconSource )
		{
			var favorites = Settings.Get().lFavoriten;

		    var newItem = new MenuLink(item.Title, AccountStatus.Premium, item.Id, true, true, true,
		        favorites.Contains(item.Title));
		    newItem.Icon = iconSource;
			// Subscribing the exercise itself lets its Loading changes reach the handler below.
			item.PropertyChanged += Exercise_PropertyChanged;

			newItem.PropertyChanged += Exercise_PropertyChanged;
			
			LinkList.Insert(index, newItem);
		}

        private void InsertVideo(Video item, int index, string iconSource)
        {
            var favorites = Settings.Get().lFavoriten;

            var newItem = new MenuLink(item.Title, AccountStatus.Premium, item.Id, true, true, true, favorites.Contains(item.Title));
            newItem.Icon = iconSource;

            LinkList.Insert(index, newItem);
        }

		void Exercise_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "IsDownloading")
				{
					// ignore this, since we are setting it in the code ourselves
				}
				else if (e.PropertyName == "Loading")
				{
					// Updates the first link whose text starts with the exercise title. A sender
					// that is not an Exercise, or a title with no matching link, throws, and the
					// empty catch swallows it.
					var exercise = sender as Exercise;
					LinkList.FirstOrDefault(m => m.Text.StartsWith(exercise.Title)).IsDownloading = exercise.Loading;
				}
			}
			catch { }
		}
		
	}
}
