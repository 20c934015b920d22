/*
 * Plain data classes carried by the app service contracts: a promotion message text, a
 * configuration code–value pair, a user profile, and four place types. Each place type (country,
 * city, district and sub-district) pairs a Guid ID with a display name.
 */
using System;
using VeldeLin.Core;

namespace NorroTo.Core.AppServiceContract
{
    public class PromotionMessageData
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// One configuration item, a code with its value as text.
    /// </summary>
    public class SgConfigurationData
    {
        public string ConfigurationItemCode { get; set; }
        /// <summary>
        /// The value is kept as text whatever it holds, so a number or flag must be parsed by
        /// whoever reads it.
        /// </summary>
        public string ConfigurationItemValue { get; set; }
    }

    /// <summary>
    /// A player's profile; UserId is the id the outside sign-in gave.
    /// </summary>
    public class UserProfileData
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public byte GenderCode { get; set; }
        /// <summary>
        /// Null when no birth date is known. DateTimeOffset keeps the offset along with the date.
        /// </summary>
        public DateTimeOffset? BirthDate { get; set; }
        public byte[] PhotoByte { get; set; }
        public string UserId { get; set; }
        /// <summary>
        /// AuthType is the only type here that comes from VeldeLin.Core.
        /// </summary>
        public AuthType AuthType { get; set; }
        public string PlayerName { get; set; }
        public string ProfilePhotoPath { get; set; }
    }

    /// <summary>
    /// The four place classes have the same shape. IBusinessEntityAddressService returns lists of
    /// them, each list narrowed by the ID of the level above.
    /// </summary>
    public class Country
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
    }

    public class City
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
    }

    public class District
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
    }

    public class SubDistrict
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
    }
}
