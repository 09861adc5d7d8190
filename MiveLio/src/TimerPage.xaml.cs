/*
 * Counts down a total time split into equal interval steps, ringing a bell at the start, at each
 * interval boundary and at the end. The page keeps a total, a step count and an interval equal to
 * total divided by steps; each plus or minus button changes one of them and recomputes another.
 * Starting runs a 50 ms polling loop that takes the remaining time from the wall clock, grows a
 * progress bar and plays sounds. Clearing bIsRunning ends that loop at its next tick, and leaving
 * the page stops, resets and silences it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiveLio.Controls;

namespace MiveLio
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TimerPage : ContentPage
    {
        /// <summary>
        /// Returned by the tick callback, so setting it false ends the polling loop after its next
        /// tick.
        /// </summary>
        private bool bIsRunning;
        private int nIntervalSteps;
        private TimeSpan tsGesamtMinutes;
        private TimeSpan tsMinutesToGO;
        private TimeSpan tsIntervalMinutes;

        private IAudioPlayer _audioPlayer;

        public TimerPage ()
		{
            InitializeComponent ();

            Title = "Timer";

            bIsRunning = false;
            // With one step the interval equals the total.
            tsGesamtMinutes = TimeSpan.FromMinutes (12);
            tsIntervalMinutes = TimeSpan.FromMinutes (12);
            nIntervalSteps = 1;

            _audioPlayer = App.Instance.Plattform.AudioPlayer;
    
            UpdateText ();

            btnStartStop.Clicked += (sender, e) => 
            {
                try
                {
                    if (bIsRunning)
                    {
                        StopTimer();
                        btnStartStop.Text = "Timer starten";
                    }
                    else
                    {
                        StartTimer();
                        btnStartStop.Text = "Timer stoppen";
                    }
                    UpdateText();
                    UpdateButton();
                }
                catch 
                {                
                    // Exceptions are swallowed; only an attached debugger is stopped.
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                }
            };

            btnPlusMinutes.Clicked += (sender, e) =>
            {
                // This button keeps totals below one hour; at 59 minutes or more it does nothing.
                if (tsGesamtMinutes.TotalMinutes < 59)
                {
                    tsGesamtMinutes = tsGesamtMinutes.Add(new TimeSpan(0, 1, 0));
                    // For example 13 minutes over 3 steps gives an interval of about 4.33 minutes,
                    // shown as 04:20.
                    float fRatio = (float)tsGesamtMinutes.TotalMinutes / nIntervalSteps;
                    tsIntervalMinutes = TimeSpan.FromMinutes(fRatio);
                    UpdateText();
                }
            };
            btnMinusMinutes.Clicked += (sender, e) =>
            {
                if (tsGesamtMinutes.TotalMinutes > 1)
                {
                    tsGesamtMinutes = tsGesamtMinutes.Subtract(new TimeSpan(0, 1, 0));
                    float fRatio = (float)tsGesamtMinutes.TotalMinutes / nIntervalSteps;
                    tsIntervalMinutes = TimeSpan.FromMinutes(fRatio);
                    UpdateText();
                }
            };
            btnPlusIntervallMinutes.Clicked += (sender, e) =>
            {
                // Checks the minutes component, and grows the interval only while it is below the
                // total; the total then becomes steps times interval, so 2 steps of 29 minutes
                // become 2 of 30 and a total of 60.
                if (tsIntervalMinutes.Minutes < 59)
                {
                    if (tsIntervalMinutes.TotalSeconds < tsGesamtMinutes.TotalSeconds)
                    {
                        tsIntervalMinutes = tsIntervalMinutes.Add(new TimeSpan(0, 1, 0));
                        tsGesamtMinutes = TimeSpan.FromMinutes(nIntervalSteps * tsIntervalMinutes.TotalMinutes);
                    }
                }
                UpdateText();
            };
            btnMinusIntervallMinutes.Clicked += (sender, e) =>
            {
                // Keeps the interval at one minute or more.
                if (tsIntervalMinutes.TotalMinutes > 1)
                {
                    tsIntervalMinutes = tsIntervalMinutes.Subtract(new TimeSpan(0, 1, 0));
                    // For example 3 steps of 5 minutes become 3 of 4 and a 12-minute total.
                    tsGesamtMinutes = TimeSpan.FromMinutes(nIntervalSteps * tsIntervalMinutes.TotalMinutes);
                }
                UpdateText();
            };
            btnPlusIntervallSteps.Clicked += (sender, e) =>
            {
                // Steps have no upper bound; 12 minutes over 5 steps gives an interval of 2:24.
                nIntervalSteps = nIntervalSteps + 1;
                float fRatio = (float)tsGesamtMinutes.TotalMinutes / nIntervalSteps;
                tsIntervalMinutes = TimeSpan.FromMinutes(fRatio);
                UpdateText();
            };
            btnMinusIntervallSteps.Clicked += (sender, e) =>
            {
                // At one step the count stays, but the interval is still reset to the total.
                if (nIntervalSteps > 1)
                    nIntervalSteps = nIntervalSteps - 1;
                float fRatio = (float)tsGesamtMinutes.TotalMinutes / nIntervalSteps;
                tsIntervalMinutes = TimeSpan.FromMinutes(fRatio);
                UpdateText();
            };
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            // Stops the loop so no bell rings after the page is gone.
            StopTimer();
            ResetTimer();
            _audioPlayer.Pause();
            base.OnDisappearing();
        }

        private void UpdateText()
        {
            if (bIsRunning)
            {
                // Whole minutes are not wrapped at 60, e.g. 75 minutes show as "75:00".
                lblMinutes.Text = string.Format("{0:00}:{1:00}", (int)tsMinutesToGO.TotalMinutes, tsMinutesToGO.Seconds);
                lblGesamtZeit.Text = "Restzeit in Minuten";
            }
            else
            {
                lblMinutes.Text = string.Format("{0:00}:{1:00}", (int)tsGesamtMinutes.TotalMinutes, tsGesamtMinutes.Seconds);
                lblGesamtZeit.Text = "Gesamtzeit in Minuten";
            }
            // The mm format shows only the minutes component, so an interval of 60 minutes
            // displays as 00:00.
            string sInterval = tsIntervalMinutes.ToString(@"mm\:ss");
            lblIntervallMinutes.Text = sInterval + " Minuten";
            // Adds the plural ending: "1 Schritt", "3 Schritte".
            lblIntervallSteps.Text = string.Format("{0} Schritt", nIntervalSteps) + (nIntervalSteps > 1 ? "e" : "");
        }

        private void UpdateButton()
        {
            // Hiding the adjust buttons while running keeps total, steps and interval fixed during
            // the countdown.
            if (bIsRunning)
            {
                btnStartStop.Style = (Style)Application.Current.Resources["SolidGreenBlackBorderButtonStyle"];

                btnPlusMinutes.IsVisible = false;
                btnMinusMinutes.IsVisible = false;

                btnPlusIntervallSteps.IsVisible = false;
                btnMinusIntervallSteps.IsVisible = false;

                btnPlusIntervallMinutes.IsVisible = false;
                btnMinusIntervallMinutes.IsVisible = false;
            }
            else
            {
                btnStartStop.Style = (Style)Application.Current.Resources["SolidBlackButtonStyle"];

                btnPlusMinutes.IsVisible = true;
                btnMinusMinutes.IsVisible = true;

                btnPlusIntervallSteps.IsVisible = true;
                btnMinusIntervallSteps.IsVisible = true;

                btnPlusIntervallMinutes.IsVisible = true;
                btnMinusIntervallMinutes.IsVisible = true;
            }
        }

        private void StartTimer()
        {
            try
            {
                bIsRunning = true;
                // Shows the full total before the first tick.
                tsMinutesToGO = TimeSpan.FromSeconds(tsGesamtMinutes.TotalSeconds);
                UpdateButton();

                UpdateText();

                _audioPlayer.PlaySound("timer_double_bell.mp3");

                // Remaining time is derived from this start instant on each tick, so late ticks do
                // not make the count drift.
                DateTime dtStartTime = DateTime.Now;
                // The second of the last interval bell, so it rings once and not on every tick of
                // that second.
                int nLastBellSecond = -1;

                Device.StartTimer(TimeSpan.FromSeconds(0.05), () =>
                {
                    TimeSpan span = DateTime.Now - dtStartTime;

                    tsMinutesToGO = TimeSpan.FromMilliseconds (tsGesamtMinutes.TotalMilliseconds - span.TotalMilliseconds); 

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (bIsRunning == true)
                        {
                            // The bar grows from zero to the container height as remaining time
                            // falls; halfway through it is half as tall.
                            pbMain.HeightRequest = rlContent.Height - (rlContent.Height * tsMinutesToGO.TotalSeconds / tsGesamtMinutes.TotalSeconds);
                            UpdateText();
                        }
                    });

                    // Ends once less than one second is left: the end bell plays and StopTimer
                    // clears bIsRunning, so this tick returns false.
                    if (span.TotalSeconds >= tsGesamtMinutes.TotalSeconds - 1)
                    {
                        _audioPlayer.Pause();
                        _audioPlayer.PlaySound("timer_double_bell.mp3");

                        StopTimer();
                        UpdateText();
                        UpdateButton ();
                        bIsRunning = false;
                    }
                    // An interval under one second (many steps) rings no interval bell.
                    else if ((int)tsIntervalMinutes.TotalSeconds > 0 && (int)tsMinutesToGO.TotalSeconds % (int)tsIntervalMinutes.TotalSeconds == 0 && (int)tsMinutesToGO.TotalSeconds > 1
                        && (int)tsMinutesToGO.TotalSeconds != nLastBellSecond)
                    {
                        // Example: 12 minutes in 3 steps gives a 240-second interval, so bells
                        // ring at 480 and 240 seconds left; the check for more than one second
                        // keeps the final second from ringing an interval bell as well.
                        nLastBellSecond = (int)tsMinutesToGO.TotalSeconds;
                        _audioPlayer.Pause();
                        _audioPlayer.PlaySound("bell.mp3");
                    }

                    if (!_audioPlayer.IsPlaying)
                    {
                        // Between bells the player is kept busy with a silent track, restarted
                        // whenever it reports it is not playing.
                        _audioPlayer.PlaySound("one_minute_silence.mp3");
                    }
                    return bIsRunning;
                });
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        private void StopTimer()
        {
            // The loop is not cancelled here; it ends when its next tick returns this flag.
            bIsRunning = false;
            ResetTimer();
            UpdateButton();
        }
        private void ResetTimer()
        {
            tsMinutesToGO = TimeSpan.FromSeconds(tsGesamtMinutes.TotalSeconds);

            float fRatio = (float)tsGesamtMinutes.TotalMinutes / nIntervalSteps;
            // Recomputes the interval from total and steps, as the step buttons do.
            tsIntervalMinutes = TimeSpan.FromMinutes(fRatio);

            btnStartStop.Text = "Timer starten";

            // Empties the progress bar.
            pbMain.HeightRequest = 0;

            UpdateText();
        }
    }
}
