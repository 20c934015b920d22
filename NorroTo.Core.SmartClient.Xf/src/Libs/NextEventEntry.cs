using System;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// Entry whose keyboard's next (return) key raises OnNextTab, so the page can move the focus on.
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
