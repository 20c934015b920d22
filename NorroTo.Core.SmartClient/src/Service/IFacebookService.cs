/*
 * Facebook login contract: login, logout, token check, auto-login toggle, and success and failure
 * events.
 */
using System;

namespace NorroTo.Core.SmartClient.Service
{
	public interface IFacebookService
	{
		event EventHandler OnLogin;
		event EventHandler LoginFailed;

		void Login();
		void Logout();
		bool CheckAccessToken();
		void AutoLogin(bool isAutoLogin);
	}
}
