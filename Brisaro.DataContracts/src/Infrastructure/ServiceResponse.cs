/*
 * Envelope for service replies. The non-generic ServiceResponse reports IsError, a Message and the
 * DeviceUser the call concerns, and ServiceResponse<T> adds a typed Result.
 */
using System.Runtime.Serialization;
using Brisaro.DataContracts.Users;

namespace Brisaro.DataContracts.Infrastructure
{
    public class ServiceResponse<T> : ServiceResponse
    {
        public ServiceResponse()
        {
                
        }

        /// <summary>
        /// Hands the user to the base constructor, which stores it in DevUser; the parameterless
        /// constructor leaves DevUser null and IsError false.
        /// </summary>
        public ServiceResponse(DeviceUser devUser) : base(devUser) { }

        [DataMember]
        public T Result { get; set; }
    }

    [DataContract]
    public class ServiceResponse
    {
        public ServiceResponse()
        {

        }

        public ServiceResponse(DeviceUser devUser)
        {
            DevUser = devUser;
        }
        

        /// <summary>
        /// Property IsError
        /// </summary>
        [DataMember]
        public bool IsError { get; set; }

        /// <summary>
        /// Property DeviceUser
        /// </summary>
        [DataMember]
        public DeviceUser DevUser { get; set; }

        /// <summary>
        /// Property Message
        /// </summary>
        [DataMember]
        public string Message { get; set; }

    }
}
