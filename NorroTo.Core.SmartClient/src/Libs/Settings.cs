/*
 * Serializable user preferences. LangSetting is built again from LangSettingValue on each read and
 * is excluded from data-contract serialization. It falls back to en-US when the stored name is
 * null or empty, and an unknown culture name makes the CultureInfo constructor throw.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Unity;

namespace NorroTo.Core.SmartClient.Libs
{
	[Serializable]
	public class Settings
	{
		[IgnoreDataMember]
		public CultureInfo LangSetting
		{
			get
			{
				if (string.IsNullOrEmpty(LangSettingValue) == false)
				{
					return new CultureInfo(LangSettingValue);
				}
				else
				{
					return new CultureInfo("en-US");
				}
			}
			
		}
		public string LangSettingValue { get; set; }

		public bool BGMSetting { get; set; }


		public bool SFXSetting { get; set; }

		public bool NotiSetting { get; set; }

		public bool IsAutoLogin { get; set; }


	}
}
