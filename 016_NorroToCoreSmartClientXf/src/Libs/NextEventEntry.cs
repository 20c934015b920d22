using System;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// An entry whose return key (Completed) asks for the next field through OnNextTab.
    /// </summary>
    public class NextEventEntry : Entry
    {
        public event EventHandler OnNextTab;

        public bool IsCodeGenerated { get; set; }

        public NextEventEntry()
        {
            Completed += (sender, e) => OnNextTab?.Invoke(this, e);
        }
    }
}
