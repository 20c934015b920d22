/*
 * Hashes a string with MD5 through Java's MessageDigest and returns lowercase hex, or null if any
 * exception occurs, including a null pin.
 */
using System;
using Java.Lang;
using Java.Security;
using Java.Text;
using NorroTo.Core.SmartClient.Service;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.MD5Service))]

namespace NorroTo.App.Droid.Service
{
	public class MD5Service : IMD5Service
	{
		public string EnCode(string pin)
		{
			try
			{
                MessageDigest md = MessageDigest.GetInstance("MD5");
				// ASCII encoding turns each non-ASCII character into '?' before hashing.
				md.Update(System.Text.Encoding.ASCII.GetBytes(pin));
				byte[] hashBytes = md.Digest();
				StringBuffer sb = new StringBuffer();
                for (int i = 0; i < hashBytes.Length; i++)
				{
					// ToHexString drops leading zeros, so 10 becomes "a" and is padded to "0a";
					// the 16 digest bytes therefore give 32 characters.
					string token = Integer.ToHexString(0xFF & hashBytes[i]);

					while (token.Length < 2)
					{
                        token = "0" + token;
					}

					sb.Append(token);
				}

				return sb.ToString();
			}
			catch (System.Exception ex) {}

            return null;
		}
	}
}
