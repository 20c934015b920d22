using Android.Media;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;

namespace NorroTo.App.Droid.Service
{
    public class PlayBackgroundMusic : IPlayBackgroundMusic
    {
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
                    if(bgm != currentBgm)
                    {
                        _player.Stop();
                        PlayInternal(bgm, isEnableBGM);
                    }
                }
                else
                {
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

            if (isEnableBGM)
            {
                if (bgm == BackgroundMusicList.bgm01)
                {
                    _player = MediaPlayer.Create(Activity, Resource.Raw.chalaland);
                    currentBgm = bgm;
                }
                else if (bgm == BackgroundMusicList.bgm02)
                {
                    _player = MediaPlayer.Create(Activity, Resource.Raw.FunEnding);
                    currentBgm = bgm;
                }
                else
                {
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
