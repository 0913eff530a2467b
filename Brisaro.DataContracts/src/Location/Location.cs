using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Location
{
    /// <summary>
    /// A street address with its coordinates, either of which the geocoder may fill.
    /// </summary>
    [DataContract]
    public class Location
    {
        [DataMember] public string Address { get; set; }
        [DataMember] public string Address1 { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string State { get; set; }
        [DataMember] public string PostalCode { get; set; }
        [DataMember] public decimal? Latitude { get; set; }
        [DataMember] public decimal? Longitude { get; set; }
    }
}
