using MiveLio.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiveLio.UiLogic
{
    public class VideoHandler
    {
        private VideoLoader videoLoader;
        private List<Video> videoList;
        private MenuData _menuData;

        private List<Video> downloadedVideoList;

        public event VideoEvent Loaded;

        public VideoHandler(MenuData menuData)
        {
            _menuData = menuData;

            downloadedVideoList = new List<Video>();

            // The loader's callback replaces the list only while someone is subscribed to Loaded.
            videoLoader = new VideoLoader(new Action<List<Video>>(Callback));
            videoList = videoLoader.Initialize();

            videoLoader.Update();
        }

        public List<Video> VideoList
        {
            get { return videoList; }
        }

        private void Callback(List<Video> list)
        {
            // With no subscriber the new list is thrown away, and VideoList keeps the list
            // returned by Initialize.
            if (Loaded != null)
            {
                videoList = list;

                Loaded(list);
            }
        }

        /// <summary>
        /// Liefert das Video mit dem angegebenen Titel oder der angegebenen Id, falls es in der Liste enthalten ist. Null sonst
        /// </summary>
        /// <param name="nameOrId">Titel oder Id des Videos</param>
        /// <returns>Video-Objekt, falls gefunden, sonst Null</returns>
        public Video GetVideo(string nameOrId)
        {
            Video result = videoLoader.GetCurrentList().FirstOrDefault(e => e.Title == nameOrId);
            if (result == null)
                result = videoLoader.GetCurrentList().FirstOrDefault(e => e.Id == nameOrId);

            return result;
        }

        private void save()
        {
            _menuData.resetLinkListIsDownloadingFlags();
        }
    }
}
