using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Contents
{
    /// <summary>
    /// The first-login choice: set a PIN now (true) or skip (false), passed to SubmitCommand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecuritySelectContentView : ContentView
    {
        public ICommand SubmitCommand { get; set; }

        public SecuritySelectContentView()
        {
            InitializeComponent();
        }

        void OnSetPinClicked(object sender, EventArgs e) => SubmitCommand?.Execute(true);

        void OnSkipClicked(object sender, EventArgs e) => SubmitCommand?.Execute(false);
    }
}
