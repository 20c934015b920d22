// The launcher's driver: it plays the Android system for the app beside it. It starts the activity
// marked [Activity(MainLauncher = true)] with an Intent built from its arguments, runs it on one main
// thread, and acts on the screen as a user's touches and keys would. Tests use it in-process; the
// command line (Program) is a loop over it. After each action it waits until the main thread is
// quiet: nothing queued or running for 200 ms (recurring timers aside), there or on a thread that
// its work started.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.App;
using Android.OS;
using Firebase.Messaging;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Intent = Android.Content.Intent;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace AndroidLauncher
{
    public class Driver
    {
        static Driver _running;
        static Type _launcherActivity;

        readonly MainThread _main;

        Driver(MainThread main) => _main = main;

        // Arguments: [--extra key=value ...] [--data URI] [--home DIR]. An extra "true" or "false"
        // is a boolean. A data URI is a link opened in the browser: Action VIEW, and the browser's
        // extra. --home makes DIR the app's Personal folder (see UseHome).
        public static Driver Start(params string[] args)
        {
            _running?.Stop();
            var intent = new Intent(Android.App.Application.Context, LauncherActivity()) { Action = Intent.ActionMain };
            for (var i = 0; i < args.Length; i++)
            {
                var value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException(args[i] + " needs a value.");
                switch (args[i++])
                {
                    case "--extra":
                        var pair = value.Split(new[] { '=' }, 2);
                        if (pair.Length < 2) throw new ArgumentException("--extra needs key=value: " + value);
                        if (bool.TryParse(pair[1], out var b)) intent.PutExtra(pair[0], b);
                        else intent.PutExtra(pair[0], pair[1]);
                        break;
                    case "--data":
                        Browse(intent, value);
                        break;
                    case "--home":
                        UseHome(value);
                        break;
                    default:
                        throw new ArgumentException("Unknown argument " + args[i - 1] + ". Arguments: [--extra key=value ...] [--data URI] [--home DIR]");
                }
            }
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            AndroidSystem.Reset();
            UserDialogs.Reset();
            var driver = _running = new Driver(new MainThread());
            MainThread.Current = driver._main;
            try
            {
                driver._main.Invoke(() => AndroidSystem.Launch(intent));
            }
            catch
            {
                driver.Stop();
                throw;
            }
            driver.Settle();
            return driver;
        }

        static void Browse(Intent intent, string uri)
        {
            intent.Action = Intent.ActionView;
            intent.Data = Android.Net.Uri.Parse(uri);
            intent.PutExtra("com.android.browser.application_id", "com.android.browser");
        }

        // The class marked [Activity(MainLauncher = true)] in the assemblies beside the program.
        static Type LauncherActivity()
        {
            if (_launcherActivity != null) return _launcherActivity;
            var loaded = AppDomain.CurrentDomain.GetAssemblies().ToList();
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var file in Directory.GetFiles(dir, "*.dll").Concat(Directory.GetFiles(dir, "*.exe")))
            {
                try
                {
                    var name = AssemblyName.GetAssemblyName(file);
                    if (loaded.All(a => a.GetName().Name != name.Name)) loaded.Add(Assembly.LoadFrom(file));
                }
                catch (Exception e) when (e is BadImageFormatException || e is FileLoadException) { }
            }
            var types = loaded.Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android"))
                .SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                })
                .Where(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            return _launcherActivity = types.FirstOrDefault() ?? throw new InvalidOperationException("No activity marked [Activity(MainLauncher = true)] in " + dir);
        }

        // Mono reads the Personal folder from HOME once, when the process starts: setting HOME later
        // changes nothing. So the Personal folder is made a symbolic link to DIR. The process must
        // have started with HOME naming such a link, a path that does not exist, or a folder without
        // files (Mono may have made empty folders in it).
        static void UseHome(string dir)
        {
            dir = Path.GetFullPath(dir);
            Directory.CreateDirectory(dir);
            var personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (personal.TrimEnd('/') == dir.TrimEnd('/')) return;
            if (Directory.Exists(personal) && readlink(personal, new byte[1], 1) < 0)
            {
                if (Directory.GetFiles(personal, "*", SearchOption.AllDirectories).Length > 0)
                    throw new InvalidOperationException("--home " + dir + ": the Personal folder is " + personal + ", a folder with files. Mono reads it from HOME when the process starts, so start the process with HOME set to a path that does not exist yet; --home then makes it a link to " + dir + ".");
                Directory.Delete(personal, true);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(personal));
            var link = personal + ".new";
            unlink(link);
            if (symlink(dir, link) != 0 || rename(link, personal) != 0) throw new IOException("Cannot link " + personal + " to " + dir + ": error " + Marshal.GetLastWin32Error());
        }

        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string linkpath);
        [DllImport("libc", SetLastError = true)] static extern int rename(string oldpath, string newpath);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);
        [DllImport("libc", SetLastError = true)] static extern int readlink(string path, byte[] buf, int size);

        // Waits until the main thread has been quiet for 200 ms (at most 20 s): no work waiting or
        // running on it, nor on a thread that work started.
        void WaitIdle()
        {
            var clock = Stopwatch.StartNew();
            long quietSince = 0;
            var executed = -1;
            while (clock.ElapsedMilliseconds < 20000 && !_main.Stopped)
            {
                var now = _main.Executed;
                if (_main.Busy || _main.Workers > 0 || now != executed)
                {
                    quietSince = clock.ElapsedMilliseconds;
                    executed = now;
                }
                else if (clock.ElapsedMilliseconds - quietSince >= 200) return;
                Thread.Sleep(10);
            }
        }

        // Quiet again after rows that came into view have been told so.
        void Settle()
        {
            for (var i = 0; i < 10; i++)
            {
                WaitIdle();
                if (_main.Stopped || !_main.Invoke(Snapshot.Build).RowsAppeared) return;
            }
        }

        void Run(Action action)
        {
            if (_main.Stopped) throw new InvalidOperationException("The app's process has ended.");
            _main.Invoke(action);
            Settle();
        }

        // A user's gesture on target n of the screen.
        void Act(int n, Gesture gesture, Action<Target> action) => Run(() =>
        {
            var screen = Snapshot.Build();
            if (n < 1 || n > screen.Targets.Count) throw new ArgumentOutOfRangeException(nameof(n), "No [" + n + "] on the screen:\n" + screen.Text);
            var target = screen.Targets[n - 1];
            if (target.Gesture != gesture) throw new InvalidOperationException("Cannot " + gesture.ToString().ToLowerInvariant() + " " + target.Line);
            AndroidSystem.Activity?.OnUserInteraction();
            if (((VisualElement)target.Element).IsEnabled) action(target);
        });

        static void Focus(VisualElement element, bool focused) => element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        public string Screen() => _main.Stopped ? "(the app's process has ended)" : _main.Invoke(Snapshot.Build).Text;

        // The number of the first thing to act on whose line shows the text.
        public int Find(string text)
        {
            var screen = _main.Invoke(Snapshot.Build);
            var index = screen.Targets.FindIndex(t => t.Line.Contains(text));
            if (index < 0) throw new InvalidOperationException("Nothing to act on shows \"" + text + "\":\n" + screen.Text);
            return index + 1;
        }

        public void Tap(int n) => Act(n, Gesture.Tap, t =>
        {
            switch (t.Element)
            {
                case ListView list:
                    list.NotifyRowTapped(t.Row, t.Cell);
                    break;
                case Button button:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    break;
                case ImageButton button:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    break;
                case View view:
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
                    break;
            }
        });

        // Focus, the text, Completed, unfocus. Dates and times are typed as 2024-12-31 and 13:45.
        public void Type(int n, string text) => Act(n, Gesture.Type, t =>
        {
            var element = (VisualElement)t.Element;
            Focus(element, true);
            switch (element)
            {
                case Entry entry:
                    entry.SetValueFromRenderer(Entry.TextProperty, text);
                    entry.SendCompleted();
                    break;
                case Editor editor:
                    editor.SetValueFromRenderer(Editor.TextProperty, text);
                    editor.SendCompleted();
                    break;
                case DatePicker date:
                    date.SetValueFromRenderer(DatePicker.DateProperty, DateTime.Parse(text, CultureInfo.InvariantCulture));
                    break;
                case TimePicker time:
                    time.SetValueFromRenderer(TimePicker.TimeProperty, TimeSpan.Parse(text, CultureInfo.InvariantCulture));
                    break;
            }
            Focus(element, false);
        });

        // Chooses the item shown with that text.
        public void Pick(int n, string item) => Act(n, Gesture.Pick, t =>
        {
            var picker = (Picker)t.Element;
            var index = picker.Items.IndexOf(item);
            if (index < 0) throw new ArgumentException("No item \"" + item + "\" in " + t.Line);
            Focus(picker, true);
            picker.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
            Focus(picker, false);
        });

        public void Toggle(int n) => Act(n, Gesture.Toggle, t =>
        {
            if (t.Element is Switch s) s.SetValueFromRenderer(Switch.IsToggledProperty, !s.IsToggled);
            else if (t.Element is CheckBox c) c.SetValueFromRenderer(CheckBox.IsCheckedProperty, !c.IsChecked);
        });

        // The list shows its next 10 rows.
        public void Scroll(int n) => Act(n, Gesture.Scroll, t => Snapshot.Scroll((ListView)t.Element));

        public void Tap(string text) => Tap(Find(text));
        public void Type(string text, string value) => Type(Find(text), value);
        public void Pick(string text, string item) => Pick(Find(text), item);
        public void Toggle(string text) => Toggle(Find(text));

        // The back key: the top popup gets it (and closes unless it handles it), else the activity.
        public void Back() => Run(() =>
        {
            var activity = AndroidSystem.Activity;
            if (activity == null) return;
            activity.OnUserInteraction();
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup == null) activity.OnBackPressed();
            else if (!popup.SendBackButtonPressed()) PopupNavigation.Instance.PopAsync();
        });

        public void Wait(double seconds)
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            Settle();
        }

        public bool WaitFor(string text, double seconds = 15)
        {
            var clock = Stopwatch.StartNew();
            while (!Screen().Contains(text))
            {
                if (clock.Elapsed.TotalSeconds >= seconds || _main.Stopped) return false;
                Thread.Sleep(100);
            }
            Settle();
            return true;
        }

        // The home key and back to the app.
        public void Sleep() => Run(() => { if (AndroidSystem.Activity != null) AndroidSystem.Sleep(AndroidSystem.Activity); });
        public void Resume() => Run(() => { if (AndroidSystem.Activity != null) AndroidSystem.Wake(AndroidSystem.Activity); });

        // A Firebase data message with these keys, delivered on a worker thread as on a device.
        public void Push(string title, string body, string messageType = null, int? badgeCount = null)
        {
            if (_main.Stopped) throw new InvalidOperationException("The app's process has ended.");
            var data = new Dictionary<string, string>();
            if (title != null) data["title"] = title;
            if (body != null) data["body"] = body;
            if (messageType != null) data["messageType"] = messageType;
            if (badgeCount != null) data["badgeCount"] = badgeCount.ToString();
            Task.Run(() => FirebaseMessagingService.Deliver(data)).GetAwaiter().GetResult();
            Settle();
        }

        // The posted notifications, newest first, as "title: text".
        public IReadOnlyList<string> Notifications()
        {
            lock (AndroidSystem.Notifications) return AndroidSystem.Notifications.Select(p => p.Value.Title + ": " + p.Value.Text).ToList();
        }

        // Taps notification n (from 1, as Notifications lists them).
        public void OpenNotification(int n)
        {
            Notification notification;
            lock (AndroidSystem.Notifications)
            {
                if (n < 1 || n > AndroidSystem.Notifications.Count) throw new ArgumentOutOfRangeException(nameof(n), "No notification " + n + ".");
                notification = AndroidSystem.Notifications[n - 1].Value;
            }
            Run(() => AndroidSystem.Open(notification));
        }

        // A link opened in the browser: the activity starts anew with it.
        public void Link(string uri)
        {
            var intent = new Intent(Android.App.Application.Context, LauncherActivity());
            Browse(intent, uri);
            Run(() => AndroidSystem.Launch(intent));
        }

        // What the device shows and plays.
        public int Badge => ME.Leolin.Shortcutbadger.ShortcutBadger.Count;
        public IReadOnlyCollection<string> Topics
        {
            get { lock (FirebaseMessaging.Instance.Topics) return FirebaseMessaging.Instance.Topics.ToList(); }
        }
        // The raw resources of the media players playing.
        public IReadOnlyList<int> Playing
        {
            get { lock (Android.Media.MediaPlayer.Players) return Android.Media.MediaPlayer.Players.Where(p => p.IsPlaying).Select(p => p.ResourceId).ToList(); }
        }
        // The text on the system's clipboard.
        public string Clipboard => Android.Content.ClipboardManager.Instance.PrimaryClip?.Text;
        // The last URI the app asked the system to open (Device.OpenUri).
        public Uri OpenedUri => Xamarin.Forms.Platform.Android.PlatformServices.OpenedUri;
        // Exceptions nothing caught on the main thread.
        public IReadOnlyList<Exception> Errors
        {
            get { lock (_main.Errors) return _main.Errors.ToList(); }
        }
        // True once the app's process has ended (Process.KillProcess).
        public bool Ended => _main.Stopped;

        // Ends the app and its main thread; the next Start begins from a clean state.
        public void Stop()
        {
            if (_running != this) return;
            var ended = _main.Stopped;
            var main = ended ? new MainThread() : _main;
            MainThread.Current = main;
            try
            {
                main.Invoke(() =>
                {
                    if (!ended && AndroidSystem.Activity != null) AndroidSystem.Finish(AndroidSystem.Activity);
                    if (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAllAsync(false);
                    Application.ClearCurrent();
                    return 0;
                });
            }
            finally
            {
                main.Stop();
                MainThread.Current = null;
                AndroidSystem.Reset();
                UserDialogs.Reset();
                _running = null;
            }
        }
    }
}
