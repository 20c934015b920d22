/*
 * Contract to load a Settings object and to save one.
 */
using NorroTo.Core.SmartClient.Libs;

namespace NorroTo.Core.SmartClient.Service
{
	public interface IManageSettingService
	{
		Settings Read();
		void Write(Settings setting);
	}
}
