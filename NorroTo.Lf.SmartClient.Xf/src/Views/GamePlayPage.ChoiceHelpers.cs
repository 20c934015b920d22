/*
 * Partial page code that resolves named XAML elements into the page's fields, recolors the choice
 * labels, slides two side grids and shows or hides the choice grid on tap. __InitComponentRuntime
 * has to run first, because every other method here reads the fields it fills and would hit null
 * otherwise. The tap handlers read BindingContext as a GamePlayViewModel, and its IsNotNormal flag
 * picks which layout they act on. When the flag is true they use GridSt1 with three choices;
 * otherwise they use GridSt1Normal with two choices.
 */
using NorroTo.Core.SmartClient.Xf.Libs;
using System;
using System.Resources;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    public partial class GamePlayPage : DefaultPage
    {
        /// <summary>
        /// Casts Choice1 to a Label and sets its text color, so the cast throws if the field holds
        /// something that isn't a Label. Variants 1 to 6 of each setter in this file have identical
        /// bodies and differ only in the label they target.
        /// </summary>
        void SetChoice1TextColor1(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1).TextColor = c;
        }

        void SetChoice1TextColor2(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1).TextColor = c;
        }

        void SetChoice1TextColor3(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1).TextColor = c;
        }

        /// <summary>
        /// Same pattern for Choice2, which belongs to the three-choice layout used when IsNotNormal
        /// is true.
        /// </summary>
        void SetChoice2TextColor1(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2).TextColor = c;
        }

        void SetChoice2TextColor2(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2).TextColor = c;
        }

        void SetChoice2TextColor3(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2).TextColor = c;
        }

        /// <summary>
        /// Choice3 exists only in the three-choice layout, so there is no Choice3Normal setter.
        /// </summary>
        void SetChoice3TextColor1(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice3).TextColor = c;
        }

        void SetChoice3TextColor2(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice3).TextColor = c;
        }

        void SetChoice3TextColor3(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice3).TextColor = c;
        }

        /// <summary>
        /// Setters for the two-choice layout, which only has Choice1Normal and Choice2Normal.
        /// </summary>
        void SetChoice1NormalTextColor1(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1Normal).TextColor = c;
        }

        void SetChoice1NormalTextColor2(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1Normal).TextColor = c;
        }

        void SetChoice1NormalTextColor3(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1Normal).TextColor = c;
        }

        void SetChoice2NormalTextColor1(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2Normal).TextColor = c;
        }

        void SetChoice2NormalTextColor2(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2Normal).TextColor = c;
        }

        void SetChoice2NormalTextColor3(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2Normal).TextColor = c;
        }

        /// <summary>
        /// The numbered variants 4 to 6 repeat the assignments of variants 1 to 3 on the same
        /// labels.
        /// </summary>
        void SetChoice1TextColor4(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1).TextColor = c;
        }

        void SetChoice1TextColor5(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1).TextColor = c;
        }

        void SetChoice1TextColor6(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1).TextColor = c;
        }

        void SetChoice2TextColor4(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2).TextColor = c;
        }

        void SetChoice2TextColor5(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2).TextColor = c;
        }

        void SetChoice2TextColor6(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2).TextColor = c;
        }

        void SetChoice3TextColor4(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice3).TextColor = c;
        }

        void SetChoice3TextColor5(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice3).TextColor = c;
        }

        void SetChoice3TextColor6(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice3).TextColor = c;
        }

        /// <summary>
        /// Variants 4 to 6 for the two-choice labels; as above, they change only TextColor.
        /// </summary>
        void SetChoice1NormalTextColor4(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1Normal).TextColor = c;
        }

        void SetChoice1NormalTextColor5(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1Normal).TextColor = c;
        }

        void SetChoice1NormalTextColor6(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice1Normal).TextColor = c;
        }

        void SetChoice2NormalTextColor4(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2Normal).TextColor = c;
        }

        void SetChoice2NormalTextColor5(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2Normal).TextColor = c;
        }

        void SetChoice2NormalTextColor6(Xamarin.Forms.Color c)
        {
            ((Xamarin.Forms.Label)Choice2Normal).TextColor = c;
        }

        /// <summary>
        /// Loads the page's XAML and copies the named elements into fields, which the helpers and
        /// tap handlers above rely on.
        /// </summary>
        void __InitComponentRuntime()
        {
            // Must run before any FindByName call, since the names are registered in the page's
            // name scope while the XAML is loaded.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(GamePlayPage));
            // Each lookup's string must match an x:Name in the XAML; a missing name leaves the
            // field null, and the failure only shows up when a helper later touches it.
            RelativeLayout = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.RelativeLayout>(this, "RelativeLayout");
            // PartL and PartR are the grids that _animateDown and _animateUp slide apart and back.
            PartL = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Grid>(this,"PartL");
            PartR = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Grid>(this,"PartR");
            // Stage images for the three plants of the three-choice layout, looked up from stage 5
            // down to stage 2.
            Plant1Stage5 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"Plant1Stage5");
            Plant2Stage5 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"Plant2Stage5");
            Plant3Stage5 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant3Stage5");
            Plant1Stage4 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"Plant1Stage4");
            Plant2Stage4 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"Plant2Stage4");
            Plant3Stage4 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant3Stage4");
            Plant1Stage3 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"Plant1Stage3");
            Plant2Stage3 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"Plant2Stage3");
            Plant3Stage3 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant3Stage3");
            Plant1Stage2 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"Plant1Stage2");
            Plant2Stage2 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"Plant2Stage2"); ;
            Plant3Stage2 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant3Stage2"); ;
            // GridSt1 is the container that OnViewTapped fades in and NormalOnTapped fades out
            // when IsNotNormal is true.
            GridSt1 = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Grid>(this,"GridSt1");
            // Each PlantChoice image sits with its Choice label; NormalOnTapped resets these
            // images after hiding the grid.
            PlantChoice1 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"PlantChoice1");
            Choice1 = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.FsLabel>(this,"Choice1");
            PlantChoice2 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"PlantChoice2");
            Choice2 = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.FsLabel>(this,"Choice2");
            PlantChoice3 = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"PlantChoice3");
            Choice3 = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.FsLabel>(this,"Choice3");
            
            // The two-choice layout repeats the lookups with a Normal suffix, but only for plants
            // 1 and 2.
            Plant1Stage5Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this,"Plant1Stage5Normal");
            Plant2Stage5Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant2Stage5Normal"); ;
            Plant1Stage4Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant1Stage4Normal"); ;
            Plant2Stage4Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant2Stage4Normal"); ;
            Plant1Stage3Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant1Stage3Normal"); ;
            Plant2Stage3Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant2Stage3Normal"); ;
            Plant1Stage2Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant1Stage2Normal"); ;
            Plant2Stage2Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "Plant2Stage2Normal"); ;
            // GridSt1Normal is faded in and out by the tap handlers when IsNotNormal is false.
            GridSt1Normal = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Grid>(this, "GridSt1Normal");
            PlantChoice1Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "PlantChoice1Normal");
            Choice1Normal = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.FsLabel>(this, "Choice1Normal");
            PlantChoice2Normal = Xamarin.Forms.NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "PlantChoice2Normal");
            Choice2Normal = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.FsLabel>(this, "Choice2Normal");
                      
            // ScrollPromo is only looked up here and not used in the rest of this code.
            ScrollPromo = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.MarqueeView>(this, "ScrollPromo");            

            // Each bet direction has an active frame and a disabled frame, which are looked up
            // separately.
            BetDownButton = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.AdvancedFrame>(this, "BetDownButton");
            BetDownDisableButton = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.AdvancedFrame>(this, "BetDownDisableButton");
            BetUpButton = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.AdvancedFrame>(this, "BetUpButton");
            BetUpDisableButton = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.AdvancedFrame>(this, "BetUpDisableButton");
            // InitBetEntry and PlayButton complete the betting controls; PlayButton's type comes
            // from the Lf library rather than Core.
            InitBetEntry = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Core.SmartClient.Xf.Libs.FsEntry>(this, "InitBetEntry");
            PlayButton = Xamarin.Forms.NameScopeExtensions.FindByName<NorroTo.Lf.SmartClient.Xf.Libs.GamePlayButton>(this, "PlayButton");

        }

        /// <summary>
        /// Slides PartL 1000 units to the left and PartR 1000 units to the right, each over 1000
        /// ms. The TranslateTo tasks inside Task.Run are not awaited, so the outer await finishes
        /// once both slides have started, not when they end.
        /// </summary>
        async Task _animateDown()
        {
            await Task.Run(() => {
                PartL.TranslateTo(-1000, 0, 1000);
                PartR.TranslateTo(1000,0,1000);
            });
        }

        /// <summary>
        /// Moves both grids back to offset (0, 0) over 1000 ms, undoing _animateDown. As there, the
        /// returned task completes when the slides start, not when they finish.
        /// </summary>
        async Task _animateUp()
        {
            await Task.Run(() => {
                PartL.TranslateTo(0, 0, 1000);
                PartR.TranslateTo(0, 0, 1000);
            });
        }

        /// <summary>
        /// Shows the choice grid for the active layout, using about 200 ms in total: a 100 ms fade
        /// followed by a 100 ms pause.
        /// </summary>
        async Task OnViewTapped(object sender, EventArgs e)
        {
            //convert BindingContext to GamePlayViewModel

            var X = BindingContext as NorroTo.Lf.SmartClient.ViewModels.GamePlayViewModel;

            // If BindingContext is null or is not a GamePlayViewModel, the as-cast yields null and
            // the tap does nothing.
            if (X != null)
            {
                // True selects the three-choice GridSt1; false selects the two-choice
                // GridSt1Normal.
                if (X.IsNotNormal)
                {
                    // Fades the grid's opacity to 1 over 100 ms; the await lets the fade finish
                    // before the pause starts.
                    await GridSt1.FadeTo(1, 100);
                    await Task.Delay(100);
                    
                } 
                else
                {
                    await GridSt1Normal.FadeTo(1, 100);
                    await Task.Delay(100);
                }
            }
            
        }


        /// <summary>
        /// Hides the active choice grid, then resets its plant images to the stage 1 picture, so
        /// the next OnViewTapped shows them from the first stage.
        /// </summary>
        async Task NormalOnTapped(object sender, EventArgs e)
        {

            //convert BindingContext to GamePlayViewModel

            var X = BindingContext as NorroTo.Lf.SmartClient.ViewModels.GamePlayViewModel;

            // As in OnViewTapped, a missing or mismatched BindingContext makes the tap a no-op.
            if (X != null)
            {

                if(X.IsNotNormal)
                {
                    // The images are swapped only after the fade to 0 and a 100 ms pause, so the
                    // change is made while the grid is invisible.
                    await GridSt1.FadeTo(0, 100);
                    await Task.Delay(100);
                    // The source is set from a file name; all three choices in this layout get the
                    // same stage 1 image.
                    PlantChoice1.Source = "treestage1.png";
                    PlantChoice2.Source = "treestage1.png";
                    PlantChoice3.Source = "treestage1.png";
                    // This 50 ms pause comes after the swap, so the method takes about 250 ms
                    // before it returns.
                    await Task.Delay(50);
                } 
                else
                {
                    // Two-choice branch: it follows the same order as above but resets only the
                    // two Normal images.
                    await GridSt1Normal.FadeTo(0, 100);
                    await Task.Delay(100);
                    PlantChoice1Normal.Source = "treestage1.png";
                    PlantChoice2Normal.Source = "treestage1.png";
                    await Task.Delay(50);
                }
               
            }
            
        }
    }
}
