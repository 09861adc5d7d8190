/*
 * Keeps the list of daily impulses for the app. The constructor hands Callback to a new loader,
 * takes the loader's initial list and then asks it to update. When the loader reports a newer
 * list, Callback stores it and raises Loaded. Lookups by title or id read the loader's current
 * list rather than the stored field.
 */
using MiveLio.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiveLio.UiLogic
{
    public class DailyImpulseHandler
    {
        public DailyImpulseLoader dailyImpulseLoader;
        private List<DailyImpulse> dailyImpulseList;
        private MenuData _menuData;

        private List<DailyImpulse> downloadedDailyImpulseList;

        public event DailyImpulseEvent Loaded;

        public DailyImpulseHandler(MenuData menuData)
        {
            _menuData = menuData;

            downloadedDailyImpulseList = new List<DailyImpulse>();

            // Initialize supplies the list available right now; a newer list from Update arrives
            // later through Callback.
            dailyImpulseLoader = new DailyImpulseLoader(new Action<List<DailyImpulse>>(Callback));
            dailyImpulseList = dailyImpulseLoader.Initialize();

            dailyImpulseLoader.Update();
        }

        public List<DailyImpulse> DailyImpulseList
        {
            get { return dailyImpulseList; }
        }

        private void Callback(List<DailyImpulse> list)
        {
            // The incoming list is stored only while a Loaded handler is attached; with no
            // handler, DailyImpulseList keeps the previous list.
            if (Loaded != null)
            {
                dailyImpulseList = list;

                Loaded(list);
            }
        }

        /// <summary>
        /// Liefert den Tagesimpuls mit dem angegebenen Titel oder der angegebenen Id, falls er in der Liste enthalten ist. Null sonst
        /// </summary>
        /// <param name="nameOrId">Titel oder Id des Tagesimpulses</param>
        /// <returns>DailyImpulse-Objekt, falls gefunden, sonst Null</returns>
        public DailyImpulse GetDailyImpulse(string nameOrId)
        {
            // A title match wins over an id match: if one item's title equals another item's id,
            // the item with that title is returned.
            DailyImpulse result = dailyImpulseLoader.GetCurrentList().FirstOrDefault(e => e.Title == nameOrId);
            if (result == null)
                result = dailyImpulseLoader.GetCurrentList().FirstOrDefault(e => e.Id == nameOrId);

            return result;
        }

        private void save()
        {
            _menuData.resetLinkListIsDownloadingFlags();
        }
    }
}
