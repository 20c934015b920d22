/*
 * Tappable header entry for SgTab. Its bindable properties hold a command with its parameter, plus
 * the two background colors for the selected and unselected states. A tap is acted on only when
 * the item's parent container has an SgTab as its own parent. In that case the tab's selection is
 * updated first, and then the bound command runs if it accepts the parameter. SgTab calls
 * UpDateTabHeaderSelection to switch the background between the two colors.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
        using System;
        using System.Windows.Input;
        using ViewModels;
        using Xamarin.Forms;
        using Xamarin.Forms.Internals;

        public class SgTabHeaderItem : AdvancedFrame
        {
                /// <summary>
                /// Each of the four bindable properties defaults to the default value of its type
                /// and binds two-way unless a binding says otherwise.
                /// </summary>
                public static readonly BindableProperty CommandProperty = BindableProperty.Create
                        (propertyName: "Command",
                        returnType: typeof(ICommand),
                        declaringType: typeof(SgTabHeaderItem),
                        defaultValue: default(ICommand),
                        defaultBindingMode: BindingMode.TwoWay);

                public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create
                        (propertyName: "CommandParameter",
                        returnType: typeof(object),
                        declaringType: typeof(SgTabHeaderItem),
                        defaultValue: default(object),
                        defaultBindingMode: BindingMode.TwoWay);

                /// <summary>
                /// Background applied while this header is the selected tab. Until it is set, it
                /// stays default(Color), as UnSelectedColor does.
                /// </summary>
                public static readonly BindableProperty SelectedColorProperty = BindableProperty.Create
                        (propertyName: "SelectedColor",
                        returnType: typeof(Color),
                        declaringType: typeof(SgTabHeaderItem),
                        defaultValue: default(Color),
                        defaultBindingMode: BindingMode.TwoWay);

                public static readonly BindableProperty UnSelectedColorProperty = BindableProperty.Create
                        (propertyName: "UnSelectedColor",
                        returnType: typeof(Color),
                        declaringType: typeof(SgTabHeaderItem),
                        defaultValue: default(Color),
                        defaultBindingMode: BindingMode.TwoWay);

                /// <summary>
                /// CLR wrapper over CommandProperty, so XAML bindings and code read and write the
                /// same stored value. The other three wrappers follow the same pattern.
                /// </summary>
                public ICommand Command
                {
                        get
                        {
                                return (ICommand)GetValue(CommandProperty);
                        }

                        set
                        {
                                SetValue(CommandProperty, value);
                        }
                }

                public object CommandParameter
                {
                        get
                        {
                                return GetValue(CommandParameterProperty);
                        }

                        set
                        {
                                SetValue(CommandParameterProperty, value);
                        }
                }

                public Color SelectedColor
                {
                        get
                        {
                                return (Color)GetValue(SelectedColorProperty);
                        }

                        set
                        {
                                SetValue(SelectedColorProperty, value);
                        }
                }

                public Color UnSelectedColor
                {
                        get
                        {
                                return (Color)GetValue(UnSelectedColorProperty);
                        }

                        set
                        {
                                SetValue(UnSelectedColorProperty, value);
                        }
                }

                public SgTabHeaderItem()
                {
                        // Each item registers its own tap recognizer, so a tap anywhere on the
                        // frame reaches TapGestureRecognizer_Tapped.
                        var tap = new TapGestureRecognizer();
                        tap.Tapped += TapGestureRecognizer_Tapped;
                        GestureRecognizers.Add(tap);
                }

                /// <summary>
                /// Sets InnerBackground from SelectedColor or UnSelectedColor. SgTab calls it with
                /// true for the chosen header and false for every other header item.
                /// </summary>
                public void UpDateTabHeaderSelection(bool isSelected)
                {
                        // 選択背景色設定
                        if (isSelected)
                        {
                                this.InnerBackground = this.SelectedColor;
                        }
                        else
                        {
                                this.InnerBackground = this.UnSelectedColor;
                        }

                }
                private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
                {
                        // Expects the chain item, headers container, SgTab, with the grandparent
                        // being exactly SgTab. When the item is placed anywhere else, the tap
                        // updates nothing and the command does not run.
                        if(this.Parent != null && this.Parent.Parent != null && this.Parent.Parent.GetType() == typeof(SgTab))
                        {
                                (this.Parent.Parent as SgTab)
                                        ?.UpDateUISelection(this.Id);


                                // The command runs only after the selection change above. It is
                                // skipped when no command is bound or when CanExecute returns
                                // false for CommandParameter.
                                ICommand cmd = this.Command;

                                // コマンドベース
                                if (cmd != null && cmd.CanExecute(this.CommandParameter))
                                {
                                        cmd.Execute(this.CommandParameter);
                                }
                        }
                }
        }
}
