/*
 * Plain holder for a user's profile: names, id, auth type, app id, token, gender, picture as both
 * a path and bytes, email and birth date.
 */
using System;
using VeldeLin.Core;

namespace NorroTo.Core.SmartClient.Libs
{
    public class ProfileData
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string UserId { get; set; }
        public AuthType AuthType { get; set; }
        public string AppId { get; set; }
        public string Token { get; set; }
        public string GenderName { get; set; }
        public string PicProfile { get; set; }
        public Byte[] BytePicProfile { get; set; }
        public string Email { get; set; }
        public DateTime? BirthDate { get; set; }
        public byte? GenderCode
        {
            get
            {
                return getGenderCode();
            }
        }

        private byte? getGenderCode()
        {
            // The match is exact and case-sensitive: "male" gives 0, "female" gives 1, and "Male",
            // null or anything else gives null. GenderCode recomputes this on each read.
            if (GenderName == "male")
            {
                return 0;
            }
            else if (GenderName == "female")
            {
                return 1;
            }
            return null;
        }
    }
}
