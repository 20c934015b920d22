/*
 * Flashes the text of one answer label on the game page when it is called with a choice number.
 * The number arrives boxed in sender, and the bound view model's IsNotNormal flag selects which
 * label set to animate. The chosen label's text color runs through three awaited ColorTo steps in
 * a fixed order.
 */
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Lf.SmartClient.ViewModels;
using NorroTo.Lf.SmartClient.Xf.Libs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    public partial class GamePlayPage : DefaultPage
    {
        protected async Task GamePlay_OnPropertyChanged(object sender, object e)
        {
            // The unboxing cast throws if sender is null or is not a boxed int, so callers must
            // pass the choice number itself.
            int choice = (int)sender;
            // If the binding context is not a GamePlayViewModel, the method completes without
            // animating anything.
            if (BindingContext is GamePlayViewModel vm)
            {
                // When IsNotNormal is true, the Choice1 to Choice3 labels are used; otherwise the
                // ChoiceNNormal labels are used.
                if (vm.IsNotNormal)
                {
                    if (choice == 1)
                    {
                        // Each step is awaited before the next starts. The color goes transparent
                        // to red, then red to transparent, then settles on the fixed hex color.
                        await Choice1.ColorTo(Color.Transparent, Color.Red, c => Choice1.TextColor = c, 100);
                        await Choice1.ColorTo(Color.Red, Color.Transparent, c => Choice1.TextColor = c, 100);
                        await Choice1.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"), c => Choice1.TextColor = c, 100);
                    }
                    else if (choice == 2)
                    {
                        await Choice2.ColorTo(Color.Transparent, Color.Red, c => Choice2.TextColor = c, 100);
                        await Choice2.ColorTo(Color.Red, Color.Transparent, c => Choice2.TextColor = c, 100);
                        await Choice2.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"), c => Choice2.TextColor = c, 100);
                    }
                    else if (choice == 3)
                    {
                        await Choice3.ColorTo(Color.Transparent, Color.Red, c => Choice3.TextColor = c, 100);
                        await Choice3.ColorTo(Color.Red, Color.Transparent, c => Choice3.TextColor = c, 100);
                        await Choice3.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"), c => Choice3.TextColor = c, 100);
                    }
                }
                else
                {
                    // The normal set has only two labels, so choice 3 (or any other number) here
                    // does nothing.
                    if (choice == 1)
                    {
                        await Choice1Normal.ColorTo(Color.Transparent, Color.Red, c => Choice1Normal.TextColor = c, 100);
                        await Choice1Normal.ColorTo(Color.Red, Color.Transparent, c => Choice1Normal.TextColor = c, 100);
                        await Choice1Normal.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"), c => Choice1Normal.TextColor = c, 100);
                    }
                    else if (choice == 2)
                    {
                        await Choice2Normal.ColorTo(Color.Transparent, Color.Red, c => Choice2Normal.TextColor = c, 100);
                        await Choice2Normal.ColorTo(Color.Red, Color.Transparent, c => Choice2Normal.TextColor = c, 100);
                        await Choice2Normal.ColorTo(Color.Transparent, Color.FromHex("#CAD9DA"), c => Choice2Normal.TextColor = c, 100);
                    }
                }
            }
        }
    }
}
