// Stand-in for Xamarin.Forms' controls: Label/Span, Button, ImageButton, Image, Entry, Editor, SearchBar, pickers, Switch, CheckBox, RadioButton, Slider, Stepper, ActivityIndicator, BoxView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    [ContentProperty(nameof(Text))]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label), null,
            propertyChanged: (b, o, n) => { if (n != null) ((Label)b).FormattedText = null; });

        public static readonly BindableProperty FormattedTextProperty = BindableProperty.Create(nameof(FormattedText), typeof(FormattedString), typeof(Label), null,
            propertyChanged: (b, o, n) => ((Label)b).OnFormattedTextChanged((FormattedString)o, (FormattedString)n));

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label), Color.Default);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label), -1d);

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Label), FontAttributes.None);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Label), null);

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);

        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);

        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Label), LineBreakMode.WordWrap);

        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(Label), -1);

        public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(Label), TextDecorations.None);

        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Label), default(Thickness));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public FormattedString FormattedText
        {
            get => (FormattedString)GetValue(FormattedTextProperty);
            set => SetValue(FormattedTextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public TextAlignment VerticalTextAlignment
        {
            get => (TextAlignment)GetValue(VerticalTextAlignmentProperty);
            set => SetValue(VerticalTextAlignmentProperty, value);
        }

        public LineBreakMode LineBreakMode
        {
            get => (LineBreakMode)GetValue(LineBreakModeProperty);
            set => SetValue(LineBreakModeProperty, value);
        }

        public int MaxLines
        {
            get => (int)GetValue(MaxLinesProperty);
            set => SetValue(MaxLinesProperty, value);
        }

        public TextDecorations TextDecorations
        {
            get => (TextDecorations)GetValue(TextDecorationsProperty);
            set => SetValue(TextDecorationsProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        private void OnFormattedTextChanged(FormattedString oldValue, FormattedString newValue)
        {
            if (oldValue != null)
            {
                RemoveLogicalChild(oldValue);
            }

            if (newValue != null)
            {
                AddLogicalChild(newValue);
                Text = null;
            }
        }
    }

    [ContentProperty(nameof(Spans))]
    public class FormattedString : Element
    {
        private readonly ObservableCollection<Span> _spans = new ObservableCollection<Span>();

        public FormattedString()
        {
            _spans.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (Span span in e.OldItems)
                    {
                        RemoveLogicalChild(span);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (Span span in e.NewItems)
                    {
                        AddLogicalChild(span);
                    }
                }
            };
        }

        public IList<Span> Spans => _spans;

        public static implicit operator FormattedString(string text)
        {
            return new FormattedString { Spans = { new Span { Text = text } } };
        }

        public override string ToString()
        {
            return string.Concat(_spans.Select(s => s.Text));
        }
    }

    [ContentProperty(nameof(Text))]
    public class Span : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Span), "");

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Span), Color.Default);

        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(Span), Color.Default);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Span), -1d);

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Span), FontAttributes.None);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Span), null);

        public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(Span), TextDecorations.None);

        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(Span), null,
            propertyChanged: (b, o, n) =>
            {
                ((Style)o)?.Unapply(b);
                ((Style)n)?.Apply(b);
            });

        private readonly ObservableCollection<IGestureRecognizer> _gestureRecognizers = new ObservableCollection<IGestureRecognizer>();

        public Span()
        {
            _gestureRecognizers.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems.OfType<Element>())
                    {
                        item.Parent = this;
                    }
                }
            };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public TextDecorations TextDecorations
        {
            get => (TextDecorations)GetValue(TextDecorationsProperty);
            set => SetValue(TextDecorationsProperty, value);
        }

        public Style Style
        {
            get => (Style)GetValue(StyleProperty);
            set => SetValue(StyleProperty, value);
        }

        public IList<IGestureRecognizer> GestureRecognizers => _gestureRecognizers;

        internal override IEnumerable<Element> TreeChildren => base.TreeChildren.Concat(_gestureRecognizers.OfType<Element>());
    }

    public interface IButtonController : IViewController
    {
        void SendClicked();

        void SendPressed();

        void SendReleased();
    }

    public class Button : View, IButtonController
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button), null,
            propertyChanged: (b, o, n) => ((Button)b)._commandState.OnCommandChanged());

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button), null,
            propertyChanged: (b, o, n) => ((Button)b)._commandState.OnCanExecuteChanged(b, EventArgs.Empty));

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button), null);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button), Color.Default);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Button), -1d);

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Button), FontAttributes.None);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Button), null);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Button), Color.Default);

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Button), -1);

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(Button), null);

        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Button), default(Thickness));

        private readonly CommandState _commandState;

        public Button()
        {
            _commandState = new CommandState(this, () => Command, () => CommandParameter);
        }

        public event EventHandler Clicked;

        public event EventHandler Pressed;

        public event EventHandler Released;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        /// <summary>
        /// Here Clicked fires before the command, and the command runs only if CanExecute is true
        /// at click time; Xamarin.Forms executes the command first without rechecking CanExecute,
        /// then raises Clicked.
        /// </summary>
        public void SendClicked()
        {
            if (!IsEnabled)
            {
                return;
            }

            Clicked?.Invoke(this, EventArgs.Empty);
            _commandState.Execute();
        }

        /// <summary>
        /// Unlike Xamarin.Forms, which also marks the button as pressed and updates its visual
        /// state, this only raises the event.
        /// </summary>
        public void SendPressed()
        {
            if (IsEnabled)
            {
                Pressed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SendReleased()
        {
            if (IsEnabled)
            {
                Released?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class ImageButton : View, IButtonController
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton), null,
            propertyChanged: (b, o, n) => ((ImageButton)b)._commandState.OnCommandChanged());

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImageButton), null,
            propertyChanged: (b, o, n) => ((ImageButton)b)._commandState.OnCanExecuteChanged(b, EventArgs.Empty));

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageButton), null);

        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(ImageButton), Aspect.AspectFit);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ImageButton), Color.Default);

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(ImageButton), 0);

        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ImageButton), default(Thickness));

        private readonly CommandState _commandState;

        public ImageButton()
        {
            _commandState = new CommandState(this, () => Command, () => CommandParameter);
        }

        public event EventHandler Clicked;

        public event EventHandler Pressed;

        public event EventHandler Released;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        /// <summary>
        /// Same order as Button here: Clicked first, then the command only if it can execute;
        /// Xamarin.Forms runs the command first, then raises Clicked.
        /// </summary>
        public void SendClicked()
        {
            if (!IsEnabled)
            {
                return;
            }

            Clicked?.Invoke(this, EventArgs.Empty);
            _commandState.Execute();
        }

        public void SendPressed()
        {
            if (IsEnabled)
            {
                Pressed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SendReleased()
        {
            if (IsEnabled)
            {
                Released?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image), null);

        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(Image), Aspect.AspectFit);

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        /// <summary>
        /// Always false in this stub; in Xamarin.Forms IsLoading is a bindable property that is
        /// true while the source is loading.
        /// </summary>
        public bool IsLoading => false;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string NewTextValue { get; }

        public string OldTextValue { get; }
    }

    public enum ClearButtonVisibility
    {
        Never,
        WhileEditing
    }

    public enum ReturnType
    {
        Default,
        Done,
        Go,
        Next,
        Search,
        Send
    }

    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((InputView)b).OnTextChanged((string)o, (string)n));

        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(InputView), Keyboard.Default,
            coerceValue: (b, v) => v ?? Keyboard.Default);

        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(InputView), int.MaxValue);

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InputView), null);

        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(InputView), Color.Default);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(InputView), Color.Default);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(InputView), -1d);

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(InputView), FontAttributes.None);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(InputView), null);

        internal InputView()
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public Color PlaceholderColor
        {
            get => (Color)GetValue(PlaceholderColorProperty);
            set => SetValue(PlaceholderColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        private void OnTextChanged(string oldValue, string newValue)
        {
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
        }
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(Entry), false);

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Entry), TextAlignment.Start);

        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Entry), TextAlignment.Center);

        public event EventHandler Completed;

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public TextAlignment VerticalTextAlignment
        {
            get => (TextAlignment)GetValue(VerticalTextAlignmentProperty);
            set => SetValue(VerticalTextAlignmentProperty, value);
        }

        /// <summary>
        /// Only Completed is raised here; Xamarin.Forms also runs ReturnCommand when it can
        /// execute, a property this stub lacks.
        /// </summary>
        public void SendCompleted()
        {
            if (IsEnabled)
            {
                Completed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public enum EditorAutoSizeOption
    {
        Disabled,
        TextChanges
    }

    public class Editor : InputView
    {
        public static readonly BindableProperty AutoSizeProperty = BindableProperty.Create(nameof(AutoSize), typeof(EditorAutoSizeOption), typeof(Editor), EditorAutoSizeOption.Disabled);

        public event EventHandler Completed;

        public EditorAutoSizeOption AutoSize
        {
            get => (EditorAutoSizeOption)GetValue(AutoSizeProperty);
            set => SetValue(AutoSizeProperty, value);
        }

        public void SendCompleted()
        {
            if (IsEnabled)
            {
                Completed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class SearchBar : InputView
    {
        /// <summary>
        /// Setting SearchCommand here neither watches its CanExecuteChanged nor changes IsEnabled;
        /// Xamarin.Forms disables the search bar while the command cannot execute.
        /// </summary>
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchBar), null);

        public static readonly BindableProperty SearchCommandParameterProperty = BindableProperty.Create(nameof(SearchCommandParameter), typeof(object), typeof(SearchBar), null);

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(SearchBar), TextAlignment.Start);

        public event EventHandler SearchButtonPressed;

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        public object SearchCommandParameter
        {
            get => GetValue(SearchCommandParameterProperty);
            set => SetValue(SearchCommandParameterProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public void OnSearchButtonPressed()
        {
            var command = SearchCommand;
            if (command != null && !command.CanExecute(SearchCommandParameter))
            {
                return;
            }

            command?.Execute(SearchCommandParameter);
            SearchButtonPressed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Picker : View
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker), null);

        public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(nameof(TitleColor), typeof(Color), typeof(Picker), Color.Default);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Picker), Color.Default);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Picker), -1d);

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Picker), FontAttributes.None);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Picker), null);

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Picker), TextAlignment.Start);

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            coerceValue: (b, v) => ((Picker)b).CoerceIndex((int)v),
            propertyChanged: (b, o, n) => ((Picker)b).OnSelectedIndexChanged());

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null,
            propertyChanged: (b, o, n) => ((Picker)b).OnItemsSourceChanged((IList)o, (IList)n));

        private readonly ObservableCollection<string> _items = new ObservableCollection<string>();
        private BindingBase _itemDisplayBinding;
        private bool _updating;

        public Picker()
        {
            _items.CollectionChanged += (s, e) =>
            {
                if (ItemsSource == null)
                {
                    ClampIndex();
                }
            };
        }

        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Items stays writable here while ItemsSource is set and is overwritten on the next reset;
        /// Xamarin.Forms locks Items in that case and throws InvalidOperationException on any
        /// change.
        /// </summary>
        public IList<string> Items => _items;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Color TitleColor
        {
            get => (Color)GetValue(TitleColorProperty);
            set => SetValue(TitleColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public BindingBase ItemDisplayBinding
        {
            get => _itemDisplayBinding;
            set
            {
                if (_itemDisplayBinding == value)
                {
                    return;
                }

                OnPropertyChanging();
                _itemDisplayBinding = value;
                ResetItems();
                OnPropertyChanged();
            }
        }

        private int Count => ItemsSource?.Count ?? _items.Count;

        private int CoerceIndex(int index)
        {
            return Math.Max(-1, Math.Min(index, Count - 1));
        }

        private void ClampIndex()
        {
            var index = CoerceIndex(SelectedIndex);
            if (index != SelectedIndex)
            {
                SelectedIndex = index;
            }
        }

        private void OnSelectedIndexChanged()
        {
            if (!_updating)
            {
                _updating = true;
                var index = SelectedIndex;
                SelectedItem = index < 0 || index >= Count ? null : ItemsSource != null ? ItemsSource[index] : _items[index];
                _updating = false;
            }

            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnSelectedItemChanged(object item)
        {
            if (_updating)
            {
                return;
            }

            _updating = true;
            SelectedIndex = ItemsSource != null ? ItemsSource.IndexOf(item) : _items.IndexOf(item as string);
            _updating = false;
        }

        private void OnItemsSourceChanged(IList oldValue, IList newValue)
        {
            if (oldValue is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnItemsSourceCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnItemsSourceCollectionChanged;
            }

            ResetItems();
        }

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ResetItems();
        }

        private void ResetItems()
        {
            if (ItemsSource == null)
            {
                return;
            }

            _items.Clear();
            foreach (var item in ItemsSource)
            {
                _items.Add(GetDisplayMember(item));
            }

            var selected = SelectedItem;
            _updating = true;
            SelectedIndex = selected != null ? ItemsSource.IndexOf(selected) : CoerceIndex(SelectedIndex);
            if (selected == null && SelectedIndex >= 0)
            {
                SelectedItem = ItemsSource[SelectedIndex];
            }

            _updating = false;
        }

        private string GetDisplayMember(object item)
        {
            if (_itemDisplayBinding == null || item == null)
            {
                return item?.ToString();
            }

            var probe = new DisplayProbe();
            probe.SetBinding(DisplayProbe.ValueProperty, _itemDisplayBinding.Clone());
            probe.BindingContext = item;
            var display = probe.GetValue(DisplayProbe.ValueProperty)?.ToString();
            probe.UnapplyBindings();
            return display;
        }

        private sealed class DisplayProbe : BindableObject
        {
            public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(string), typeof(DisplayProbe), null);
        }
    }

    public class DateChangedEventArgs : EventArgs
    {
        public DateChangedEventArgs(DateTime oldDate, DateTime newDate)
        {
            OldDate = oldDate;
            NewDate = newDate;
        }

        public DateTime NewDate { get; }

        public DateTime OldDate { get; }
    }

    public class DatePicker : View
    {
        /// <summary>
        /// The coercion here only strips the time of day; Xamarin.Forms also clamps the date
        /// between MinimumDate and MaximumDate, which this stub does not have.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(DatePicker), default(DateTime), BindingMode.TwoWay,
            coerceValue: (b, v) => ((DateTime)v).Date,
            propertyChanged: (b, o, n) => ((DatePicker)b).DateSelected?.Invoke(b, new DateChangedEventArgs((DateTime)o, (DateTime)n)),
            defaultValueCreator: b => DateTime.Today);

        public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(DatePicker), "d");

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DatePicker), Color.Default);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(DatePicker), -1d);

        public event EventHandler<DateChangedEventArgs> DateSelected;

        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public string Format
        {
            get => (string)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }
    }

    public class TimePicker : View
    {
        /// <summary>
        /// No range check here; Xamarin.Forms rejects a negative time, or one of 24 hours or more,
        /// with ArgumentException.
        /// </summary>
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(TimePicker), default(TimeSpan), BindingMode.TwoWay);

        public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(TimePicker), "t");

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TimePicker), Color.Default);

        public TimeSpan Time
        {
            get => (TimeSpan)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        public string Format
        {
            get => (string)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }
    }

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n)));

        public static readonly BindableProperty OnColorProperty = BindableProperty.Create(nameof(OnColor), typeof(Color), typeof(Switch), Color.Default);

        public static readonly BindableProperty ThumbColorProperty = BindableProperty.Create(nameof(ThumbColor), typeof(Color), typeof(Switch), Color.Default);

        public event EventHandler<ToggledEventArgs> Toggled;

        public bool IsToggled
        {
            get => (bool)GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }

        public Color OnColor
        {
            get => (Color)GetValue(OnColorProperty);
            set => SetValue(OnColorProperty, value);
        }

        public Color ThumbColor
        {
            get => (Color)GetValue(ThumbColorProperty);
            set => SetValue(ThumbColorProperty, value);
        }
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs((bool)n)));

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(CheckBox), Color.Default);

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }

    [ContentProperty(nameof(Content))]
    public class RadioButton : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(RadioButton), null);

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(RadioButton), null,
            propertyChanged: (b, o, n) => ((RadioButton)b).OnValueChanged());

        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadioButton)b).OnIsCheckedChanged((bool)n));

        public static readonly BindableProperty GroupNameProperty = BindableProperty.Create(nameof(GroupName), typeof(string), typeof(RadioButton), null);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RadioButton), Color.Default);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(RadioButton), -1d);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RadioButton), Color.Default);

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public string GroupName
        {
            get => (string)GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            RadioButtonGroup.SyncFromGroup(this);
        }

        private void OnValueChanged()
        {
            RadioButtonGroup.SyncFromGroup(this);
        }

        private void OnIsCheckedChanged(bool isChecked)
        {
            if (isChecked)
            {
                RadioButtonGroup.OnRadioButtonChecked(this);
            }

            CheckedChanged?.Invoke(this, new CheckedChangedEventArgs(isChecked));
        }
    }

    public static class RadioButtonGroup
    {
        public static readonly BindableProperty GroupNameProperty = BindableProperty.CreateAttached("GroupName", typeof(string), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => ApplyGroupName((Element)b, (string)n));

        public static readonly BindableProperty SelectedValueProperty = BindableProperty.CreateAttached("SelectedValue", typeof(object), typeof(Layout<View>), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => OnSelectedValueChanged((Element)b, n));

        public static string GetGroupName(BindableObject b) => (string)b.GetValue(GroupNameProperty);

        public static void SetGroupName(BindableObject b, string value) => b.SetValue(GroupNameProperty, value);

        public static object GetSelectedValue(BindableObject b) => b.GetValue(SelectedValueProperty);

        public static void SetSelectedValue(BindableObject b, object value) => b.SetValue(SelectedValueProperty, value);

        internal static void OnRadioButtonChecked(RadioButton radio)
        {
            var container = FindContainer(radio);
            foreach (var other in RadioButtonsOf(container, radio))
            {
                if (other != radio && other.IsChecked)
                {
                    other.IsChecked = false;
                }
            }

            if (container != null)
            {
                SetSelectedValue(container, radio.Value);
            }
        }

        internal static void SyncFromGroup(RadioButton radio)
        {
            var container = FindContainer(radio);
            if (container == null)
            {
                return;
            }

            var groupName = GetGroupName(container);
            if (radio.GroupName == null && groupName != null)
            {
                radio.GroupName = groupName;
            }

            var selected = GetSelectedValue(container);
            if (selected != null && Equals(selected, radio.Value) && !radio.IsChecked)
            {
                radio.IsChecked = true;
            }
        }

        private static void ApplyGroupName(Element container, string groupName)
        {
            foreach (var radio in container.Descendants().OfType<RadioButton>())
            {
                radio.GroupName = groupName;
            }
        }

        private static void OnSelectedValueChanged(Element container, object value)
        {
            foreach (var radio in container.Descendants().OfType<RadioButton>())
            {
                var match = value != null && Equals(radio.Value, value);
                if (match && !radio.IsChecked)
                {
                    radio.IsChecked = true;
                }
            }
        }

        private static Element FindContainer(RadioButton radio)
        {
            for (var element = radio.Parent; element != null; element = element.Parent)
            {
                if (element.IsSet(GroupNameProperty) || element.IsSet(SelectedValueProperty) || element.GetBinding(SelectedValueProperty) != null)
                {
                    return element;
                }
            }

            return null;
        }

        private static IEnumerable<RadioButton> RadioButtonsOf(Element container, RadioButton radio)
        {
            if (container != null)
            {
                return container.Descendants().OfType<RadioButton>();
            }

            var root = radio.Parent;
            return root == null ? Enumerable.Empty<RadioButton>() : root.Descendants().OfType<RadioButton>().Where(r => r.GroupName == radio.GroupName);
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(double oldValue, double newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double NewValue { get; }

        public double OldValue { get; }
    }

    public class Slider : View
    {
        /// <summary>
        /// Value is not clamped here; Xamarin.Forms coerces it into the range from Minimum to
        /// Maximum (0 to 1 by default), properties this stub does not have.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(Slider), 0d, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Slider)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)o, (double)n)));

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public event EventHandler DragStarted;

        public event EventHandler DragCompleted;

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// This is raised even when the slider is disabled; Xamarin.Forms raises drag events only
        /// while IsEnabled is true.
        /// </summary>
        public void SendDragStarted()
        {
            DragStarted?.Invoke(this, EventArgs.Empty);
        }

        public void SendDragCompleted()
        {
            DragCompleted?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Stepper : View
    {
        /// <summary>
        /// Value is not clamped here; Xamarin.Forms keeps it between Minimum and Maximum (0 and 100
        /// by default), properties this stub does not have.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(Stepper), 0d, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Stepper)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)o, (double)n)));

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }

    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(ActivityIndicator), false);

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(ActivityIndicator), Color.Default);

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set => SetValue(IsRunningProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }

    public class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(BoxView), Color.Default);

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(BoxView), default(CornerRadius));

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
