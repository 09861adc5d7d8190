/*
 * Lets the user set the time, bell, vibration and on/off state of a daily reminder, keeping the
 * controls and the stored Utils.Settings in step. loadImpulssettings pushes the stored values into
 * the switches, the button text and the label. saveImpulsSettings reads them back, stores them and
 * registers the notification again. The reminder time passes through the text of
 * btnChangeTimeForImpulsReminder in HH:mm form: the picker writes that text and saving parses it,
 * so the format must be kept. Any exception during constructor setup goes to ExceptionHandler
 * instead of propagating.
 */
namespace MiveLio
{
    using System;

    using Xamarin.Forms;
    public partial class TagesimpulsSettingsPage : ContentPage
    {
        private readonly bool bTrace = true;
        public TagesimpulsSettingsPage()
        {
            try
            {
                this.InitializeComponent();
                this.BindingContext = this;
                this.Title = "Einstellungen Tagesimpuls";
                // A stored time of zero is treated as unset and shown as 08:00 in the picker. This
                // changes only the local settings object and is not written back with Set here.
                Utils.Settings _settings = Utils.Settings.Get();
                if (_settings.tsImpulsReminder.TotalMilliseconds == 0)
                {
                    _settings.tsImpulsReminder = new TimeSpan(8, 0, 0);
                }
                this.Picker.Time = _settings.tsImpulsReminder;

                this.loadImpulssettings();

                // Reloads the stored time into the picker before focusing it, so the picker opens
                // on the stored value.
                this.btnChangeTimeForImpulsReminder.Clicked += (sender, e) =>
                    {
                        _settings = Utils.Settings.Get();
                        Picker.Time = _settings.tsImpulsReminder;
                        this.Picker.Focus();
                    };

                // The flag is stored first, so that saveImpulsSettings, which fetches the settings
                // again, keeps the new value and registers the notification with it.
                this.btnActivateImpuls.Clicked += (sender, e) =>
                    {
                        _settings = Utils.Settings.Get();
                        _settings.bShowImpulsReminder = !_settings.bShowImpulsReminder;
                        Utils.Settings.Set(_settings);
                        this.saveImpulsSettings();
                        this.loadImpulssettings();
                    };
                // A picked time only changes the button text. Nothing is stored until a switch is
                // toggled, the activate button is pressed or the page disappears. A pick of 00:00
                // is given one second, which the HH:mm text does not show.
                this.Picker.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                    {
                        var time = Picker.Time;

                        if (Picker.Time.Hours == 0)
                        {
                            if (Picker.Time.Minutes == 0)
                            {
                                time = new TimeSpan(time.Hours, time.Minutes, 1);
                            }
                        }
                        this.btnChangeTimeForImpulsReminder.Text = time.Hours.ToString("D2") + ":" + time.Minutes.ToString("D2") ;
                    }
                };

                this.swGong.Toggled += (object sender, ToggledEventArgs e) =>
                    {
                        this.saveImpulsSettings();
                    };

                this.swVibes.Toggled += (object sender, ToggledEventArgs e) =>
                    {
                        this.saveImpulsSettings();
                    };
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Stores the last picked time, because the picker handler never saves it.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.saveImpulsSettings();
        }

        /// <summary>
        /// The label reuses the button's formatted time, so the button text has to be set before
        /// the label.
        /// </summary>
        private void loadImpulssettings()
        {
            Utils.Settings _settings = Utils.Settings.Get();
            this.swGong.IsToggled = _settings.bImpulsReminderWithBell;
            this.swVibes.IsToggled = _settings.bImpulsReminderWithVibration;
            this.btnChangeTimeForImpulsReminder.Text = _settings.tsImpulsReminder.Hours.ToString("D2") + ":" + _settings.tsImpulsReminder.Minutes.ToString("D2");
            if (_settings.bShowImpulsReminder)
            {
                this.lblReminderText.Text = "Du wirst täglich um " + this.btnChangeTimeForImpulsReminder.Text + " an deinen Tagesimpuls erinnert";
                this.btnActivateImpuls.Text = " Tagesimpuls deaktivieren ";
                this.btnActivateImpuls.Style = (Style)Xamarin.Forms.Application.Current.Resources["SolidGreenBlackBorderButtonStyle"];
            }
            else
            {
                this.lblReminderText.Text = "Du wirst zur Zeit nicht an deinen Tagesimpuls erinnert";
                this.btnActivateImpuls.Text = " Tagesimpuls aktivieren ";
                this.btnActivateImpuls.Style = (Style)Xamarin.Forms.Application.Current.Resources["SolidBlackButtonStyle"];
            }
        }

        /// <summary>
        /// Reads the time back from the HH:mm button text. For "07:45", characters 0–1 give 7 hours
        /// and characters 3–4 give 45 minutes; a part that fails to parse becomes 0. Set comes
        /// before loadImpulssettings so the reload shows the values just stored, and the
        /// notification is registered again after every save.
        /// </summary>
        private void saveImpulsSettings()
        {
            Utils.Settings _settings = Utils.Settings.Get();
            _settings.bImpulsReminderWithBell = this.swGong.IsToggled;
            _settings.bImpulsReminderWithVibration = this.swVibes.IsToggled;
            int hours = 0;
            int.TryParse(this.btnChangeTimeForImpulsReminder.Text.Substring(0, 2), out hours);
            int minutes = 0;
            int.TryParse(this.btnChangeTimeForImpulsReminder.Text.Substring(3, 2), out minutes);
            TimeSpan timeSpan = new TimeSpan(hours, minutes, 0);
            _settings.tsImpulsReminder = timeSpan;
            Utils.Settings.Set(_settings);
            this.loadImpulssettings();
            App.Instance.Plattform.NotifierTagesImpuls.RegisterTagesImpulsNotification(Text.SellaRex, Text.ImpulsBody);
        }
    }
}
