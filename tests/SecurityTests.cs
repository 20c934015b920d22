/*
 * Drives the app through the Driver returned by an AppSession login and checks the text that
 * Screen returns. It covers the first-login PIN and e-mail setup, the idle PIN lock and its
 * forgotten-PIN answers, profile editing, the auto-PIN toggle, leaving the app with the back key,
 * and the PIN digest. Each test opens its own AppSession in a using block, so the session is
 * disposed when the test ends. Expected popup texts are read from the app's resource file through
 * T, so checks follow the resource strings rather than fixed wording. The helpers keep no state;
 * each works only on the Driver passed in.
 */
using System;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using AndroidLauncher;
using NorroTo.App.Droid.Service;
using NorroTo.Core.SmartClient.ViewModels;
using Xunit;

namespace NorroTo.Tests
{
    // First-login security setup, the PIN lock and its recovery, the profile, leaving the app.
    // The seed's players 4001-4003 have the PIN 135790 (auto PIN lock on); 4001's e-mail takes
    // mail, 4002 has none, 4003's cannot take mail.
    public class SecurityTests
    {
        /// <summary>
        /// The resources are looked up in the assembly that holds ViewModelBase, so expected texts
        /// come from the same resource set the app's view models use.
        /// </summary>
        static readonly ResourceManager Texts = new ResourceManager("NorroTo.Core.SmartClient.Resx.AppResources", typeof(ViewModelBase).Assembly);

        /// <summary>
        /// Looks the key up for the current UI culture; ResourceManager.GetString returns null when
        /// the key is absent.
        /// </summary>
        static string T(string key) => Texts.GetString(key);

        // Taps the digits on the PIN pad, then its confirm key.
        static void Pin(Driver app, string digits)
        {
            // Each character becomes its own tap target, so "123456" means six taps from "tap: 1"
            // to "tap: 6". No length check happens here, so tests pass short strings on purpose to
            // reach the pad's own checks.
            foreach (var digit in digits)
                app.Tap("tap: " + digit);
            // Confirm is tapped after every call, so entering and then repeating a PIN takes two
            // Pin calls.
            app.Tap("tap: CONFIRM");
        }

        /// <summary>
        /// The current screen text is the failure message, so a failed wait shows what was actually
        /// on screen.
        /// </summary>
        static void See(Driver app, string text) => Assert.True(app.WaitFor(text), app.Screen());

        static Driver OpenProfile(AppSession session)
        {
            // Expecting the game selection page means the player is already past first-login
            // security setup; the profile is then reached through the side menu.
            var app = session.LogIn("# page GameSelectPage");
            app.Tap("menu.png");
            app.Tap("button: Profile");
            See(app, "# page ProfilePage");
            return app;
        }

        /// <summary>
        /// Handles the new-player path: security selection appears at login, the same PIN is
        /// entered twice, and the saved popup is closed. The driver is left on the e-mail entry
        /// that follows.
        /// </summary>
        static Driver SetPinAtFirstLogin(AppSession session)
        {
            var app = session.LogIn("# page SecuritySelectPage");
            app.Tap("Set a PIN now");
            Pin(app, "123456");
            Pin(app, "123456");
            See(app, T("Popup_SecuritySelect_CreatePassword_Label_PasswordSaved"));
            app.Tap("tap: OK");
            return app;
        }

        [Fact]
        public void FirstLoginSetsASixDigitPinEnteredTwice()
        {
            using (var session = new AppSession("1000"))
            {
                var app = session.LogIn("# page SecuritySelectPage");
                app.Tap("Set a PIN now");
                // Five digits are refused. The lone "6" that follows relies on those digits
                // surviving the warning: together they make 123456 as the first entry, so 654321
                // is a mismatching confirmation.
                Pin(app, "12345");
                See(app, T("Popup_Profile_Enter6DigitPassword_Message"));
                app.Tap("tap: OK");
                Pin(app, "6");
                Pin(app, "654321");
                See(app, T("Popup_Profile_ReEnterPass_Message_01"));
                app.Tap("tap: OK");
                // After the mismatch both entries must be cleared, and no masked digit may remain
                // on screen.
                Assert.DoesNotContain("*", app.Screen());
                Pin(app, "123456");
                Pin(app, "123456");
                See(app, T("Popup_SecuritySelect_CreatePassword_Label_PasswordSaved"));
                app.Tap("tap: OK");
                // A saved PIN moves on to the e-mail step of first-login setup.
                See(app, "entry (E-mail)");
            }
        }

