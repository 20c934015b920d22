using System;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// An option of a ModernTabControl: a tap sends its MapCode to the control, and it shows
    /// SelectedDisplay while the control's code is its own, NoneSelectDisplay otherwise.
    /// </summary>
    public class ModernTapButton : Image
    {
        public event EventHandler SendIdToParent;

        public string MapCode { get; set; }
        public string SelectedDisplay { get; set; }
        public string NoneSelectDisplay { get; set; }

        public ModernTapButton()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SendIdToParent?.Invoke(MapCode, EventArgs.Empty)) });
        }

        public void ReceiveIdFromParent(object sender, EventArgs e)
        {
            Source = (string)sender == MapCode ? SelectedDisplay : NoneSelectDisplay;
        }
    }

    /// <summary>
    /// Content of a ModernTabControl shown only while the control's code is its MapCode.
    /// </summary>
    public class ModernTapDisplayArea : ContentView
    {
        public string MapCode { get; set; }

        public void ReceiveIdFromParent(object sender, EventArgs e)
        {
            IsVisible = (string)sender == MapCode;
        }
    }
}
