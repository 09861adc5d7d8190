/*
 * Lets the user book one of the free coaching slots that ConsultingPage.LoadConsulting stored in
 * Settings: lTempSlots holds the slot list and actConsulting the fetched record. The constructor
 * binds the slot list and fills in name and mail from the account. The button runs
 * DoRegisterAsync, which writes name, mail and a timestamp into the chosen UserSlot field of that
 * record and sends the record back. On a 204 answer it saves the booking into Settings, where
 * ConsultingPage reads it later. LoadConsulting must run before this page opens, because only it
 * sets those two Settings values.
 */
using Xamarin.Forms;
using System;
using System.Text.RegularExpressions;
using MiveLio.Api;
using MiveLio.Api.Models;
using Microsoft.Rest;
using MiveLio.UiLogic;
using MiveLio.Utils;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;

namespace MiveLio
{
	public partial class ConsRegister : ContentPage
	{
		/// <summary>
		/// Slot list shown in lvSlots; each item's Nummer, 1 to 10, picks which UserSlot, LinkSlot
		/// and Raum fields of the record are used.
		/// </summary>
		public ObservableCollection<Settings.OneConsultingListItem> lSlots { get; set; }

		public ConsRegister ()
		{
			InitializeComponent();
			// The page binds to itself so the XAML can reach lSlots.
			this.BindingContext = this;

			this.lblSearchingDates.TextColor = Color.Yellow;
			this.lblSearchingDates.Text = "Bitte einen Termin wählen:";


			lSlots = Settings.Get().lTempSlots;
			lvSlots.BindingContext = this;

			// den aktuellen user rausholen (bzw. die Entitlements)
			AccountEntitlement ae = App.Instance.AccountInfo;
			// An account field that is empty or holds this marker leaves its entry blank for the
			// user to fill in.
			const string doesNotExist = "n/a";
			String mail = ae.UserAccount.Mail;
			String name = ae.UserAccount.Name;
			if (!String.IsNullOrEmpty(mail) && (mail != doesNotExist))
			{
				eMail.Text = mail;
			}
			if (!String.IsNullOrEmpty(name) && (name != doesNotExist))
			{
				eName.Text = name;
			}

			this.Title = "Live-Coaching mit Jan";
			// DoRegisterAsync is async void, so the handler only starts it and does not wait for
			// it.
			btnDoRegister.Clicked += (sender, e) => DoRegisterAsync();
		}

		bool ValidateMail()
		{
			// Matches the entry text against the static pattern, and Success is the result; the
			// pattern's ^ and $ anchors mean the whole text must fit, not just part of it.
			Match match = regex.Match(eMail.Text);
			return match.Success;
		}

