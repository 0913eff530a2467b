using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Brisaro.DataContracts.Users
{
    public interface IUser
    {
        /// <summary>
        /// Property ID, reference IEntity
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// Property ReplicationID
        /// </summary>
        Guid ReplicationID { get; set; }

        /// <summary>
        /// The concurrency token for EF
        /// </summary>
        [Timestamp]
        byte[] Timestamp { get; set; }

        /// <summary>
        /// Property CreatedDT
        /// </summary>
        DateTime CreatedDT { get; set; }

        /// <summary>
        /// Required, and 2 to 100 characters.
        /// </summary>
        [Required]
        [StringLength(100, MinimumLength = 2)]
        string FirstName { get; set; }

        /// <summary>
        /// MiddleName is required information, if no MiddleName it se rest to String.Empty
        /// </summary>
        [Required]
        [StringLength(100, MinimumLength = 1)]
        string MiddleName { get; set; }

        /// <summary>
        /// Required, and 2 to 100 characters.
        /// </summary>
        [Required]
        [StringLength(100, MinimumLength = 2)]
        string LastName { get; set; }


        /// <summary>
        /// Required field for all Users, their general location
        /// </summary>
        [Required]
        long LocationID { get; set; }

        /// <summary>
        /// At most 15 characters, so numbers must be stored without long formatting.
        /// </summary>
        [Required]
        [StringLength(15, MinimumLength = 2)]
        string MobilePhone { get; set; }

        /// <summary>
        /// Optional, with no length or format rule.
        /// </summary>
        string Phone { get; set; }

        /// <summary>
        /// Null means the birthday is unknown.
        /// </summary>
        DateTime? Birthday { get; set; }

        /// <summary>
        /// Only length is checked here. No email format attribute is applied.
        /// </summary>
        [Required]
        [StringLength(100, MinimumLength = 2)]
        string Email { get; set; }

        /// <summary>
        /// In our entity setup, Employees, Employers, Dispatchers, or Administrators are Approved by default.  Users must be approved TO RECIEVE A SUBSCRIPTION.
        /// </summary>
        bool IsApproved { get; set; }

        /// <summary>
        /// IMPORTANT - Sub Id is the users GUID created in the Write Context, for argument sake let that ID == SubId, the SubId is UNIQUE for each and every user, it
        /// is what will associate a user to their subscription in Stripe.
        /// </summary>
        [Required]
        [StringLength(50, MinimumLength = 2)]
        string SubId { get; set; }

        /// <summary>
        /// The Customers Stripe ID
        /// </summary>
        string StripeIdentifier { get; set; }
    }
}
