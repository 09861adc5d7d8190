/*
 * A XAML markup extension that turns a Vimeo video id into a playable source. It fetches the
 * player's config JSON, deserializes it into the small classes below and picks the progressive
 * file with the greatest width. Any failure yields null. Convert runs the same path from code.
 */
using Octane.Xam.VideoPlayer;
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveLio.MarkupExtensions
{
    [ContentProperty("VideoId")]
    public class VimeoVideoIdExtension : IMarkupExtension
    {
        public string VideoId { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                var url = "https://player.vimeo.com/video/" + VideoId + "/config";
                using (var httpClient = new HttpClient())
                {
                    // .Result blocks the calling thread, often the UI thread while XAML is parsed,
                    // until the request completes, because ProvideValue must return synchronously.
                    var configString = httpClient.GetStringAsync(url).Result;

                    using (var memoryStream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(configString)))
                    {
                        var serializeObject = new DataContractJsonSerializer(typeof(VimeoVideo));

                        var videoConfig = (VimeoVideo)serializeObject.ReadObject(memoryStream);

                        // With progressive widths 640 and 1280, the 1280 entry's url is used.
                        return VideoSource.FromUri(videoConfig.request.files.progressive.OrderByDescending(s => s.width).Select(s => s.url).FirstOrDefault());
                    }

                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        public static VideoSource Convert(string videoId)
        {
            // Passes a null service provider, which ProvideValue never reads; a failed lookup
            // casts null to null.
            return (VideoSource)new VimeoVideoIdExtension() { VideoId = videoId }.ProvideValue(null);
        }
    }

    /// <summary>
    /// The serializer matches JSON keys to these lower-case property names exactly.
    /// </summary>
    public class VimeoVideo
    {
        public Request request { get; set; }
    }

    public class Request
    {
        public Files files { get; set; }
    }

    public class Progressive
    {
        public int width { get; set; }
        public string url { get; set; }
    }

    public class Hls
    {
    }

    public class Files
    {
        public Hls hls { get; set; }
        public System.Collections.Generic.List<Progressive> progressive { get; set; }
    }

    public class Build
    {
        public string player { get; set; }
        public string js { get; set; }
    }

    public class Rating
    {
        public int id { get; set; }
    }

    public class Build2
    {
        public string player { get; set; }
        public string rpc { get; set; }
    }
}
