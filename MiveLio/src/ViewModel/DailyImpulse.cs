/*
 * View model for one daily impulse. It holds the text and ids copied from the API model and raises
 * change notifications for bound views. Its nullable publish time lets it be sorted alongside
 * other ISortable items, and IsPublishedOlderThen compares that time with another.
 */
using System;
using MiveLio.Api.Models;
using Newtonsoft.Json;
using Octane.Xam.VideoPlayer;
using System.Net.Http;

namespace MiveLio.ViewModel
{
    public class DailyImpulse : BaseViewModel, ISortable
    {
        public bool UpdateAvailable = false;

        bool _loading;
        string _id;
        string _text;
        string _id_zenstory;
        // for ISortable
        DateTimeOffset? _published;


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

        public string Id_zenstory
        {
            get
            {
                return _id_zenstory;
            }
            set
            {
                _id_zenstory = value;
                OnPropertyChanged("Id_zenstory");
            }
        }

        // to fit ISortable
        public DateTimeOffset? Published
        {
            get { return _published; }
            set { _published = value; }
        }

        public string Title
        {
            get { return null; }
        }

        public DailyImpulse()
        {

        }

        /// <summary>
        /// Writes the backing fields directly, so no change notifications fire. Published is not
        /// taken from the API object and stays null here.
        /// </summary>
        public DailyImpulse(Api.Models.DailyImpulse apiObj)
        {
            _id = apiObj.Id;
            _text = apiObj.Text;
            _id_zenstory = apiObj.Id_zenstory;
        }

        /// <summary>
        /// True only when the other time is set and this item has no publish time or an earlier
        /// one; a null other time always gives false. Example: other 2 May with Published 1 May
        /// gives true, Published null gives true, and equal times give false.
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
    }
}
