/*
 * Builds the receipt sent with exercise download requests and keeps the first receipt string ever
 * reported.
 */
using System;
using MiveLio.Api.Models;
using MiveLio.Utils;

namespace MiveLio
{
    public class ReceiptFactory
    {
        public static Receipt Create()
        {
            //Currently, the basis variant is free for all users, therefore we dont need any validation.
            var settings = Settings.Get();
            AccountEntitlement membership = App.Instance.AccountInfo;
            var receipt = "wird_nicht_mehr_benoetigt";
            // The receipt carries the user account id, a fixed receipt string and the Google store
            // type.
            return new Receipt(membership.UserAccount.Id.ToString(), receipt, StoreType.Google);
        }

        public static void StoreReceipt(String receiptData, Settings settings)
        {
            // Only the first non-empty receipt is kept; later calls neither change FirstReceipt
            // nor save settings.
            if (!String.IsNullOrEmpty(receiptData) && String.IsNullOrEmpty(settings.FirstReceipt))
            {
                settings.FirstReceipt = receiptData;
                Settings.Set(settings);
            }
        }
    }
}
