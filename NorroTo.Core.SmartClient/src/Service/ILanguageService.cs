/*
 * Contract for setting and reading the current CultureInfo.
 */
using System.Globalization;

namespace NorroTo.Core.SmartClient.Service
{
	public interface ILanguageService
	{
		void SetCulture(CultureInfo ci);
		CultureInfo GetCulture();
	}
}
