/*
 * Bindable FAQ entry holding a question, an answer and an optional link.
 */
using System.Net.Http;
using System.Xml.Serialization;
using Xamarin.Forms;


namespace MiveLio.ViewModel
{
	class FaqItem : BaseViewModel
	{
		private string _question;
		private string _answer;
		public string Question
		{
			get { return _question; }
			set
			{
				_question = value;
				OnPropertyChanged(nameof(Question));
			}
		}
		public string Answer
		{
			get { return _answer; }
			set
			{
				_answer = value;
				OnPropertyChanged(nameof(Answer));
			}
		}
		public LinkDefinition Link {get;set;}
		public FaqItem()
        {
		    this._question = string.Empty;
		    this._answer = string.Empty;
        }
		/// <summary>
		/// Goes through the setters so notifications fire. A missing answer gets a fixed German
		/// placeholder text, whereas the parameterless constructor uses empty strings without
		/// notifying.
		/// </summary>
		internal FaqItem(string question, string answer = "Für diese Frage gibt es noch keine Antwort")
		{
			this.Question = question;
			this.Answer = answer;
		}
	}
}
