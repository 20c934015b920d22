/*
 * Declares data-contract classes that each carry only a serializable Message, plus
 * DomainException. DomainException is the only type here that derives from Exception, so it is the
 * only one that can be thrown.
 */
using System;
using System.Runtime.Serialization;

namespace Alrato.Core
{
    /// <summary>
    /// This class and the four after it do not derive from Exception. They are message holders
    /// marked for DataContract serialization.
    /// </summary>
    [DataContract]
    public class AuthenticationException
    {
        [DataMember]
        public string Message { get; set; }
    }

    [DataContract]
    public class ApplicationSecurityException
    {
        [DataMember]
        public String Message { get; set; }
    }

    [DataContract]
    public class DataValidationException
    {
        [DataMember]
        public String Message { get; set; }
    }

    [DataContract]
    public class DataNotFoundValidation
    {
        [DataMember]
        public String Message { get; set; }
    }

    [DataContract]
    public class UserNotLoginException
    {
        [DataMember]
        public String Message { get; set; }
    }

    /// <summary>
    /// Passes its message straight to the base Exception constructor.
    /// </summary>
    public class DomainException : Exception
    {
        public DomainException(string message) : base(message)
        {
        }
    }
}
