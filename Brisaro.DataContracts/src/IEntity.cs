/*
 * Key, replication GUID, row version and creation time shared by the stored entity classes.
 */
using System;

namespace Brisaro.DataContracts
{
    internal interface IEntity
    {
        long ID { get; set; }

        Guid ReplicationID { get; set; }

        byte[] Timestamp { get; set; }

        DateTime CreatedDT { get; set; }
    }
}
