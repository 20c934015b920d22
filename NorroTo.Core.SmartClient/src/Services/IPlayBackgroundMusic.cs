/*
 * Contract to play a chosen background track with an enable flag, and to stop or pause it.
 */
using NorroTo.Core.SmartClient.Libs;

namespace NorroTo.Core.SmartClient.Services
{
	public interface IPlayBackgroundMusic
	{
		void Play(BackgroundMusicList bgm, bool isEnableBGM);
		void Stop();
		void Pause();
	}
}
