/*
 * Image file names for icons, with aligned values: a logo, New and Announcement images, audio and
 * video markers, share and social menu icons, and a heart in gray, green and transparent.
 */
namespace MiveLio
{
    public class IconSource
    {
        public const string Logo =              "hf.png";
        public const string New =               "Neu.png";
        public const string Announcement =      "next_month.png";

        public const string Audio =             "sound.png";
        public const string Video =             "video.png";

        public const string Share =             "share_menu_icon.png";
        public const string Facebook =          "facebook_menu_icon.png";

        public const string Heart_gray =        "heart_gray.png";
        public const string Heart_green =       "heart_green.png";
        public const string Heart_transparent = "heart_transparent.png";
    }
}
