/*
 * View model for one quote, with a single switch row that mirrors the IsShowNewQuotes setting. The
 * API constructor loads settings, sets the switch from them and subscribes to it. Every later
 * change of the switch writes the flag back and saves the whole settings object. Equality compares
 * id, author and text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using MiveLio.Api.Models;
using MiveLio.UiLogic;
using MiveLio.Utils;
using Xamarin.Forms;
using Settings = MiveLio.Utils.Settings;

namespace MiveLio.ViewModel
{
	public class Quote: BaseViewModel
	{
	    private string id;
	    private Settings settings;
	    private string author;
	    private string text;

	    public Quote()
	    {
	        
	    }

        public Quote(MiveLio.Api.Models.Quote model)
		{
            id = model.Id;
            text = model.Text;
            author = model.Author;
            ItemList = new List<SwitchItem>(){new SwitchItem(){Text = "neue Zitate automatisch anzeigen"} };
            var settingsSerializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);
            settings = settingsSerializer.Load<Settings>();
		    ItemList[0].IsChecked = settings.IsShowNewQuotes;
		    ItemList[0].PropertyChanged += Quote_PropertyChanged;
            settingsSerializer.Save(this);
        }

	    /// <summary>
	    /// Saves the settings object captured at construction, so settings changed elsewhere since
	    /// then are overwritten.
	    /// </summary>
	    void Quote_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	    {
	        settings.IsShowNewQuotes = ItemList[0].IsChecked;
            var settingsSerializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);
            settingsSerializer.Save(settings);
	    }
	    public string Id
		{
			get { return this.id; }
			set
			{
				this.id = value;
				this.OnPropertyChanged();
			}
		}
		public string Author
		{
			get { return this.author; }
			set
			{
				this.author = value;
				this.OnPropertyChanged();
			}
		}
		public string Text
		{
			get { return this.text; }
			set
			{
				this.text = value;
				this.OnPropertyChanged();
			}
		}
        

		/// <summary>
		/// Any object that is not a Quote, including null, yields false. Two quotes are equal only
		/// when Author, Text and Id all match.
		/// </summary>
		public override bool Equals(object obj)
		{
			var result = obj is Quote;
			if (result == true)
			{
				var q = obj as Quote;
				result = this.Author == q.Author && this.Text == q.Text && this.Id == q.Id;
			}
			return result;
		}
		public List<SwitchItem> ItemList { get; set; }
		/// <summary>
		/// Only IsChecked raises change notifications; Text is a plain property.
		/// </summary>
		public class SwitchItem : BaseViewModel
		{
			private bool ischecked;
			public  string Text { get; set; }
			public bool IsChecked
			{
				get { return this.ischecked; }
				set
				{
					this.ischecked = value;
					this.OnPropertyChanged();
				}
			}
		}
	}
}
