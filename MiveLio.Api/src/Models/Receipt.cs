namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;

    /// <summary>
    /// Receipt details as supplied by iOS App Store.
    /// </summary>
    public partial class Receipt
    {
        private string _receiptData;

        /// <summary>
        /// Kept as an int on the wire; the StoreType overload of the constructor casts to it.
        /// </summary>
        private int _targetStore;

        private string _userId;

        /// <summary>
        /// The receipt data for the transaction. This should be the content of the receipt
        /// as returned by iOS.
        /// </summary>
        public string ReceiptData
        {
            get { return this._receiptData; }
            set { this._receiptData = value; }
        }

        /// <summary>
        /// The Store the receipt was issued by.
        /// </summary>
        public int TargetStore
        {
            get { return this._targetStore; }
            set { this._targetStore = value; }
        }

        /// <summary>
        /// The userId for the user this receipt is attached to.
        /// </summary>
        public string UserId
        {
            get { return this._userId; }
            set { this._userId = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the Receipt class.
        /// </summary>
        public Receipt() { }

        /// <summary>
        /// Initializes a new instance of the Receipt class.
        /// </summary>
        public Receipt(string userId, string receiptData, int targetStore) : this()
        {
            // Both strings are required; targetStore is an int and is not range-checked.
            if (userId == null)
            {
                throw new System.ArgumentNullException("userId");
            }
            if (receiptData == null)
            {
                throw new System.ArgumentNullException("receiptData");
            }
            this.UserId = userId;
            this.ReceiptData = receiptData;
            this.TargetStore = targetStore;
        }

        /// <summary>
        /// Serialize the object
        /// </summary>
        public virtual JToken SerializeJson(JToken outputObject)
        {
            if (outputObject == null)
            {
                outputObject = new JObject();
            }
            // Required fields are checked before any key is written, so a failure never leaves a
            // half-filled output object.
            if (this.ReceiptData == null)
            {
                throw new System.ArgumentNullException("ReceiptData");
            }
            if (this.UserId == null)
            {
                throw new System.ArgumentNullException("UserId");
            }
            // Always true after the checks above.
            if (this.ReceiptData != null)
            {
                outputObject["ReceiptData"] = this.ReceiptData;
            }
            // Always written, so a default Receipt sends TargetStore 0.
            outputObject["TargetStore"] = this.TargetStore;
            if (this.UserId != null)
            {
                outputObject["UserId"] = this.UserId;
            }
            return outputObject;
        }

        /// <param name='targetStore'>
        /// The Store the receipt was issued by.
        /// </param>
        public Receipt(string userId, string receiptData, StoreType targetStore) : this(userId, receiptData, (int)targetStore) { }
    }
}
