// The launcher on the command line: mono AndroidLauncher.exe [--extra key=value ...] [--data URI]
// [--home DIR] starts the app beside it, prints its screen after each command read from stdin.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;

namespace AndroidLauncher
{
    static class Program
    {
        const string Commands = "tap N, type N TEXT, pick N ITEM, toggle N, scroll N, back, wait SECONDS, sleep, resume, push TITLE|BODY|MESSAGETYPE|BADGECOUNT, notifications, open-notification N, link URI, clipboard, quit";

        static int Main(string[] args)
        {
            // The Personal folder follows HOME as the process starts, so --home runs the launcher
            // again with HOME set.
            var at = Array.IndexOf(args, "--home");
            if (at >= 0 && at + 1 < args.Length && Environment.GetEnvironmentVariable("HOME") != Path.GetFullPath(args[at + 1]))
                return Restart(args, Path.GetFullPath(args[at + 1]));

            AndroidSystem.OnKill = () =>
            {
                Console.WriteLine("(the app's process has ended)");
                Environment.Exit(0);
            };
            Driver driver;
            try
            {
                driver = Driver.Start(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
            }
            Show(driver.Screen());
            for (string line; (line = Console.ReadLine()) != null;)
            {
                var words = line.Trim().Split(new[] { ' ' }, 2);
                var rest = words.Length > 1 ? words[1].Trim() : "";
                if (words[0] == "") continue;
                if (words[0] == "quit") break;
                try
                {
                    if (Run(driver, words[0], rest)) Show(driver.Screen());
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            driver.Stop();
            return 0;
        }

        // Runs a command; false when there is no new screen to show.
        static bool Run(Driver driver, string command, string rest)
        {
            var parts = rest.Split(new[] { ' ' }, 2);
            var number = int.TryParse(parts[0], out var n);
            var argument = parts.Length > 1 ? parts[1] : "";
            switch (command)
            {
                case "tap": if (number) driver.Tap(n); else driver.Tap(rest); break;
                case "type": driver.Type(int.Parse(parts[0]), argument); break;
                case "pick": driver.Pick(int.Parse(parts[0]), argument); break;
                case "toggle": if (number) driver.Toggle(n); else driver.Toggle(rest); break;
                case "scroll": driver.Scroll(int.Parse(parts[0])); break;
                case "back": driver.Back(); break;
                case "wait": driver.Wait(double.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "sleep": driver.Sleep(); break;
                case "resume": driver.Resume(); break;
                case "push":
                    var fields = rest.Split('|');
                    driver.Push(fields[0], fields.ElementAtOrDefault(1), fields.ElementAtOrDefault(2),
                        int.TryParse(fields.ElementAtOrDefault(3), out var badge) ? badge : (int?)null);
                    break;
                case "open-notification": driver.OpenNotification(int.Parse(parts[0])); break;
                case "link": driver.Link(rest); break;
                case "notifications":
                    var list = driver.Notifications();
                    Console.WriteLine(list.Count == 0 ? "(no notifications)" : string.Join("\n", list.Select((text, i) => (i + 1) + ". " + text)));
                    return false;
                case "clipboard":
                    Console.WriteLine(driver.Clipboard ?? "(the clipboard is empty)");
                    return false;
                default:
                    Console.WriteLine("Commands: " + Commands);
                    return false;
            }
            return true;
        }

        static void Show(string screen) => Console.WriteLine("--- screen ---\n" + screen + "\n---");

        static int Restart(string[] args, string home)
        {
            Directory.CreateDirectory(home);
            var arguments = new[] { Assembly.GetEntryAssembly().Location }.Concat(args)
                .Select(a => "\"" + a.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
            var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, string.Join(" ", arguments)) { UseShellExecute = false };
            start.EnvironmentVariables["HOME"] = home;
            using (var process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