		private static readonly Regex regex = new Regex(@"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+\/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
									@"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);

		/// <summary>
		/// Books the selected slot. All inputs and the button are disabled before the request so
		/// the choice and the entries cannot change while it runs.
		/// </summary>
		private async void DoRegisterAsync()
		{
			// Without a selection nothing is sent and the prompt text is shown again.
			if (lvSlots.SelectedItem == null)
			{
				this.lblSearchingDates.TextColor = Color.Yellow;
				this.lblSearchingDates.Text = "Bitte einen Termin wählen:";
				return;
			}

			Consulting consulting = Settings.Get().actConsulting;

			this.lblSearchingDates.TextColor = Color.Yellow;
			this.lblSearchingDates.Text = "Registriere deinen Termin. Bitte warten...";
			this.lvSlots.IsEnabled = false;
			this.eMail.IsEnabled = false;
			this.eName.IsEnabled = false;
			this.btnDoRegister.IsEnabled = false;

			string sLink = "";
			string sRaum = "";
			// Nummer picks one of ten branches. A number outside 1 to 10 fills no UserSlot and
			// leaves link and room empty, but Text is still set below.
			int nSel = ((Settings.OneConsultingListItem)lvSlots.SelectedItem).Nummer;
			// Each branch stores "name|mail|timestamp" in the matching UserSlot, with the
			// timestamp in the format "dd.MM.yy hh:mm", where hh is the 12-hour clock. It also
			// takes that slot's link and room for saving later.
			if (nSel == 1) 
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot1 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot1;
				sRaum = consulting.Raum1;
			}
			else if (nSel == 2)
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot2 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot2;
				sRaum = consulting.Raum2;
			}
			else if (nSel == 3)
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot3 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot3;
				sRaum = consulting.Raum3;
			}
			else if (nSel == 4)
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot4 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot4;
				sRaum = consulting.Raum4;
			}
			else if (nSel == 5)
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot5 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot5;
				sRaum = consulting.Raum5;
			}
			else if (nSel == 6)
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot6 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot6;
				sRaum = consulting.Raum6;
			}
			else if (nSel == 7)
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot7 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot7;
				sRaum = consulting.Raum7;
			}
			else if (nSel == 8)
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot8 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot8;
				sRaum = consulting.Raum8;
			}
			else if (nSel == 9)
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot9 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot9;
				sRaum = consulting.Raum9;
			}
			else if (nSel == 10)
			{
				// ReSharper disable once PossibleNullReferenceException
				consulting.UserSlot10 = eName.Text + "|" + eMail.Text + "|" + DateTime.Now.ToString("dd.MM.yy hh:mm");
				sLink = consulting.LinkSlot10;
				sRaum = consulting.Raum10;
			}		
			// Text carries the slot number, e.g. "3" for the third slot; the cancel request in
			// ConsultingPage fills the same field the same way.
			consulting.Text = nSel.ToString();

			// Sends the whole record, now with the filled UserSlot, back to the service.
			var resp = await consulting.UpdateConsultingWithOperationResponseAsync(consulting);

			// 204 (No Content) is the only status treated as success. Any other code takes the
			// error branch and is shown to the user.
			if ((int)resp.Response.StatusCode == 204)
			{
				// alles geupdatet!
				Settings mySettings = Settings.Get();
				mySettings.strConsName = eName.Text;
				mySettings.strConsMail = eMail.Text;
				// Datum and Zeit come from LoadConsulting in the formats "dd.MM.yyyy" and "HH:mm".
				// The ConsultingPage constructor parses them back with exactly that joined format,
				// so they must keep it.
				mySettings.strConsDatum = ((Settings.OneConsultingListItem)lvSlots.SelectedItem).Datum;
				mySettings.strConsUhrzeit = ((Settings.OneConsultingListItem)lvSlots.SelectedItem).Zeit;
				mySettings.strConsLink = sLink;
				mySettings.strConsRaum = sRaum;
				mySettings.nConsSlotnummer = nSel;
				// The ID and slot number are what the cancel request later needs to point at this
				// booking.
				mySettings.strConsID = consulting.Id;
				Settings.Set(mySettings);

				this.lblSearchingDates.TextColor = Color.Green;
				this.lblSearchingDates.Text = "Danke. Dein Termin ist registriert! Du bekommst nun eine Bestätigungsmail.";
				await this.DisplayAlert("Live-Coaching mit Jan", "Danke. Dein Termin ist registriert! Du bekommst nun eine Bestätigungsmail.", "OK");
				App.Instance.Plattform.NotifierTagesImpuls.RegisterTagesImpulsNotification(Text.SellaRex, Text.ImpulsBody);
				NavigationService.NavigateTo(new NavigationData(NavigationService.PaMain, AccountStatus.Anonym, null));
			}
			else
			{
				this.lblSearchingDates.TextColor = Color.Red;
				this.lblSearchingDates.Text = "Achtung! Dein Termin konnte nicht registriert werden! Bitte prüfe deine Internetverbindung und versuche es dann noch mal.";
				await this.DisplayAlert("Live-Coaching mit Jan", "Achtung! Dein Termin konnte nicht registriert werden! Bitte prüfe deine Internetverbindung und versuche es dann noch mal.\nFehlermeldung des Servers: " + resp.Response.StatusCode.ToString(), "OK");
			}
		}
	}
}
