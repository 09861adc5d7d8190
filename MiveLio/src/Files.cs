/*
 * File names inside app storage, used with IFileAccess. PayloadFolder is the bundled folder that
 * first-start copying reads from through Path.Combine, e.g. Delivery/FAQ.json.
 */
namespace MiveLio
{
    public class Files
    {
        public const string PayloadFolder = "Delivery";
        public const string FAQs = "FAQ.json";
        public const string PlayerImagePlaceholder = "stepImagePlaceholderM.png";
        public const string ExerciseList = "ExerciseList.json";
        public const string VideoList = "VideoList.json";
        public const string DailyImpulseList = "DailyImpulseList.json";
        public const string Tracking = "TrData.json";
        public const string Account = "Account";
        public const string Quote = "Quote.json";
    }
}
