/*
 * Builds the app's resource dictionary in code: colors, font sizes, control styles, a converter, a
 * control template and a string. Styles read colors and sizes already added, so the entries must
 * be added in this order.
 */
using System;
using DriverApp.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DriverApp
{
    public partial class App : Application
    {
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();

            Resources.Add("BlackColor", Color.Black);
            Resources.Add("SweetRedColor", Color.FromRgb(213, 28, 0));
            Resources.Add("GrayColor", Color.Gray);
            Resources.Add("NavigationPrimary", Color.FromRgb(29, 147, 125));
            Resources.Add("NavigationSecondary", Color.FromRgb(127, 201, 204));
            Resources.Add("CompleteActivityDialogs", Color.FromRgb(250, 250, 250));
            Resources.Add("GrayColorText", Color.FromRgb(122, 122, 122));
            Resources.Add("ValidationErrorTintColor", Color.FromRgb(213, 28, 0));
            Resources.Add("ValidationWarningTintColor", Color.FromRgb(240, 173, 78));
            Resources.Add("PlanningPageBackgroundColor", Color.FromRgb(244, 244, 249));
            Resources.Add("LightPrimaryColor", Color.White);
            Resources.Add("LightSecondaryColor", Color.Black);
            Resources.Add("DarkPrimaryColor", Color.FromRgb(18, 18, 18));
            Resources.Add("DarkSecondaryColor", Color.White);
            Resources.Add("FontSmallSize", (short)12);
            Resources.Add("FontDefaultSize", (short)14);
            Resources.Add("FontLargeSize", (short)16);
            Resources.Add("FontExtraLargeSize", (short)18);
            Resources.Add("FontVeryLargeSize", (short)24);

            var redBackGroundWithWhiteTextButtonStyle = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter() { Property = VisualElement.BackgroundColorProperty, Value = Current.Resources["SweetRedColor"] },
                    new Setter() { Property = Button.TextColorProperty, Value = Color.White },
                    new Setter() { Property = Button.FontSizeProperty, Value = 14d },
                    new Setter() { Property = VisualElement.HeightRequestProperty, Value = 40d },
                    new Setter() { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            };
            Resources.Add("RedBackGroundWithWhiteTextButtonStyle", redBackGroundWithWhiteTextButtonStyle);

            var greenBackGroundWithWhiteTextButtonStyle = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter() { Property = VisualElement.BackgroundColorProperty, Value = Current.Resources["NavigationPrimary"] },
                    new Setter() { Property = Button.TextColorProperty, Value = Color.White },
                    new Setter() { Property = Button.FontSizeProperty, Value = 14d },
                    new Setter() { Property = VisualElement.HeightRequestProperty, Value = 40d },
                    new Setter() { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            };
            Resources.Add("GreenBackGroundWithWhiteTextButtonStyle", greenBackGroundWithWhiteTextButtonStyle);

            var promptButtonStyle = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter() { Property = VisualElement.BackgroundColorProperty, Value = Color.White },
                    new Setter() { Property = Button.TextColorProperty, Value = Current.Resources["SweetRedColor"] },
                    new Setter() { Property = Button.FontSizeProperty, Value = 14d },
                    new Setter() { Property = VisualElement.HeightRequestProperty, Value = 40d },
                    new Setter() { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            };
            Resources.Add("PromptButtonStyle", promptButtonStyle);

            var entryStyle = new Style(typeof(Entry))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = ThemeBinding(VisualElement.BackgroundColorProperty, Current.Resources["LightPrimaryColor"], Current.Resources["DarkPrimaryColor"])
                    },
                },
                Triggers =
                {
                    new Trigger(typeof(Entry))
                    {
                        Property = VisualElement.IsEnabledProperty,
                        Value = "True",
                        Setters =
                        {
                            new Setter
                            {
                                Property = Entry.TextColorProperty,
                                Value = ThemeBinding(Entry.TextColorProperty, Current.Resources["LightSecondaryColor"], Current.Resources["DarkSecondaryColor"])
                            }
                        }
                    },
                    new Trigger(typeof(Entry))
                    {
                        Property = VisualElement.IsEnabledProperty,
                        Value = "False",
                        Setters =
                        {
                            new Setter
                            {
                                Property = Entry.TextColorProperty,
                                Value = ThemeBinding(Entry.TextColorProperty, Current.Resources["GrayColorText"], Current.Resources["GrayColorText"])
                            }
                        }
                    }
                }
            };
            Resources.Add("EntryStyle", entryStyle);

            var editorStyle = new Style(typeof(Editor))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Editor.TextColorProperty,
                        Value = ThemeBinding(Editor.TextColorProperty, Current.Resources["LightSecondaryColor"], Current.Resources["DarkSecondaryColor"])
                    },
                    new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = ThemeBinding(VisualElement.BackgroundColorProperty, Current.Resources["LightPrimaryColor"], Current.Resources["DarkPrimaryColor"])
                    }
                }
            };
            Resources.Add("EditorStyle", editorStyle);

            var pickerStyle = new Style(typeof(Picker))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Picker.TextColorProperty,
                        Value = ThemeBinding(Picker.TextColorProperty, Current.Resources["LightSecondaryColor"], Current.Resources["DarkSecondaryColor"])
                    },
                    new Setter
                    {
                        Property = Picker.TitleColorProperty,
                        Value = ThemeBinding(Picker.TitleColorProperty, Current.Resources["LightSecondaryColor"], Current.Resources["DarkSecondaryColor"])
                    },
                    new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = ThemeBinding(VisualElement.BackgroundColorProperty, Current.Resources["LightPrimaryColor"], Current.Resources["DarkPrimaryColor"])
                    }
                }
            };
            Resources.Add("PickerStyle", pickerStyle);

            var frameStyle = new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter() { Property = VisualElement.BackgroundColorProperty, Value = Color.White }
                }
            };
            Resources.Add("FrameStyle", frameStyle);

            var emptyPagePlaceHolderHeaderStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter() { Property = Label.TextColorProperty, Value = Current.Resources["NavigationPrimary"] },
                    new Setter() { Property = Label.FontSizeProperty, Value = Current.Resources["FontVeryLargeSize"] },
                    new Setter() { Property = Label.FontAttributesProperty, Value = FontAttributes.None },
                    new Setter() { Property = Label.FontFamilyProperty, Value = "Arial" }
                }
            };
            Resources.Add("EmptyPagePlaceHolderHeaderStyle", emptyPagePlaceHolderHeaderStyle);

            var emptyPagePlaceHolderTextStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter() { Property = Label.TextColorProperty, Value = Current.Resources["GrayColor"] },
                    new Setter() { Property = Label.FontSizeProperty, Value = Current.Resources["FontDefaultSize"] },
                    new Setter() { Property = Label.FontAttributesProperty, Value = FontAttributes.None },
                    new Setter() { Property = Label.FontFamilyProperty, Value = "Arial" }
                }
            };
            Resources.Add("EmptyPagePlaceHolderTextStyle", emptyPagePlaceHolderTextStyle);

            var defaultLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter() { Property = Label.TextColorProperty, Value = Current.Resources["BlackColor"] },
                    new Setter() { Property = Label.FontSizeProperty, Value = Current.Resources["FontDefaultSize"] },
                    new Setter() { Property = Label.FontAttributesProperty, Value = FontAttributes.None },
                    new Setter() { Property = Label.FontFamilyProperty, Value = "Arial" }
                }
            };
            Resources.Add("DefaultLabelStyle", defaultLabelStyle);

            var defaultExtraLargeGrayLabelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)Resources["DefaultLabelStyle"],
                Setters =
                {
                    new Setter() { Property = Label.TextColorProperty, Value = Current.Resources["GrayColor"] },
                    new Setter() { Property = Label.FontSizeProperty, Value = Current.Resources["FontExtraLargeSize"] },
                }
            };
            Resources.Add("DefaultExtraLargeGrayLabelStyle", defaultExtraLargeGrayLabelStyle);

            var defaultExtraLargeLabelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)Resources["DefaultLabelStyle"],
                Setters =
                {
                    new Setter() { Property = Label.FontSizeProperty, Value = Current.Resources["FontExtraLargeSize"] },
                }
            };
            Resources.Add("DefaultExtraLargeLabelStyle", defaultExtraLargeLabelStyle);

            var defaultGrayLabelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)Resources["DefaultLabelStyle"],
                Setters =
                {
                    new Setter() { Property = Label.TextColorProperty, Value = Current.Resources["GrayColorText"] },
                }
            };
            Resources.Add("DefaultGrayLabelStyle", defaultGrayLabelStyle);

            var navigationPageBarStyle = new Style(typeof(NavigationPage))
            {
                Setters =
                {
                    new Setter() { Property = NavigationPage.BarBackgroundColorProperty, Value = Current.Resources["NavigationPrimary"] },
                    new Setter() { Property = NavigationPage.BarTextColorProperty, Value = Color.White }
                }
            };
            Resources.Add(navigationPageBarStyle);

            Resources.Add("InvertedBooleanConverter", new InvertedBooleanConverter());

            ControlTemplate activityStatusButton = new ControlTemplate(() =>
            {
                var statusButton = new Button { Style = (Style)Resources["RedBackGroundWithWhiteTextButtonStyle"], Margin = new Thickness(10) };
                statusButton.SetBinding(Button.TextProperty, "ParentViewModel.StatusButtonText");
                statusButton.SetBinding(Button.CommandProperty, "ParentViewModel.StatusChange");
                Grid.SetRow(statusButton, 1);

                var grid = new Grid { RowSpacing = 0 };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.Children.Add(new ContentPresenter());
                grid.Children.Add(statusButton);
                return grid;
            });
            Resources.Add("ActivityStatusButton", activityStatusButton);

            Resources.Add("PrivacyPolicyUrl", "https://www.company.example/privacyverklaring");
        }

        /// <summary>
        /// Turns a light/dark value pair into a theme binding by running AppThemeBindingExtension
        /// against a stand-alone setter target.
        /// </summary>
        private static BindingBase ThemeBinding(BindableProperty property, object light, object dark)
        {
            var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(new SetterValueTarget(new Setter { Property = property }));
        }

        private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
        {
            public SetterValueTarget(Setter setter)
            {
                TargetObject = setter;
            }

            public object TargetObject { get; }

            /// <summary>
            /// Reports Setter.Value, so the extension treats its result as a setter value.
            /// </summary>
            public object TargetProperty => typeof(Setter).GetProperty(nameof(Setter.Value));

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
