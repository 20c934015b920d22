/*
 * Hosts the Xamarin.Forms app as the launcher activity. OnCreate sets up the UI and plugin
 * libraries, records the screen size in dp, builds the App and picks its first page from the
 * launching intent. OnNewIntent routes later intents to that same App. A popup timer, driven
 * through the static OnStartTime, OnStopTime and OnResetTime events, calls the App's PIN popup
 * after twenty seconds without interaction. Unhandled exceptions and timer faults are mailed as
 * error reports.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Facebook;
using FFImageLoading.Forms.Droid;
using Prism;
using Prism.Ioc;
using XLabs.Ioc;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppLinks;
using ME.Leolin.Shortcutbadger;

using NorroTo.App.Droid.Service;
using Android.Content;
using System;
using System.Threading.Tasks;
using Firebase.Iid;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Mail;
using Acr.UserDialogs;
using System.Threading;
using System.Net.Security;
using Java.Security;

namespace NorroTo.App.Droid
{

    /// <summary>
    /// The activity is locked to landscape and handles size and orientation changes itself, so
    /// rotation does not recreate it; the intent filter opens it for https links to the named host.
    /// </summary>
    [Activity(Label = "NorroTo", Theme = "@style/MainTheme", MainLauncher = true, HardwareAccelerated = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.SensorLandscape)]
    [IntentFilter(new[] { global::Android.Content.Intent.ActionView },
              Categories = new[] { global::Android.Content.Intent.CategoryDefault, global::Android.Content.Intent.CategoryBrowsable },
              DataScheme = "https",
              DataHost = "deeplink.example")]
    
    public class MainActivity : FormsAppCompatActivity
    {
        // Set in OnCreate and read by OnActivityResult, so Facebook login results reach the
        // callbacks registered on it.
        public static ICallbackManager CallbackManager;
        // Holds the most recently created instance, overwritten in each OnCreate.
        public static Activity Activity;

        string currentDevice;
        // Stays null when OnCreate takes the saved-bundle branch, so no popup timer can be started
        // then.
        App app;


        // Null means no popup timer exists; when set, it fires only after ResetPopupTimer
        // schedules it.
        System.Threading.Timer TimeTimer;
        // These are static so other code can drive the timer without an activity reference, which
        // is why OnDestroy must unsubscribe.
        public static EventHandler OnStartTime;
        public static EventHandler OnStopTime;
        public static EventHandler OnResetTime;
        TimerCallback Callback;

        protected override void OnCreate(Bundle bundle)
        {
            // Removing before adding keeps a single subscription for this instance if OnCreate
            // runs on it again.
            OnStartTime -= StartTimer;
            OnStartTime += StartTimer;
            OnStopTime -= StopTimer;
            OnStopTime += StopTimer;
            OnResetTime -= ResetTimer;
            OnResetTime += ResetTimer;
            System.Console.WriteLine("MainActivity OnCreate");
            currentDevice = Android.OS.Build.Brand + "-" + Android.OS.Build.Model;

            // The tab bar and toolbar layouts are assigned before base.OnCreate so the AppCompat
            // activity uses them.
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
            CachedImageRenderer.Init(true);
            UserDialogs.Init(this);
            base.OnCreate(bundle);

            // Flags take effect only when set before Forms.Init.
            global::Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental");
            global::Xamarin.Forms.Forms.Init(this, bundle);
            AndroidAppLinks.Init(this);
            Rg.Plugins.Popup.Popup.Init(this, bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);
            // When the keyboard opens, the window pans instead of resizing.
            Window.SetSoftInputMode(Android.Views.SoftInput.AdjustPan);
            // The XLabs display comes from the current device, and the font manager is built on
            // that display.
            SimpleContainer container = new SimpleContainer();
            container.Register<XLabs.Platform.Device.IDevice>(t => XLabs.Platform.Device.AndroidDevice.CurrentDevice);
            container.Register<XLabs.Platform.Device.IDisplay>(t => t.Resolve<XLabs.Platform.Device.IDevice>().Display);
            container.Register<XLabs.Forms.Services.IFontManager>(t => new XLabs.Forms.Services.FontManager(t.Resolve<XLabs.Platform.Device.IDisplay>()));
            // Clearing first lets a recreated activity install its new container in the static
            // resolver.
            Resolver.ResetResolver();
            Resolver.SetResolver(container.GetResolver());
            Xamarin.Facebook.FacebookSdk.SdkInitialize(ApplicationContext);
            CallbackManager = CallbackManagerFactory.Create();
            Activity = this;
            Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);

            // Pixel sizes divided by density give dp, and the larger side becomes the width.
            // Example: 1080 by 2220 px at density 3 gives 360 by 740 dp; height is larger, so
            // _ScreenHeight is 360 and _ScreenWidth is 740.
            if (((int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density)) > ((int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density)))
            {
                NorroTo.App.App._ScreenHeight = ((int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density));
                NorroTo.App.App._ScreenWidth = ((int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
            }
            else
            {
                NorroTo.App.App._ScreenHeight = ((int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                NorroTo.App.App._ScreenWidth = ((int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density));
            }



            // With a saved bundle holding the App key, no App is created or loaded; only a log
            // line is written.
            if (bundle != null && bundle.ContainsKey("App"))
            {
                var data = bundle.GetString("Test");
                System.Console.WriteLine("Bundle receieved oncreate :" + data);

            }
            else
            {

                app = new NorroTo.App.App(new AndroidInitializer());
                Firebase.FirebaseApp.InitializeApp(this);

                LoadApplication(app);

                // A messageType extra is passed to MessageReceive. A page query on the link data
                // means GoFirstPage is not called. Every path then deletes the Firebase instance
                // ID.
                if (Intent.Extras != null)
                {
                    var message = Intent.Extras.GetString("messageType");
                    if (message != null)
                        app.MessageReceive(message);

                    // This is read only when extras exist; a link without extras takes the
                    // GoFirstPage branch below.
                    var page = Intent.Data?.GetQueryParameter("page");
                    if (!string.IsNullOrEmpty(page))
                    {
                        
                        ConfigureFireBase();
                       
                        
                    }
                    else
                    {
                        app.GoFirstPage();
                        System.Console.WriteLine("Firstpage Line 91");
                        ConfigureFireBase();
                    }
                }
                else
                {
                    app.GoFirstPage();
                    ConfigureFireBase();
                }
            }

            try
            {
                StartService(new Intent(this, typeof(FirebaseListenerService)));
                BaseContext.StartService(new Intent(this, typeof(FirebaseListenerService)));
            }
            catch (System.Exception ex)
            {

            }
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Clears the launcher icon's count badge at each creation.
            ShortcutBadger.ApplyCount(ApplicationContext, 0);

            
        }

        // Handles intents delivered to the running activity. A messageType extra opens the message
        // center when the app is not in the foreground, and otherwise goes to MessageReceive.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            if (intent.Extras != null)
            {
                var message = intent.Extras.GetString("messageType");
                if (message != null)
                {
                    if (!CheckForegroundService.CheckIfForeground())
                    {
                        app.GoToMessageCenterFromNotification();
                        return;
                    }
                    app.MessageReceive(message);

                }
                else
                {
                    // GetBoolean returns false for a missing key, so other extras fall through to
                    // GoFirstPage.
                    var update = intent.Extras.GetBoolean("UpdateMessage");
                    if (update)
                    {
                        app.UpdateVM();
                    }
                    else
                    {
                     
                        app.GoFirstPage();
                    }
                }
            }
            else
            {


                app.GoFirstPage();
            }
        }

        // DeleteInstanceId blocks, so it runs on a thread-pool thread; nothing observes the
        // returned task or its exceptions.
        void ConfigureFireBase()
        {
            Task.Run(() =>
            {
                FirebaseInstanceId.Instance.DeleteInstanceId();

            });
        }

        // Essentials needs the result to complete its own pending permission requests.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Forwards every activity result to the Facebook callback manager.
            MainActivity.CallbackManager.OnActivityResult(requestCode, (int)resultCode, data);

        }

        #region ErrorReport
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The report is "From Android/", the device name, the local time, then the full
            // exception on a new line.
            var text = "From Android/" + currentDevice + "/" + DateTime.Now + "\n" + e.ExceptionObject.ToString();
            SendErrorMail(text);
        }
        // This sends a synchronous SMTP mail with SSL to the server the NORROTO_SMTP setting names
        // (HOST:PORT; unset, the host and port 587 written here). Any failure is only written to the
        // console.
        internal void SendErrorMail(string text)
        {
            var fromAddress = "error-reporter@mail.example";
            var fromPassword = "<SMTP_PASSWORD>";
            try
            {
                MailMessage mail = new MailMessage();
                // A value like HOST:465 gives host HOST and port 465. A value without a colon
                // makes server[1] throw before anything is sent.
                var server = (Environment.GetEnvironmentVariable("NORROTO_SMTP") ?? "smtp.gmail.com:587").Split(':');
                SmtpClient SmtpServer = new SmtpClient(server[0]);

                mail.From = new MailAddress(fromAddress);
                mail.To.Add("support@mail.example");
                mail.Subject = "NorroTo Error Message";
                mail.Body = text;

                SmtpServer.Port = int.Parse(server[1]);
                SmtpServer.Credentials = new NetworkCredential("error-reporter", fromPassword);
                SmtpServer.EnableSsl = true;
                SmtpServer.Send(mail);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ouch!" + ex.ToString());
            }
        }

        #endregion


        #region TimePopup

        // The one-argument Timer constructor sets no due time, so the timer stays dormant until
        // ResetPopupTimer arms it with displayPinPopup as its callback. With no App, no timer is
        // made.
        void StartTimer(object sender, EventArgs e)
        {
            // A timer made before would be left running, out of reach of Reset and Stop.
            StopTimer(sender, e);
            if (app != null)
            {
                Callback = new TimerCallback(app.displayPinPopup);
                TimeTimer = new System.Threading.Timer(Callback);
            }
        }
        // Disarms and then disposes the timer; a failure is mailed, and TimeTimer is nulled
        // regardless, so later resets do nothing.
        void StopTimer(object sender, EventArgs e)
        {
            if (TimeTimer != null)
            {
                try
                {
                    TimeTimer.Change(Timeout.Infinite,Timeout.Infinite);
                    TimeTimer.Dispose();
                }
                catch (Exception ex)
                {
                    SendErrorMail(ex.ToString());
                }
                finally { TimeTimer = null; }
            }
        }
        void ResetTimer(object sender, EventArgs e)
        {
            ResetPopupTimer();
        }

        // Schedules one shot 20000 ms ahead with no repeat. Each call pushes the deadline back, so
        // the popup shows only after twenty idle seconds. The timer stays set after firing, so the
        // next interaction rearms it.
        void ResetPopupTimer()
        {
            if (TimeTimer != null)
            {
                try
                {
                    TimeTimer.Change(20000, -1);
                }
                catch (Exception ex)
                {

                }
            }
        }
        // Android calls this for key, touch and trackball input, so any such input restarts the
        // countdown.
        public override void OnUserInteraction()
        {
            if (TimeTimer != null)
            {
                ResetPopupTimer();
                System.Console.WriteLine("ReSet Timer");
            }
            base.OnUserInteraction();
        }

        // This sees only touches that no view consumed; those restart the countdown too.
        public override bool OnTouchEvent(Android.Views.MotionEvent e)
        {
            Console.WriteLine("OnTouchEvent" + e.ActionMasked.ToString());
            if (TimeTimer != null)
            {
                ResetPopupTimer();
                System.Console.WriteLine("ReSet Timer");
            }
            return base.OnTouchEvent(e);
        }
        #endregion
        // These lifecycle overrides only log their name before calling the base method.
        protected override void OnPause()
        {
            System.Console.WriteLine("MainActivity OnPause");
            base.OnPause();
        }
        protected override void OnStart()
        {
            System.Console.WriteLine("MainActivity OnStart");
            base.OnStart();
        }
        protected override void OnResume()
        {
            System.Console.WriteLine("MainActivity OnResume");
            base.OnResume();
        }
        protected override void OnRestart()
        {
            System.Console.WriteLine("MainActivity OnRestart");
            base.OnRestart();
        }
        protected override void OnStop()
        {
            System.Console.WriteLine("MainActivity OnStop");
            base.OnStop();
        }
        protected override void OnDestroy()
        {
            System.Console.WriteLine("MainActivity OnDestroy");
            // The static events outlive this activity: a later one's timer must not reach this one's app.
            OnStartTime -= StartTimer;
            OnStopTime -= StopTimer;
            OnResetTime -= ResetTimer;
            // Disposes any timer this instance still owns, so it cannot fire after the activity is
            // destroyed.
            StopTimer(this, EventArgs.Empty);
            base.OnDestroy();
        }

       

        // Serializes obj with a DataContractSerializer built for its runtime type and returns the
        // stream's bytes. A null input returns null, and a type that serializer cannot handle
        // makes WriteObject throw.
        protected byte[] ObjectToBytes(Object obj)

        {

            if (obj == null)

            {

                return null;

            }

            var serializer = new System.Runtime.Serialization.DataContractSerializer(obj.GetType());

            using (var ms = new System.IO.MemoryStream())

            {

                serializer.WriteObject(ms, obj);



                return ms.ToArray();





            }

        }
    }
}
