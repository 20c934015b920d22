/*
 * Exposes the stored language, background-music, sound-effect and notification preferences to a
 * settings view, both as typed properties and as numeric string codes. Construction resolves the
 * platform services and copies the stored Settings into the properties through LoadSetting. During
 * that copy isLoaded is false, so the setters do not persist anything or navigate. After loading,
 * each real change is saved by write(), which builds a new Settings object, registers it in the
 * Unity container and applies the culture. The code properties call the typed setters, so they
 * share those side effects.
 */
using Unity;
using Prism.Navigation;
using NorroTo.Core.SmartClient.Service;
using Xamarin.Forms;
using NorroTo.Core.SmartClient.Libs;
using VeldeLin.Core;
using Xamarin.Essentials;
using NorroTo.Core.SmartClient.Services;
using DSerialization = System.Runtime.Serialization;
using Unity.Lifetime;
using System.Globalization;
using System.Reflection;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class SettingViewModel : ViewModelBase
    {
        #region Setting Value & Code

        /// <summary>
        /// Read by write() and the language setter; LoadSetting holds it false while it copies
        /// stored values, so those copies are neither saved nor cause navigation.
        /// </summary>
        private bool isLoaded = false;

        private Settings setting;
        public Settings Setting
        {
            get 
            {
                // Resolved once from the container under the name "Settings" and cached; later
                // reads return this same object even after write() registers a newer instance.
                if (setting == null)
                {
                    setting = Container.Resolve<Settings>("Settings");
                }

                return setting;
            } 
        }

        public bool BGMSetting
        {
            get { return bgmSetting; }
            // Playback starts or stops on every real change, including changes made during
            // LoadSetting, since only write() checks isLoaded. Loading a saved true over the
            // initial false therefore starts the music. Only BGMSettingCode is announced as
            // changed, not BGMSetting.
            set { if (value != bgmSetting)  { bgmSetting = value; write(); if (value) { PlayBackgroundMusicService.Play(BackgroundMusicList.NorroToTheme, value); } else { PlayBackgroundMusicService.Stop(); } RaisePropertyChanged(nameof(BGMSettingCode)); } }
        }

        public bool SFXSetting
        {
            get { return sfxSetting; }
            // Follows the same pattern as BGMSetting but does no playback.
            set { if (value != sfxSetting) { sfxSetting = value; write(); RaisePropertyChanged(nameof(SFXSettingCode)); } }
        }

        public bool NotiSetting
        {
            get { return notiSetting; }
            set 
            {
                if (value != notiSetting)
                {
                    notiSetting = value;

                    // subscription to user notification
                    UserProfile _userProfile = Container.Resolve<UserProfile>();
                    // Subscriptions change only when a profile resolves and carries a UserUID;
                    // otherwise only the flag is stored. This also runs during LoadSetting, so a
                    // saved true subscribes at startup.
                    if (_userProfile != null)
                    {
                        if (_userProfile.UserUID != null)
                        {
                            // The named "ServerCode" string is passed to both the per-user call
                            // and the global call.
                            string _curServerCode = Container.Resolve<string>("ServerCode");

                            if (notiSetting)
                            {
                                NotificationSubscriberService.UserSubscribe(_userProfile.UserUID.Value, _curServerCode);
                                NotificationSubscriberService.UserSubscribeGlobal(_curServerCode);
                            }
                            else
                            {
                                NotificationSubscriberService.UserUnsubscribe(_userProfile.UserUID.Value, _curServerCode);
                                NotificationSubscriberService.UserUnsubscribeGlobal(_curServerCode);
                            }
                        }
                    }

                    write();
                    RaisePropertyChanged(nameof(NotiSettingCode));
                }
            }
        }

        public string StringLangSettingValue
        {
            get { return stringLangSettingValue; }
            // write() runs before navigation, so the new culture is already applied. Only a change
            // made after loading navigates to the absolute route "/Main/Navigation/GameSelect".
            set { if (value != stringLangSettingValue) { stringLangSettingValue = value; write(); if (isLoaded) { Navigate("/Main/Navigation/GameSelect"); }  } }
        }

        public string StringLangSettingCode
        {
            get
            {
                // Only "th-TH" maps to "1"; any other value, including null before loading, maps
                // to "2".
                if (StringLangSettingValue == "th-TH")
                {
                    return "1";
                }
                else
                {
                    return "2";
                }
            }
            set
            {
                // "1" selects "th-TH"; any other code, such as "2" or "9", falls back to "en-US".
                if (value == "1")
                {
                    StringLangSettingValue= "th-TH";
                }
                else
                {
                    StringLangSettingValue = "en-US";
                }
            }
        }
        #endregion
        #region BGM & SFX
        public string BGMSettingCode
        {
            get
            {
                if (BGMSetting)
                {
                    return "3";
                }
                else
                {
                    return "4";
                }
            }
            set
            {
                // Only "3" turns music on; any other string turns it off. The change goes through
                // BGMSetting, so playback and saving follow.
                if (value == "3")
                {
                    BGMSetting = true;
                }
                else
                {
                    BGMSetting = false;
                }
            }
        }

        public string SFXSettingCode
        {
            get
            {
                if (SFXSetting)
                {
                    return "5";
                }
                else
                {
                    return "6";
                }
            }
            set
            {
                // Only "5" means on; anything else means off. The change goes through SFXSetting,
                // so it is saved.
                if (value == "5")
                {
                    SFXSetting = true;
                }
                else
                {
                    SFXSetting = false;
                }
            }
        }

        public string NotiSettingCode
        {
            get
            {
                if (NotiSetting)
                {
                    return "7";
                }
                else
                {
                    return "8";
                }
            }
            set
            {
                // Only "7" means on; anything else means off. The change goes through NotiSetting,
                // so subscriptions are updated.
                if (value == "7")
                {
                    NotiSetting = true;
                }
                else
                {
                    NotiSetting = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// These fields start as false and null, so LoadSetting's equality checks treat any saved
        /// true or non-null language as a change.
        /// </summary>
        bool bgmSetting;
        bool sfxSetting;
        bool notiSetting;
        string stringLangSettingValue;

        private IManageSettingService ManageSettingService;
        private IPlayBackgroundMusic PlayBackgroundMusicService;
        private IPlaySoundEffect PlaySoundEffectService;
        private INotificationSubscriberService NotificationSubscriberService;
        private ILanguageService LanguageService;

        public SettingViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(SettingViewModel).GetTypeInfo().Assembly, false)
        {
            this.Container = container;
            // Platform implementations come from the Xamarin.Forms DependencyService, not from the
            // Unity container passed in.
            ManageSettingService = DependencyService.Get<IManageSettingService>();
            PlayBackgroundMusicService = DependencyService.Get<IPlayBackgroundMusic>();
            NotificationSubscriberService = DependencyService.Get<INotificationSubscriberService>();
            LanguageService = DependencyService.Get<ILanguageService>();

            // Stored values are loaded here, so the view binds to the saved settings from the
            // start.
            Initial();
        }

        public void Initial()
        {
            isLoaded = true;
            LoadSetting(Setting);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public void LoadSetting(Settings settings)
        {
            isLoaded = false;

            // Reads the field that the Setting getter filled in Initial. The language is assigned
            // first, before the three flags.
            this.StringLangSettingValue = setting.LangSettingValue;
            this.BGMSetting = setting.BGMSetting;
            this.SFXSetting = setting.SFXSetting;
            this.NotiSetting = setting.NotiSetting;

            isLoaded = true;
        }

        /// <summary>
        /// Saves a fresh Settings copy (keeping the auto-login flag), replaces the container's "Settings" singleton so later
        /// resolves see it, and applies the culture.
        /// </summary>
        private void write()
        {
            // Nothing is written while LoadSetting runs.
            if (isLoaded)
            {
                Settings newSetting = new Settings()
                {
                    LangSettingValue = this.StringLangSettingValue,
                    BGMSetting = this.BGMSetting,
                    SFXSetting = this.SFXSetting,
                    NotiSetting = this.NotiSetting,
                    IsAutoLogin = ManageSettingService.Read().IsAutoLogin,
                };
                ManageSettingService.Write(newSetting);

                // A ContainerControlledLifetimeManager makes newSetting the single instance
                // returned by later Resolve<Settings>("Settings") calls.
                Container.RegisterInstance(typeof(Settings), "Settings", newSetting, new ContainerControlledLifetimeManager());

                if (LanguageService != null)
                {
                    // The culture is built from the stored language string, for example "th-TH" or
                    // "en-US".
                    LanguageService.SetCulture(new CultureInfo(StringLangSettingValue));
                }
            }
        }
    }
}
