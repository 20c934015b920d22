/*
 * Handles a tap on a plant choice in the game page: it flashes the tapped choice's label, shows a
 * correct or incorrect picture for every plant, then pauses. The bound GamePlayViewModel's
 * IsNotNormal flag picks between two layouts: a three-choice layout with easy or hard pictures,
 * and a two-choice "Normal" layout with medium pictures. The sender argument is the choice number
 * as a boxed int, not a control. All answers come from the view model, so nothing changes if the
 * page has no GamePlayViewModel bound.
 */
using System;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Lf.SmartClient.ViewModels;
using NorroTo.Lf.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    public partial class GamePlayPage : DefaultPage
    {
        /// <summary>
        /// The sender must be a boxed int. Any other type makes the cast throw
        /// InvalidCastException. A number with no matching case skips the flash but still updates
        /// the pictures and waits.
        /// </summary>
        private async Task PlantImage_Tapped(object sender)
        {
            // Returning here leaves labels and pictures untouched when the binding context is
            // missing or of another type.
            if (!(BindingContext is GamePlayViewModel context)) return;

            if (context.IsNotNormal)
            {
                // Each case runs three awaited 100 ms ColorTo steps, each writing TextColor
                // through its callback: transparent to lime, lime back to transparent, then
                // transparent to the resting colour #CAD9DA. That is about 300 ms of flashing per
                // tap.
                switch ((int) sender)
                {
                    case 1:

                        await Choice1.ColorTo(Color.Transparent, Color.Lime, c => Choice1.TextColor = c, 100);
                        await Choice1.ColorTo(Color.Lime, Color.Transparent, c => Choice1.TextColor = c, 100);
                        await Choice1.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"), c => Choice1.TextColor = c,
                            100);
                        break;
                    case 2:

                        await Choice2.ColorTo(Color.Transparent, Color.Lime, c => Choice2.TextColor = c, 100);
                        await Choice2.ColorTo(Color.Lime, Color.Transparent, c => Choice2.TextColor = c, 100);
                        await Choice2.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"), c => Choice2.TextColor = c,
                            100);
                        break;
                    case 3:

                        await Choice3.ColorTo(Color.Transparent, Color.Lime, c => Choice3.TextColor = c, 100);
                        await Choice3.ColorTo(Color.Lime, Color.Transparent, c => Choice3.TextColor = c, 100);
                        await Choice3.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"), c => Choice3.TextColor = c,
                            100);
                        break;
                }

                // Every plant is revealed, not just the tapped one. If neither IsEasy nor IsHard
                // is set, no picture changes.
                if (context.IsEasy)
                {
                    // These ifs have no braces, so the else binds to the inner if. A null
                    // Is1Correct leaves the picture unchanged, true sets the correct picture and
                    // false sets the incorrect one.
                    if (context.Is1Correct != null)
                        if (context.Is1Correct.Value)
                            PlantChoice1.Source = "easycorrectstage1.png";
                        else
                            PlantChoice1.Source = "easyincorrectstage1.png";

                    if (context.Is2Correct != null)
                        if (context.Is2Correct.Value)
                            PlantChoice2.Source = "easycorrectstage1.png";
                        else
                            PlantChoice2.Source = "easyincorrectstage1.png";

                    if (context.Is3Correct != null)
                        if (context.Is3Correct.Value)
                            PlantChoice3.Source = "easycorrectstage1.png";
                        else
                            PlantChoice3.Source = "easyincorrectstage1.png";
                }
                else if (context.IsHard)
                {
                    if (context.Is1Correct != null)
                        if (context.Is1Correct.Value)
                            PlantChoice1.Source = "hardcorrectstage1.png";
                        else
                            PlantChoice1.Source = "hardincorrectstage1.png";

                    if (context.Is2Correct != null)
                        if (context.Is2Correct.Value)
                            PlantChoice2.Source = "hardcorrectstage1.png";
                        else
                            PlantChoice2.Source = "hardincorrectstage1.png";

                    if (context.Is3Correct != null)
                        if (context.Is3Correct.Value)
                            PlantChoice3.Source = "hardcorrectstage1.png";
                        else
                            PlantChoice3.Source = "hardincorrectstage1.png";
                }
            }
            else
            {
                // The Normal layout has only two choices, so a sender of 3 gets no flash here.
                switch ((int) sender)
                {
                    case 1:
                        await Choice1Normal.ColorTo(Color.Transparent, Color.Lime,
                            c => Choice1Normal.TextColor = c, 100);
                        await Choice1Normal.ColorTo(Color.Lime, Color.Transparent,
                            c => Choice1Normal.TextColor = c, 100);
                        await Choice1Normal.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"),
                            c => Choice1Normal.TextColor = c,
                            100);
                        break;
                    case 2:
                        await Choice2Normal.ColorTo(Color.Transparent, Color.Lime,
                            c => Choice2Normal.TextColor = c, 100);
                        await Choice2Normal.ColorTo(Color.Lime, Color.Transparent,
                            c => Choice2Normal.TextColor = c, 100);
                        await Choice2Normal.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"),
                            c => Choice2Normal.TextColor = c, 100);
                        break;
                }

                // Null, true and false are handled the same way as above, using the medium-stage
                // pictures. Is3Correct is not read in this layout.
                if (context.Is1Correct != null)
                    if (context.Is1Correct.Value)
                        PlantChoice1Normal.Source = "mediumcorrectstage1.png";
                    else
                        PlantChoice1Normal.Source = "mediumincorrectstage1.png";

                if (context.Is2Correct != null)
                    if (context.Is2Correct.Value)
                        PlantChoice2Normal.Source = "mediumcorrectstage1.png";
                    else
                        PlantChoice2Normal.Source = "mediumincorrectstage1.png";
            }

            // The 800 ms pause keeps the revealed pictures on screen before an awaiting caller
            // continues.
            await Task.Delay(800);
        }
    }
}
