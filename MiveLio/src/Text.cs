/*
 * German user-facing strings in two classes. Text holds button labels, dialog titles and bodies,
 * hints and notices. Errors holds failure messages, several of which are passed to
 * ExceptionHandler as custom alert text.
 */
namespace MiveLio
{
    public class Text
    {
        /// <summary>
        /// These are short labels used as alert titles and buttons; Ok is the button of every
        /// ExceptionHandler alert.
        /// </summary>
        public const string Notice = "Hinweis";
        public const string Ok = "Ok";
        public const string Cancel = "Abbrechen";
        public const string Nein = "Nein, danke";

        public const string GetQuotesFailed = "Das Herunterladen des aktuellen Zitats ist leider fehlgeschlagen.";
        /// <summary>
        /// Compressor passes this as custom text, so after a failed extraction the alert shows it
        /// instead of the generic message.
        /// </summary>
        public const string UnzipFailed = "Die heruntergeladene Übung ist fehlerhaft. Bitte versuche es später erneut.";

        /// <summary>
        /// Title, body and booking-button texts come in matching groups for the expired basic
        /// version and the premium offer. The \r\n sequences break the body into separate lines in
        /// the dialog.
        /// </summary>
        public const string BasicExpiredTitle = "Schade, deine Basis-Version ist abgelaufen.";
        public const string BasicExpiredBody = "Nutze doch einfach die\r\nPremium-Version.\r\nDann kannst du das komplette Programm von sellarex nutzen und bekommst alle drei Monate eine neue Übung dazu.";
        public const string BasicExpiredBooking = "Buchen";

        public const string PremiumUpsellTitle = "Lust auf neue Übungen?";
        public const string PremiumUpsellBody = "Mit der Premium-Version bekommst du Zugriff auf das komplette Programm von sellarex.";
        public const string PremiumUpsellBooking = "Buchen";

        /// <summary>
        /// NavigationData.ShowUpsellingHint uses AnonymousHintTitle both as the dialog title and as
        /// its button label.
        /// </summary>
        public const string AnonymousHintTitle = "Anmelden";
        public const string AnonymousHintBody = "Melde dich an, um alle Features der Basis-Version kostenlos freizuschalten.";

        public const string SellaRex = "sellarex";

        public const string ReminderBody = "Zeit für deine Übungen";
        public const string ImpulsBody = "Mein Tagesimpuls";
        public const string GoToWebsite = "Zur Website";
        public const string GoToNewsletter = "Zum Newsletter";

        /// <summary>
        /// Contains embedded line breaks: \r\n after the first line and \n elsewhere.
        /// </summary>
        public const string MessageAfterRegistering = "Viel Freude mit\r\nhealing formula!\n\nWenn sie dir gefällt, kannst du mit der Premium-Version alle Übungen und die regelmäßigen Aktualisierungen freischalten.\nAuf der Webseite findest du noch viel mehr zu sellarex. Und kannst dir den Newsletter schicken lassen.";

        public const string VideoStreamingNotice = "Die Videos werden online gestreamt, was zu Kosten für die Datenübertragung führen kann.";
        public const string DontShowAgain = "Nicht mehr warnen";
    }

    public class Errors
    {
        /// <summary>
        /// Each message ends with a code in parentheses: E2 for network, E3 for accounts, E7 for
        /// audio and exercise data, and E8 for the store. This keeps messages with equal wording,
        /// such as E8010 to E8012, distinguishable.
        /// </summary>
        public const string GenericNetwork = "Es trat ein Problem mit der Netzwerkverbindung auf. Bitte versuche es später erneut. (E2001)";

        public const string AccountCreationFailed = "Der Benutzer konnte nicht angelegt werden. Bitte versuche es später erneut. (E3001)";
        public const string AccountUpdateFailed = "Dein Benutzerstatus konnte nicht aktualisert werden. Bitte versuche es später erneut, wenn eine Verbindung zum Internet besteht. (E3002)";

        public const string AudioTrackGeneral = "Der Audio Track kann nicht geladen werden, bitte noch mal probieren. (E7000)";
        public const string AudioTrackBroken = "Der Audio Track ist leider defekt. Bitte wende dich an den Support (E7001)";
        public const string ExceriseListBroken = "Die Liste der Übungen ist defekt. Bitte wende dich an den Support (E7002)";
        public const string ExerciseListDownloadFailed = "Die aktuelle Liste der Übungen konnte nicht geladen werden. Bitte überprüfe die Internetverbindung. (E7003)";
        /// <summary>
        /// ExerciseLoader passes this and ExerciseDataDownloadFailed as custom text, which makes
        /// ExceptionHandler show an alert.
        /// </summary>
        public const string ExerciseURLGenerationFailed = "Der Download ist gerade nicht erreichbar. Bitte wende dich an den Support (E7004)";
        public const string ExerciseDataDownloadFailed = "Das Herunterladen der Übung ist leider fehlgeschlagen. Bitte versuche es später erneut. (E7005)";

        public const string StoreConnection = "Die Verbindung zum Store ist derzeit nicht möglich. (E8001)";

        public const string StoreNoProducts = "Im Store stehen gerade keine Produkte bereit. (E8002)";
        public const string StorePayment = "Die Zahlung konnte nicht erfolgreich abgeschlossen werden. (E8003)";

        public const string StoreInventoryRequest = "Es ist ein Fehler im Store aufgetreten. Bitte versuche es später erneut. (E8010)";
        public const string StoreProductRequest = "Es ist ein Fehler im Store aufgetreten. Bitte versuche es später erneut. (E8011)";
        public const string StorePurchaseRequest = "Es ist ein Fehler im Store aufgetreten. Bitte versuche es später erneut. (E8012)";

        public const string StorePurchasesNotEnabled = "In-App-Purchases sind nicht aktiviert. (E8013)";
    }
}