        [Fact]
        public void FirstLoginEmailIsCheckedThenLeadsToGameSelect()
        {
            using (var session = new AppSession("1000"))
            {
                var app = SetPinAtFirstLogin(session);
                // An empty address and one with no at-sign get the same invalid-email popup. That
                // popup must be closed before the next try.
                foreach (var wrong in new[] { "", "somchai.mail.example" })
                {
                    app.Type("entry (E-mail)", wrong);
                    app.Tap("button: CONFIRM");
                    See(app, T("Popup_Profile_InvalidEmail_Message"));
                    app.Tap("tap: OK");
                }
                app.Type("entry (E-mail)", "somchai@mail.example");
                app.Tap("button: CONFIRM");
                // Only a valid address reports a mail sent, and only then does setup end on game
                // selection.
                See(app, T("Popup_Profile_EmailSent_Message"));
                app.Tap("tap: OK");
                See(app, "# page GameSelectPage");
                app.Tap("menu.png");
                app.Tap("button: Profile");
                // The profile shows the address entered during setup, so it was kept beyond the
                // setup page.
                See(app, "somchai@mail.example");
            }
        }

        [Fact]
        public void SkipGoesToGameSelect()
        {
            using (var session = new AppSession("1000"))
            {
                // Skip bypasses both the PIN and the e-mail step.
                session.LogIn("# page SecuritySelectPage").Tap("button: Skip");
                See(session.App, "# page GameSelectPage");
            }
        }

        [Fact]
        public void TwentySecondsIdleLockTheAppUntilTheRightPin()
        {
            using (var session = new AppSession("4001"))
            {
                var app = session.LogIn("# page GameSelectPage");
                // The lock comes only after idle time, so the wait is given 30 seconds, which
                // leaves room over the 20 idle seconds the test name refers to.
                Assert.True(app.WaitFor("# popup PasswordPopup_2", 30), app.Screen());
                // A wrong PIN shows the wrong-password popup and the lock stays; after OK the
                // seeded PIN is entered.
                Pin(app, "111111");
                See(app, T("Popup_SecuritySelect_CreatePassword_Label_WrongPass"));
                app.Tap("tap: OK");
                Pin(app, "135790");
                // No popup of any kind may remain once the right PIN is accepted.
                Assert.DoesNotContain("# popup", app.Screen());
            }
        }

        /// <summary>
        /// There is one case per seeded e-mail state, and the second value is the resource key of
        /// the popup expected for that state.
        /// </summary>
        [Theory]
        [InlineData("4001", "Popup_SecuritySelect_SentEmail_Label")]
        [InlineData("4002", "Popup_SecuritySelect_FillYourEmail_Label")]
        [InlineData("4003", "Popup_SecuritySelect_CannotSendEmail_Label")]
        public void ForgottenPinShowsTheServersAnswer(string player, string answer)
        {
            using (var session = new AppSession(player))
            {
                var app = session.LogIn("# page GameSelectPage");
                Assert.True(app.WaitFor("# popup PasswordPopup_2", 30), app.Screen());
                // Cancelling the first forgot-PIN prompt must return to the lock so FORGOT PIN can
                // be tapped again; only the confirmed request leads to the answer popup.
                app.Tap("tap: FORGOT PIN");
                app.Tap("tap: CANCEL");
                app.Tap("tap: FORGOT PIN");
                app.Tap("tap: CONFIRM");
                See(app, T(answer));
                app.Tap("tap: OK");
                // The answer text must stay gone for two seconds, so OK closed the popup and it
                // was not shown again.
                Assert.False(app.WaitFor(T(answer), 2), app.Screen());
            }
        }

        [Fact]
        public void ProfileShowsTheServersDataAndEditsNicknameAndEmail()
        {
            using (var session = new AppSession("2000"))
            {
                // Player 2000 is a returning player, so login goes straight to game selection. The
                // listed texts come from that player's seeded profile, with auto PIN off.
                var app = OpenProfile(session);
                foreach (var text in new[] { "Malee Rakdee", "2000@facebook.example", "button: Add address", "tap: OFF" })
                    Assert.Contains(text, app.Screen());
                app.Tap("tap: EDIT");
                // Clearing the nickname must keep the old one. Matching with newlines on both
                // sides checks that it stands as a whole screen line and not inside a longer one.
                app.Type("entry: Malee", "");
                Assert.Contains("\nMalee\n", app.Screen());
                app.Tap("tap: EDIT");
                app.Type("entry: Malee", "Mali");
                // Lower-case "Edit" is the e-mail's edit key, distinct from the nickname's "EDIT".
                // The e-mail entry has no label, so it is addressed by the bare "entry".
                app.Tap("tap: Edit");
                app.Type("entry", "mali@mail.example");
                app.Tap("tap: CONFIRM");
                See(app, T("Popup_Profile_EmailSent_Message"));
                app.Tap("tap: OK");
                // Leaving and reopening the profile reloads it, so the e-mail and nickname shown
                // afterwards are the saved ones.
                app.Tap("tap: BACK");
                app.Tap("menu.png");
                app.Tap("button: Profile");
                See(app, "mali@mail.example");
                Assert.Contains("\nMali\n", app.Screen());
                // Set PIN opens the PIN popup, and its close icon must dismiss it without setting
                // a PIN.
                app.Tap("tap: Set PIN");
                See(app, "# popup PasswordPopup");
                app.Tap("ic_close_white.png");
                Assert.DoesNotContain("# popup", app.Screen());
                // A nickname the server cannot take shows the error and stays in edit mode.
                session.Server.Dispose();
                // With the server disposed the save call fails; this is how a nickname that cannot
                // be taken is produced.
                app.Tap("tap: EDIT");
                app.Type("entry: Mali", "Malai");
                See(app, T("Popup_InternetConnectionSignalError_Label"));
                Assert.Contains("entry: Malai", app.Screen());
                // The failure must surface only as the popup, with nothing recorded in the
                // driver's Errors.
                Assert.Empty(app.Errors);
            }
        }

