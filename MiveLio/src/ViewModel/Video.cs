/*
 * View model for one video, with change-notifying text fields, a nullable publish time for
 * ISortable sorting, and a stream address fetched on demand. LoadStreamURL downloads the video's
 * config data from Vimeo, using Link as the id. It cuts an mp4 address out of the text and
 * publishes it as StreamUrl, which stays null until a load succeeds.
 */
using System;
using MiveLio.Api.Models;
using Newtonsoft.Json;
using Octane.Xam.VideoPlayer;
using System.Threading.Tasks;
using System.Net.Http;

namespace MiveLio.ViewModel
{
    public class Video : BaseViewModel, ISortable
    {
        public bool UpdateAvailable = false;

        bool _loading;
        string _id;
        string _title;
        string _subTitle;
        DateTimeOffset? _published;
        string _text;
        string _link;
        VideoSource _streamUrl;

        public bool Loading
        {
            get
            {
                return _loading;
            }
            set
            {
                _loading = value;
                OnPropertyChanged("Loading");
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public string SubTitle
        {
            get
            {
                return _subTitle;
            }
            set
            {
                _subTitle = value;
                OnPropertyChanged("SubTitle");
            }
        }


        public DateTimeOffset? Published
        {
            get { return _published; }
            set { _published = value; }
        }


        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
            }
        }


        public string Link
        {
            get
            {
                return _link;
            }
            set
            {
                _link = value;
                OnPropertyChanged("Link");
            }
        }


        public async Task LoadStreamURL()
        {
            // Awaiting a short delay first makes the rest run after the method has returned its
            // task to the caller.
            await Task.Delay(1);

            // Any network or parsing failure ends in the catch without a report and leaves the
            // previous StreamUrl.
            try
            {
                string videoUrl = "https://player.vimeo.com/video/" + _link + "/config";

                using (HttpClient httpClient = new HttpClient())
                {
                    // Stripping all double quotes lets the marker below be matched as plain text.
                    string rawVimeoInfoHtml = (await httpClient.GetStringAsync(videoUrl)).Replace("\"", "");

                    int startindex = rawVimeoInfoHtml.IndexOf("mime:video/mp4,fps");
                    // Keeps everything from 26 characters past the marker's start.
                    string videoDetailInfo = rawVimeoInfoHtml.Substring(startindex + 26);

                    int endindex = videoDetailInfo.IndexOf(".mp4,");
                    // Keeps text up to and including ".mp4": an end index of 40 removes everything
                    // from 44 on, dropping the comma and the rest.
                    string correctvideoUrl = videoDetailInfo.Remove(endindex + 4);

                    // The string converts implicitly to the player library's VideoSource, and
                    // raising StreamUrl makes bindings read the getter again.
                    _streamUrl = correctvideoUrl;
                    OnPropertyChanged("StreamUrl");
                }
            }
            catch (Exception ex)
            {

            }
        }


        public Video()
        {

        }

        /// <summary>
        /// Link and Published go through their setters and the rest go straight to fields, so only
        /// Link raises a notification.
        /// </summary>
        public Video(Api.Models.Video apiObj)
        {
            _id = apiObj.Id;
            _title = apiObj.Title;
            this.Link = apiObj.Link;
            _text = apiObj.Text;
            _subTitle = apiObj.SubTitle;
            this.Published = apiObj.Published;
        }

        /// <summary>
        /// True only when the other time is set and this video's time is missing or earlier; a null
        /// other time gives false.
        /// </summary>
        public bool IsPublishedOlderThen(DateTimeOffset? otheroffset)
        {
            if (!otheroffset.HasValue)
                return false;
            if (otheroffset.HasValue && !Published.HasValue)
                return true;
            if (otheroffset.HasValue && Published.HasValue && otheroffset > Published)
                return true;
            return false;
        }

        public VideoSource StreamUrl
        {
            get { return _streamUrl; }
        }
    }
}
