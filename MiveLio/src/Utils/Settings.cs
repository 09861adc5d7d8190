/*
 * Persisted user settings: one object holding preferences, reminder options, favourites,
 * consulting booking details and first-receipt data, read and written whole through
 * ObjectSerializer on the platform file access. Get loads it and fills defaults for fields that
 * come back empty, and Set saves the whole object back. Callers therefore follow a load, change,
 * Set cycle. Setting a stale object overwrites fields changed elsewhere in between.
 */
using MiveLio.Api.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace MiveLio.Utils
{
    public class Settings
    {
        const string serializeFileName = "Settings";

        public DateTimeOffset dtoVoucherValidUntil;

        public List<string> lFavoriten;

        /// <summary>
        /// Row of a consulting slot list, used by lTempSlots: date and time as display strings plus
        /// a slot number.
        /// </summary>
        public class OneConsultingListItem
        {
            public string Datum { get; set; }

            public string Zeit { get; set; }

            public int Nummer;
        }

        public string UserName { get; set; }

        public bool IsShowNewQuotes { get; set; }

        public bool IsShowNewDailyImpulses { get; set; }
        
        public bool UnseenQuoteForStart { get; set; }
        
        public DateTime LastSucessfullQuoteLoad { get; set; }

        // Das erste ankommende Receipt wird gespeichert und später mit der google/apple analytik verpackt
        // Google erwartet ein string und ist an einer json-Struktur nicht interessiert!
        public string FirstReceipt { get; set; }

        public bool IsAppInitializationDone { get; set; }

        public bool SuppressStreamingWarning { get; set; }

        public List<string> ShownImpulses { get; set; }

        public DateTime DateForImpuls { get; set; }

        public string DayImpuls { get; set; }

        public bool bShowImpulsReminder { get; set; }

        public bool bImpulsReminderWithBell { get; set; }

        public bool bImpulsReminderWithVibration { get; set; }

        public TimeSpan tsImpulsReminder { get; set; }

        public string strDontShowUpdateInfoForRelease { get; set; }

        public string strConsName { get; set; }
        public string strConsMail { get; set; }
        public string strConsDatum { get; set; }
        public string strConsUhrzeit { get; set; }
        public string strConsLink { get; set; }
        public string strConsRaum { get; set; }
        public int nConsSlotnummer { get; set; }
        public string strConsID { get; set; }

        public ObservableCollection<OneConsultingListItem> lTempSlots{ get; set; }

        public Consulting actConsulting { get; set; }

        public bool IsUpdateMessageFor20Shown { get; set; }

        public static Settings Get()
        {
            Settings settings;

            try
            {
                var settingsSerializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);
                // A null result from Load falls back to a new instance before the defaults below
                // are applied.
                settings = settingsSerializer.Load<Settings>() ?? new Settings();

                if (settings.ShownImpulses == null)
                    settings.ShownImpulses = new List<string>();

                // A zero reminder time, as in a new instance, becomes 8 hours (08:00).
                if (settings.tsImpulsReminder.TotalMilliseconds == 0)
                    settings.tsImpulsReminder = new TimeSpan(8, 0, 0);

                if (settings.lFavoriten == null)
                    settings.lFavoriten = new List<string>();

                return settings ?? new Settings();
            }
            catch (Exception ex)
            {
                // Any load failure is reported and null is returned, so callers that dereference
                // the result must expect null.
                ExceptionHandler.Handle(ex);
                return null;
            }
        }

        public static void Set(Settings settings)
        {
            try
            {
                var settingsSerializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);
                settingsSerializer.Save(settings);
            }
            catch (Exception ex)
            {
                // Save errors are reported but not rethrown, so the caller cannot tell that the
                // settings were not written.
                ExceptionHandler.Handle(ex);
            }
        }
    }

}