        [Fact]
        public void AutoPinToggleCreatesAPinAsksBeforeOffAndTellsTheServer()
        {
            using (var session = new AppSession("2000"))
            {
                // An address is added through a directly logged-in client first. Deleting it later
                // gives a popup with its own OK, which must not be swallowed by the cancelled
                // turn-off.
                ShopTests.AddAddress(ShopTests.Player(session), "Home");
                var app = OpenProfile(session);
                // For a player with no PIN, turning auto PIN on opens PIN creation instead of
                // switching at once.
                app.Tap("tap: OFF");
                See(app, "# popup PasswordPopup");
                Pin(app, "123456");
                Pin(app, "123456");
                See(app, T("Popup_SecuritySelect_CreatePassword_Label_PasswordSaved"));
                app.Tap("tap: OK");
                // A cancelled turn-off leaves nothing behind for the next popup's OK.
                app.Tap("tap: ON");
                app.Tap("tap: CANCEL");
                // The delete confirmation's OK must remove the address and leave the toggle ON,
                // and the server must still hold the PIN flag.
                app.Tap("button: Delete");
                app.Tap("tap: OK");
                // The address may vanish only after a delay, so the screen is polled for up to 10
                // seconds.
                Assert.True(SpinWait.SpinUntil(() => !app.Screen().Contains("1 Silom Road"), 10000), app.Screen());
                Assert.Contains("tap: ON", app.Screen());
                // The server's own user record is checked, not only the toggle on screen.
                Assert.True(session.Server.State.Users.Single(u => u.FacebookId == "2000").IsEnablePin);
                app.Tap("tap: ON");
                // Turning auto PIN off asks first, and the toggle reads OFF only after that
                // popup's OK.
                See(app, T("Popup_Profile_AutoPinInActive"));
                app.Tap("tap: OK");
                See(app, "tap: OFF");
                // Stopping and restarting the app checks that OFF was kept and not held only in
                // the running app. Login then reaches game selection with no lock.
                app.Stop();
                app = session.Start();
                See(app, "# page GameSelectPage");
                app.Tap("menu.png");
                app.Tap("button: Profile");
                See(app, "tap: OFF");
                // With a PIN already set, turning on switches at once, with no PIN or confirmation
                // popup.
                app.Tap("tap: OFF");
                See(app, "tap: ON");
                Assert.DoesNotContain("# popup", app.Screen());
                // Turning it on with the server down shows the error and leaves it off.
                app.Tap("tap: ON");
                // The ON state was reached just before this, so the tap is a turn-off and needs
                // its OK before the toggle reads OFF.
                app.Tap("tap: OK");
                See(app, "tap: OFF");
                // The server is disposed only once the toggle is off, so the next tap is a turn-on
                // that must fail and leave OFF showing.
                session.Server.Dispose();
                app.Tap("tap: OFF");
                See(app, T("Popup_InternetConnectionSignalError_Label"));
                Assert.Contains("tap: OFF", app.Screen());
                Assert.Empty(app.Errors);
            }
        }

        [Fact]
        public void BackKeyAsksThenLeavesTheApp()
        {
            using (var session = new AppSession("2000"))
            {
                var app = session.LogIn("# page GameSelectPage");
                app.Back();
                // The back key on game selection asks before leaving; CANCEL must keep the app
                // running with no popup open.
                See(app, T("Popup_Logout_Message"));
                app.Tap("tap: CANCEL");
                Assert.DoesNotContain("# popup", app.Screen());
                app.Back();
                app.Tap("tap: OK");
                // Ended must report that the app finished after the confirmed exit.
                Assert.True(app.Ended);
            }
        }

        [Fact]
        public void PinIsComparedAsLowerCaseHexMd5()
        {
            // Builds the expected digest independently: MD5 over the ASCII bytes of the PIN, each
            // byte as two lower-case hex digits, joined with no separator into 32 characters.
            var md5 = string.Concat(MD5.Create().ComputeHash(Encoding.ASCII.GetBytes("135790")).Select(b => b.ToString("x2")));
            Assert.Equal(md5, new MD5Service().EnCode("135790"));
            // A one-digit change must give a different digest, so EnCode cannot return a fixed
            // value.
            Assert.NotEqual(md5, new MD5Service().EnCode("135791"));
        }
    }
}
