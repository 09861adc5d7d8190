// Stand-in for Mono.Android's Android.OS, Android.Runtime, Android.Text and Android.Util: the
// bundle of values, the phone's build, the linker's Preserve mark, HTML text and screen metrics.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.OS
{
    public class Bundle
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ICollection<string> KeySet() => values.Keys;

        public object Get(string key) => values.TryGetValue(key, out object value) ? value : null;

        public string GetString(string key) => Get(key) as string;

        public void PutString(string key, string value) => values[key] = value;

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle.values)
                values[pair.Key] = pair.Value;
        }

        internal void Put(string key, object value) => values[key] = value;
    }

    public enum BuildVersionCodes
    {
        P = 28,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The phone played here runs Android 9.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
}

namespace Android.Runtime
{
    /// <summary>Keeps members from the linker; nothing links here.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
    }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public static class Html
    {
        /// <summary>
        /// The displayed text of an HTML fragment: white space collapsed, line breaks and
        /// paragraphs as new lines, other tags dropped, entities decoded.
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            string text = Regex.Replace(source, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</?p\b[^>]*>", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new Spanned(WebUtility.HtmlDecode(text));
        }

        private class Spanned : ISpanned
        {
            private readonly string text;

            public Spanned(string text)
            {
                this.text = text;
            }

            public override string ToString() => text;
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}
