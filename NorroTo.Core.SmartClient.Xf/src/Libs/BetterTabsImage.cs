/*
 * Grid that pairs image buttons with content panels by index and shows one pair as selected.
 * Buttons come from a BetterTabImageButtons child and panels from direct BetterTabImage children,
 * both rebuilt from Children on every access. Setting the index or the button, or attaching to a
 * parent, repaints the buttons and toggles panel visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public class BetterTabsImage : Grid
    {
        private int _selectedTabIndex;
        /// <summary>
        /// Matches exact types only, so subclasses are skipped; First throws if there is no
        /// BetterTabImageButtons child.
        /// </summary>
        internal List<BetterTabImageButton> TabButtons => ((BetterTabImageButtons)this.Children.First(c => c.GetType() == typeof(BetterTabImageButtons))).Children.Where(c => c.GetType() == typeof(BetterTabImageButton)).Select(c => (BetterTabImageButton)c).ToList();
        internal List<BetterTabImage> Tabs => this.Children.Where(c => c.GetType() == typeof(BetterTabImage)).Select(c => (BetterTabImage)c).ToList();

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                // No range check here: an out-of-range index throws only when the UI update
                // indexes the lists.
                _selectedTabIndex = value;

                if (Tabs.Count > 0)
                    SelectionUIUpdate();
            }
        }

        public BetterTabImageButton SelectedTabButton
        {
            get => TabButtons[_selectedTabIndex];
            set
            {
                // Uses == to locate the button; assigning the already selected button causes no
                // repaint.
                var i = TabButtons.FindIndex(t => t == value);

                if (i == -1)
                    throw new Exception("SelectedTabImageButton" +
                        " assigned a button that isn't among the children " +
                        " of BetterTabImageButtons.");
                else if (i != _selectedTabIndex)
                    SelectedTabIndex = i;
            }
        }

        public BetterTabImage SelectedTab => Tabs[_selectedTabIndex];

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Counts must match so every index selects both a button and a panel.
            if (TabButtons.Count != Tabs.Count)
                throw new Exception("The number of tab buttons" +
                    " and the number of tabs to not match.");

            SelectionUIUpdate();
        }

        private void SelectionUIUpdate()
        {
            // Reset everything before marking the selection, e.g. index 1 of 3 leaves buttons 0
            // and 2 unselected and only tab 1 visible.
            foreach (var tb in TabButtons) tb.Source = tb.UnselectedImage;
            SelectedTabButton.Source = SelectedTabButton.SelectedImage;
            foreach (var t in Tabs) t.IsVisible = false;
            SelectedTab.IsVisible = true;
        }
    }
}
