/*
 * Bindable product group tab with a code, a name, an IsNotLast marker and a selection state that
 * sets its text colour.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Libs
{
    public class ProductGroupViewModel : BindableBase
    {
        private string productGroupCode;

        public string ProductGroupCode
        {
            get { return productGroupCode; }
            set { productGroupCode = value; RaisePropertyChanged(nameof(ProductGroupCode)); }
        }

        private string productGroupName;

        public string ProductGroupName
        {
            get { return productGroupName; }
            set { productGroupName = value; RaisePropertyChanged(nameof(ProductGroupName)); }
        }

        private bool isNotLast;

        public bool IsNotLast
        {
            get { return isNotLast; }
            // IsNotLast is a plain flag set by whoever builds the list; nothing here computes it.
            set { isNotLast = value; RaisePropertyChanged(nameof(IsNotLast)); }
        }


        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            // TextSelectedColor is computed, so it is raised here to repaint when the selection
            // changes: yellow when selected, white otherwise.
            set { isSelected = value; RaisePropertyChanged(nameof(IsSelected)); RaisePropertyChanged(nameof(TextSelectedColor)); }
        }
        public Color TextSelectedColor
        {
            get
            {
                if (IsSelected)
                {
                    return Color.Yellow;
                }
                return Color.White;
            }
        }
    }
}
