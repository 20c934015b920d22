using System;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// A picker that also tells when it is clicked.
    /// </summary>
    public class ExtendedPicker : Picker
    {
        public event EventHandler OnClicked;
    }
}
