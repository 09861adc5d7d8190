// Stand-in for the NuGet package Octane.Xam.VideoPlayer (not served here): the VideoPlayer view
// and its VideoSource, with the members the app calls. No platform renderer plays the video here.
using System;
using Xamarin.Forms;

namespace Octane.Xam.VideoPlayer
{
    /// <summary>
    /// A view showing the video of its Source.
    /// </summary>
    public class VideoPlayer : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer), null);

        public VideoSource Source
        {
            get { return (VideoSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Stops the playback. Playing belongs to a platform renderer; none exists here, so
        /// nothing plays and there is nothing to stop.
        /// </summary>
        public void Pause()
        {
        }
    }

    /// <summary>
    /// The address of a video.
    /// </summary>
    public class VideoSource
    {
        private readonly Uri _uri;

        private VideoSource(Uri uri)
        {
            _uri = uri;
        }

        public static VideoSource FromUri(string uri)
        {
            return new VideoSource(new Uri(uri));
        }

        public static implicit operator VideoSource(string uri)
        {
            return FromUri(uri);
        }

        public override string ToString()
        {
            return _uri.ToString();
        }
    }
}
