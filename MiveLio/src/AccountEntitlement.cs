/*
 * Tracks and refreshes the membership state of the locally stored account. The constructor loads
 * the account through the given file access and reacts to an expired date. The properties derive
 * status, remaining days, registration and active membership from that account. SaveUser writes
 * the user details and sends them online. UpdateStatus first tries a server lookup based on a
 * purchase receipt and otherwise falls back to a locally saved voucher date, notifying
 * StatusChanged subscribers afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using MiveLio.Api;
using MiveLio.Api.Models;
using MiveLio.Utils;
using Microsoft.Rest;


namespace MiveLio
{
    public class AccountEntitlement
    {
        public readonly Account UserAccount;

        /// <summary>
        /// Trial length that SaveUser grants, counted from the moment of registration.
        /// </summary>
        private readonly TimeSpan _expirationRange = new TimeSpan(7, 0, 0, 0); //One week


        /// <summary>
        /// Raised only by UpdateStatus, after a successful lookup or after the voucher fallback; a
        /// failed lookup does not raise it.
        /// </summary>
        public event EventHandler StatusChanged;

        public AccountEntitlement(IFileAccess ifa)
        {
            UserAccount = Account.GetAccount(ifa);
            // Compared against local time, so an account that expired earlier today already counts
            // as expired.
            if (UserAccount.ExpirationDate < DateTime.Now)
                DisableMembershipFeatures();
        }

        public AccountStatus Status => UserAccount.Status;

        public int DaysLeft
        {
            get
            {
                if (Status == AccountStatus.Basis)
                    return 0;

                var now = DateTime.Now;
                var span = UserAccount.ExpirationDate - now;


                // TimeSpan components share the span's sign. An expiry 2 days 5 hours ago gives
                // Days -2 and Hours -5, so the result is -3. An expiry 1 day 3 hours ahead gives
                // 1.
                if (span.Hours < 0)
                    //Sobald die Uhrzeit größer ist, müsste der Kunde den 11.11. haben
                    return (span.Days - 1);

                //Exakt. Gleicher Tag
                return span.Days;
            }
        }

        public bool IsRegistered => !string.IsNullOrEmpty(UserAccount.Mail) && !string.IsNullOrEmpty(UserAccount.Name);

        public bool IsMembershipActive
        {
            get
            {
                var z = Settings.Get();
                // A voucher still in the future counts as membership even for an anonymous
                // account; otherwise every status except Anonym, Basis included, is active.
                if (z.dtoVoucherValidUntil.Ticks > DateTimeOffset.Now.Ticks)
                    return true;

                if (Status != AccountStatus.Anonym)
                    return true;

                return false;
            }
        }

        public void SaveUser(string name, string mail, bool receivemail)
        {
            // Anonymous and Basis accounts get a fresh one-week trial from now and are created
            // online. Any other account is only updated.
            if (UserAccount.Status <= AccountStatus.Basis)
            {
                UserAccount.ExpirationDate = DateTime.Now.Add(_expirationRange);
                UserAccount.Status = AccountStatus.Basis;

                UserAccount.SetUser(name, mail, receivemail);
                UserAccount.CreateOnline();
            }
            else
            {
                // The id stays, so the server finds the user to update.
                UserAccount.Name = name;
                UserAccount.Mail = mail;
                UserAccount.ReceiveMail = receivemail;
                UserAccount.UpdateOnline();
            }
        }

        public async Task UpdateStatus()
        {
            var receipt = ReceiptFactory.Create();
            if (!string.IsNullOrEmpty(receipt.ReceiptData))
            {
                // A receipt whose user id is the empty Guid is treated like having no receipt and
                // goes to the voucher fallback.
                if (receipt.UserId != Guid.Empty.ToString())
                {
                    try
                    {
                        var client = new MiveLio.Api.ApiClient();
                        
                        var user = await client.Users.FindUserAsync(receipt);

                        App.Instance.User = user.Name + "\n" + user.Email + "\n" + user.Id;
                        UserAccount.UpdateAccount(user);
                    if (StatusChanged != null) StatusChanged(this, new EventArgs());
                }
                    catch (WebException ew)
                    {
                        var errorResult = string.Empty;
                        try
                        {
                            // Any failure while reading the error body, a missing response
                            // included, is swallowed, so only the message is recorded.
                            errorResult = new StreamReader(ew.Response.GetResponseStream()).ReadToEnd();
                        }
                        catch {}

                    App.Instance.Error = ew.Message + "\n" + errorResult;
                        ExceptionHandler.Handle(ew, "Dein Benutzerstatus konnte nicht aktualisert werden. Bitte versuche es später erneut, wenn eine Verbindung zum Internet besteht. (E3002)");
                    }
                    catch (Exception e)
                    {
                    App.Instance.Error = e.Message;
                    ExceptionHandler.Handle(e, "Dein Benutzerstatus konnte nicht aktualisert werden. Bitte versuche es später erneut, wenn eine Verbindung zum Internet besteht. (E3002)");
                    }
                // Returns after the lookup whether it succeeded or failed, so the voucher fallback
                // below is skipped.
                return;
                }
            }

            var settings = Settings.Get();
            if (settings.dtoVoucherValidUntil.Ticks > DateTimeOffset.Now.Ticks)
            {
                UserAccount.Status = AccountStatus.Premium;
                UserAccount.ExpirationDate = settings.dtoVoucherValidUntil.DateTime;
            }
            // Reached only without a usable receipt; clears the error text and notifies
            // subscribers even when no voucher applied.
            App.Instance.Error = "Kein Fehler";
            if (StatusChanged != null) StatusChanged(this, new EventArgs());
        }

        private void DisableMembershipFeatures()
        {
        }

        private void ReenableMembershipFeatures()
        {
        }
    }
}
