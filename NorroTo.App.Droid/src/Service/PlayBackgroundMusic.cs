/*
 * Plays one looping background track through a static MediaPlayer shared by all instances. Play
 * restarts only when nothing is playing or a different track is asked for. PlayInternal releases
 * the old player and creates one for the chosen track from MainActivity.Activity, or a bare
 * MediaPlayer when music is disabled or the track is unrecognised. Pause and Stop act on the
 * current player without releasing it.
 */
using Android.Media;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.PlayBackgroundMusic))]

namespace NorroTo.App.Droid.Service
{
    public class PlayBackgroundMusic : IPlayBackgroundMusic
    {
        /// <summary>
        /// Static, so separate instances of this class all control the same playback.
        /// </summary>
        private static MediaPlayer _player;
        private static BackgroundMusicList currentBgm;

        public void Pause()
        {
            if(_player != null)
            {
                _player.Pause();
            }
        }

        public void Play(BackgroundMusicList bgm, bool isEnableBGM)
        {
            if(_player != null)
            {
                if (_player.IsPlaying)
                {
                    // If the same track is already playing, nothing happens and it keeps going
                    // without restarting.
                    if(bgm != currentBgm)
                    {
                        _player.Stop();
                        PlayInternal(bgm, isEnableBGM);
                    }
                }
                else
                {
                    // After Pause or Stop, IsPlaying is false, so a new player is created and the
                    // track starts again from the beginning.
                    PlayInternal(bgm, isEnableBGM);
                }
            }
            else
            {
                PlayInternal(bgm, isEnableBGM);
            }
        }

        private void PlayInternal(BackgroundMusicList bgm, bool isEnableBGM)
        {
            var Activity = MainActivity.Activity;
            // Releases the previous native player before the field is replaced.
            _player?.Release();

            if (isEnableBGM)
            {
                if (bgm == BackgroundMusicList.NorroToTheme)
                {
                    _player = MediaPlayer.Create(Activity, Resource.Raw.chalaland);
                    currentBgm = bgm;
                }
                else if (bgm == BackgroundMusicList.FarmFamily)
                {
                    _player = MediaPlayer.Create(Activity, Resource.Raw.FunEnding);
                    currentBgm = bgm;
                }
                else
                {
                    // currentBgm is not updated on this path, so it still names the last track
                    // that was created.
                    _player = new MediaPlayer();
                }
            }
            else
            {
                _player = new MediaPlayer();
            }

            _player.Looping = true;
            _player.Start();
        }

        public void Stop()
        {
            if (_player != null)
            {
                _player.Stop();
            }
        }
    }
}
