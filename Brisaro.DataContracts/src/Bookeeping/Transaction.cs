using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Brisaro.DataContracts.Bookeeping
{
    /// <summary>
    /// Payment record. It has no DataContract, so every public property is serialized.
    /// </summary>
    public class Transaction:IEntity
    {
        /// <summary>
        /// This becomes the refunded to string as well
        /// </summary>
        public long ID { get; set; }

        /// <summary>
        /// Database computed, so values set by code are not saved by EF.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public Guid ReplicationID { get; set; }

        /// <summary>
        /// The concurrency token for EF
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [Timestamp]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Property CreatedDT
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime CreatedDT { get; set; }

        /// <summary>
        /// This is not the transation type, it the PAYPAL TransactionType or CREDITCARD TransactionType
        /// </summary>
        public long TransactionTypeID { get; set; }

        /// <summary>
        /// If any job is related
        /// </summary>
        public long? JobId { get; set; }
        
        /// <summary>
        /// Else it's a user transaction a subscription is an example
        /// </summary>
        public long UserId { get; set; }
        
        /// <summary>
        /// This holds the CHARGE ID
        /// </summary>
        public string StripeTransactionIdentifier { get; set; }

        /// <summary>
        /// Decimal amount recorded for the charge or refund. No sign rule is enforced here.
        /// </summary>
        public decimal Amount { get; set; }
        
        /// <summary>
        /// Marks the transaction cancelled without deleting the row.
        /// </summary>
        public bool IsCancelled { get; set; }
    }

}
