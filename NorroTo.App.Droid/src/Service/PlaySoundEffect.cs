/*
 * Plays the correct and incorrect sound effects from two MediaPlayers that the constructor creates
 * once per instance from MainActivity.Activity. That activity must therefore exist when the
 * service is first resolved. Requesting a sound while it is still playing rewinds it instead of
 * starting a second copy. Pause and Stop have no effect.
 */
using Android.Media;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.PlaySoundEffect))]

namespace NorroTo.App.Droid.Service
{
    public class PlaySoundEffect : IPlaySoundEffect
    {
        private MediaPlayer _playerCorrect;
        private MediaPlayer _playerIncorrect;

        public PlaySoundEffect()
        {
            var activity = MainActivity.Activity;
            _playerCorrect = MediaPlayer.Create(activity, Resource.Raw.correct);
            _playerIncorrect = MediaPlayer.Create(activity, Resource.Raw.incorrect);
            // Non-looping, so each sound plays once. After completion, IsPlaying is false and the
            // next Play calls Start, which plays it again from the start.
            _playerCorrect.Looping = false;
            _playerIncorrect.Looping = false;
        }

        public void Pause()
        {

        }

        public void Play(SoundEffectList se, bool isEnableSound)
        {
            var activity = MainActivity.Activity;

            // With sound disabled, or for any other SoundEffectList value, the call does nothing.
            if (isEnableSound)
            {
                if (se == SoundEffectList.Correct)
                {
                    if (_playerCorrect.IsPlaying)
                    {
                        // Rewinding the playing sound makes a quick repeated answer restart it
                        // from the beginning.
                        _playerCorrect.SeekTo(0);
                    }
                    else
                    {
                        _playerCorrect.Start();
                    }
                }
                else if (se == SoundEffectList.Incorrect)
                {
                    if (_playerIncorrect.IsPlaying)
                    {
                        _playerIncorrect.SeekTo(0);
                    }
                    else
                    {
                        _playerIncorrect.Start();
                    }
                }
            }

        }

        public void Stop()
        {

        }
    }
}
