namespace MiveLio
{
    /// <summary>
    /// Definiert alle Plattformabhängigen Funktionen
    /// </summary>
    public class PlattformDependent
    {
        /// <summary>
        /// Notifier für den Tagesimpuls, wird für PUSH-Notifications verwendet.
        /// Tupel (Titel, Text, aktivDate, Sound-Name in Resources/sounds)
        /// </summary>
        public readonly INotificationTagesImpuls NotifierTagesImpuls;
        /// <summary>
        /// Gibt den FileAccess zurück, der nötig ist um persitente Daten am Gerät zu speichern.
        /// Unterstützt werden byte[] und Text-Dateien.
        /// </summary>
        public readonly IFileAccess FileAccess;
        /// <summary>
        /// Gibt den MediaPlayer zurück, mit dem MP3 abgespielt werden können.
        /// </summary>
        public readonly IAudioPlayer AudioPlayer;
        /// <summary>
        /// Gibt den SystemDialogs zurück, mit dem die System-Dialog zugriffen werden können.
        /// </summary>
        public readonly ISystemDialogs Dialogs;
        /// <summary>
        /// Gibt den ReleaseNumber Sprecher zurück.
        /// </summary>
        public readonly IReleaseNumber ReleaseNumber;

        /// <summary>
        /// All platform services are passed in at once and stay fixed afterwards, since the fields
        /// are readonly.
        /// </summary>
        public PlattformDependent(INotificationTagesImpuls notifierTagesImpuls, IFileAccess fileAccess, IAudioPlayer player, ISystemDialogs dialogs, IReleaseNumber releasenumber)
        {
            this.NotifierTagesImpuls = notifierTagesImpuls;
            this.FileAccess = fileAccess;
            this.AudioPlayer = player;
            this.Dialogs = dialogs;
            this.ReleaseNumber = releasenumber;
        }
    }
}
