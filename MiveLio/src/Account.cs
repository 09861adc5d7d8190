using MiveLio.Api;
using MiveLio.Api.Models;
using MiveLio.Utils;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using System.IO;

namespace MiveLio
{
    /// <summary>
    /// Single locally stored user account, saved as JSON under the name "Account".
    /// </summary>
    public class Account
    {
        public Guid Id { get; set;  }
        public string Name { get; set; }
        public string Mail { get; set; }
        public bool ReceiveMail { get; set; }
        public AccountStatus Status { get; set; }
        public DateTime ExpirationDate { get; set; }

        private Account()
        {
            Id = Guid.Empty;
            Name = string.Empty;
            Mail = string.Empty;
            Status = AccountStatus.Anonym;
        }

        public void UpdateAccount(User remoteUser)
        {
            Guid result;
            // An id that cannot be parsed leaves the whole account unchanged and unsaved.
            if (Guid.TryParse(remoteUser.Id, out result))
            {
                Id = result;
                Name = remoteUser.Name;
                Mail = remoteUser.Email;

                // A server that sends no premium date leaves the current status and expiration as
                // they are.
                if (remoteUser.PremiumUntil.HasValue)
                {
                    Status = AccountStatus.Premium;
                    ExpirationDate = remoteUser.PremiumUntil.Value.DateTime;
                }

                Settings s = Settings.Get();
                // A still-valid voucher takes precedence over the server's premium date.
                if (s.dtoVoucherValidUntil.Ticks > DateTimeOffset.Now.Ticks)
                {
                    Status = AccountStatus.Premium;
                    ExpirationDate = s.dtoVoucherValidUntil.DateTime;
                }

                SaveLocal();
            }
        }

        /// <summary>
        /// Lazy singleton; if nothing is stored a new anonymous account is created. On an error it
        /// returns null and caches nothing.
        /// </summary>
        public static Account GetAccount(IFileAccess ifa)
        {
            try
            {
                if (_instance == null)
                {
                    ObjectSerializer os = new ObjectSerializer(ifa);
                    _instance = os.Deserialize<Account>("Account");
                    if (_instance == null)
                        _instance = new Account();
                }
                return _instance;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
                return null;
            }
        }
        private static Account _instance;

        public void SetUser(string name, string mail, bool receivemail)
        {
            // Every call gives the account a new id, so it can no longer be matched to the user
            // stored on the server.
            Id = Guid.NewGuid();
            Name = name;
            Mail = mail;
            ReceiveMail = receivemail;
        }
        public async void CreateOnline()
        {
            try
            {
                var user = new User()
                {
                    Email = this.Mail,
                    Id = this.Id.ToString(),
                    Name = this.Name,
                    ReceiveMail = this.ReceiveMail
                };

                // Saved before the server call, so the local account stays stored even if the
                // server cannot be reached.
                SaveLocal();
                await new ApiClient().Users.CreateUserAsync(user);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, "Der Benutzer konnte nicht angelegt werden. Bitte versuche es später erneut. (E3001)");
            }
        }
        public async void UpdateOnline()
        {
            try
            {
                var user = new User()
                {
                    Email = this.Mail,
                    Id = this.Id.ToString(),
                    Name = this.Name,
                    ReceiveMail = this.ReceiveMail
                };

                // Saved only after the server accepts the update; a failed call leaves the local
                // file as it was.
                await new ApiClient().Users.UpdateUserAsync(user);
                SaveLocal();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, "Der Benutzer konnte nicht angelegt werden. Bitte versuche es später erneut. (E3001)");
            }
        }
        private void SaveLocal()
        {
            ObjectSerializer os = new ObjectSerializer(App.Instance.Plattform.FileAccess);
            os.Serialize(this, "Account");
        }
    }

    public class ObjectSerializer
    {
        private IFileAccess _ifa;

        public ObjectSerializer (IFileAccess ifa)
        {
            _ifa = ifa;
        }
        /// <summary>
        /// Serialisiert ein Objekt mit Hilfe des NewtonSoft Json.NET Serializers und speichert das Ergebnis am Gerät.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="name"></param>
        public void Serialize (object data, string name)
        {
            try
            {
                // Exceptions from serializing or writing are handled here and not passed on, so
                // the caller cannot detect a failed save.
                string sData = JsonConvert.SerializeObject(data);
                _ifa.SaveTextFile(name, sData);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Deserialisiert ein Objekt mit Hilfe des NewtonSoft Json.NET Serializers und gibt auf der Festplatte des Gerätes das Ergebnis zurück.
        /// </summary>
        /// <param name="name"></param>
        public T Deserialize<T> (string name)
        {
            try
            {
                // A missing file, a load error or bad JSON all give default(T), which is null for
                // classes.
                if (_ifa.FileExists(name))
                    return (T)JsonConvert.DeserializeObject(_ifa.LoadText(name), typeof(T));
                else
                    return default(T);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
                return default(T);
            }
        }
        /// <summary>
        /// Liest eine zuvor gespeicherte Klasse ein. Wenn noch keine gespeichert wurde wird eine neue Instanz der Klasse zurück gegeben.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public T Load<T>(string fileName = null) where T : new()
        {
            // An empty name becomes S_{type name}.json, e.g. S_Settings.json.
            if (string.IsNullOrEmpty(fileName))
                fileName = GetSerializedFileName(typeof(T));

            if (_ifa.FileExists(fileName))
                return Deserialize<T>(fileName);
            else
                return new T();
        }

        /// <summary>
        /// Speichert eine Klasse. Falls kein fileName angegeben wird wird automatisch der Klassennamen verwendet um einen Dateinamen zu generieren. 
        /// Siehe GetSerializedFileName
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="fileName"></param>
        public void Save<T>(T data, string fileName = null)
        {
            if (string.IsNullOrEmpty(fileName))
                fileName = string.Format("S_{0}.json", typeof(T).Name);

            Serialize(data, fileName);
        }
        /// <summary>
        /// Vergleicht die übergebene Klasse mit einer zuvor gespeicherte Klasse. Wenn noch keine gespeichert wurde wird false zurück gegeben.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool CompareSerializedData<T>(T data) where T : new()
        {
            // Equals falls back to reference equality unless T overrides it, so a freshly loaded
            // object compares unequal.
            return Load<T>().Equals(data);
        }

        /// <summary>
        /// Mit Hilfe dieser Funktion wird der Dateiname einer serialiserten Klasse generiert.
        /// Die Dateinamen der serialiserten Klassen sind nach diesem Konzept aufgebaut: S_{Klassenname}.json.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetSerializedFileName(Type type)
        {
            return string.Format("S_{0}.json", type.Name);
        }
    }
}
