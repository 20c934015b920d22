/*
 * Contract to play a chosen sound effect with an enable flag, and to stop or pause it.
 */
using NorroTo.Core.SmartClient.Libs;

namespace NorroTo.Core.SmartClient.Services
{
	public interface IPlaySoundEffect
	{
		void Play(SoundEffectList se, bool isEnableSound);
		void Stop();
		void Pause();
	}
}
