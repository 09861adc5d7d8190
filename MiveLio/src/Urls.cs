/*
 * Fixed web addresses for the newsletter and the website.
 */
namespace MiveLio
{
    public class Urls
    {
        public const string Newsletter = "https://seu2.cleverreach.com/f/137355-139038/";
        public const string Website = "http://www.meditation-app.example";
    }
}
