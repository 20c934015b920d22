/*
 * A Grid that ties together the tab buttons and display areas found anywhere among its nested
 * layouts, using one selected code string. When its parent or its binding context is set, it
 * searches its children recursively. It subscribes to each button's outgoing event and attaches
 * the buttons and display areas to its own private event. When a button reports a code, that code
 * becomes SelectedMapCode. The property's change callback then raises the private event to pass
 * the code to every attached child. A code set through a binding reaches the children by the same
 * route.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public class ModernTabControl : Grid
    {
        string modernTapbuttonType;
        string modernTapDisplayAreaType;
        public ModernTabControl()
        {
            // A child is recognised by comparing its ToString result with the result from these
            // new instances.
            modernTapbuttonType = new ModernTapButton().ToString();
            modernTapDisplayAreaType = new ModernTapDisplayArea().ToString();
        }

        private static void SelectedMapCodeChanges(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ModernTabControl;
            control.SetViewChild();
        }
        #region depedency properties
        public static readonly BindableProperty SelectedMapCodeProperty = BindableProperty.Create("SelectedMapCode", typeof(string), typeof(ModernTabControl), null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: SelectedMapCodeChanges);
        public string SelectedMapCode
        {
            get { return (string)GetValue(SelectedMapCodeProperty); }
            set { SetValue(SelectedMapCodeProperty, value); }
        }

        #endregion
        event EventHandler SendIdToChild;

        public void SetViewChild()
        {
            if (SendIdToChild != null)
            {
                // The code is passed as the sender argument, and the event args are null.
                SendIdToChild(SelectedMapCode, null);
            }
        }

        private void ConfigurationChild(Layout<View> parentView)
        {
            if (parentView == null)
            {
                return;
            }
            if (parentView.Children.Count() > 0)
            {
                foreach (var child in parentView.Children)
                {
                    if (child.ToString() == modernTapbuttonType)
                    {
                        (child as ModernTapButton).SendIdToParent += ReceiveIdFromChild;
                        this.SendIdToChild += (child as ModernTapButton).ReceiveIdFromParent;
                    }
                    else if (child.ToString() == modernTapDisplayAreaType)
                    {
                        this.SendIdToChild += (child as ModernTapDisplayArea).ReceiveIdFromParent;
                    }
                    else
                    {
                        // Any other child is searched as a nested layout. A child that isn't a
                        // layout becomes null and ends that branch at the early return.
                        ConfigurationChild(child as Layout<View>);
                    }
                }
            }
            else
            {
                return;
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            ConfigurationChild(this);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ConfigurationChild(this);
        }

        private void ReceiveIdFromChild(object sender, EventArgs e)
        {
            // Buttons send their code as the sender. Setting the property triggers
            // SelectedMapCodeChanges, which passes the code back to all attached children.
            var id = (string)sender;
            SelectedMapCode = id;
        }
    }
}
