/*
 * A labelled entry box with a unit, whose label, value, unit, widths, margin and read-only state
 * are dependency properties that a host sets or binds. When IsNumericEntry is true, two handlers
 * work together: the preview handler blocks typed characters other than digits, points and minus
 * signs, and the text-changed handler removes spaces and puts "0" in place of empty text. Focusing
 * the box selects all of its text, so the next keystroke replaces the whole value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelvaRel.Application.UserInterface.CustomControls
{
    /// <summary>
    /// Interaction logic for DataEntryField.xaml
    /// </summary>
    public partial class DataEntryField
    {
        /// <summary>
        /// Defaults to false. While it is false both text handlers do nothing, so the field accepts
        /// any text until a host sets it.
        /// </summary>
        public static readonly DependencyProperty IsNumericEntryProperty = DependencyProperty.Register(
            "IsNumericEntry", typeof(bool), typeof(DataEntryField), new PropertyMetadata(default(bool)));

        public bool IsNumericEntry
        {
            get { return (bool)GetValue(IsNumericEntryProperty); }
            set { SetValue(IsNumericEntryProperty, value); }
        }



        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(DataEntryField), new PropertyMetadata(null));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(string), typeof(DataEntryField), new PropertyMetadata(null));

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit", typeof(string), typeof(DataEntryField), new PropertyMetadata(null));

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        /// <summary>
        /// default(GridLength) is an Auto length with value 0, so the unit, label and value widths
        /// stay Auto until a host sets them.
        /// </summary>
        public static readonly DependencyProperty UnitGridWidthProperty = DependencyProperty.Register(
            "UnitGridWidth", typeof(GridLength), typeof(DataEntryField), new PropertyMetadata(default(GridLength)));

        public GridLength UnitGridWidth
        {
            get { return (GridLength)GetValue(UnitGridWidthProperty); }
            set { SetValue(UnitGridWidthProperty, value); }
        }

        public static readonly DependencyProperty LabelGridWidthProperty = DependencyProperty.Register(
            "LabelGridWidth", typeof(GridLength), typeof(DataEntryField), new PropertyMetadata(default(GridLength)));

        public GridLength LabelGridWidth
        {
            get { return (GridLength)GetValue(LabelGridWidthProperty); }
            set { SetValue(LabelGridWidthProperty, value); }
        }

        public static readonly DependencyProperty ValueGridWidthProperty = DependencyProperty.Register(
            "ValueGridWidth", typeof(GridLength), typeof(DataEntryField), new PropertyMetadata(default(GridLength)));

        public GridLength ValueGridWidth
        {
            get { return (GridLength)GetValue(ValueGridWidthProperty); }
            set { SetValue(ValueGridWidthProperty, value); }
        }

        public static readonly DependencyProperty ValueIsReadonlyProperty = DependencyProperty.Register(
            "ValueIsReadonly", typeof(bool), typeof(DataEntryField), new PropertyMetadata(default(bool)));

        public bool ValueIsReadonly
        {
            get { return (bool)GetValue(ValueIsReadonlyProperty); }
            set { SetValue(ValueIsReadonlyProperty, value); }
        }

        /// <summary>
        /// Defaults to a zero Thickness on every side.
        /// </summary>
        public static readonly DependencyProperty DataEntryMarginProperty = DependencyProperty.Register(
            "DataEntryMargin", typeof(Thickness), typeof(DataEntryField), new PropertyMetadata(default(Thickness)));

        public Thickness DataEntryMargin
        {
            get { return (Thickness)GetValue(DataEntryMarginProperty); }
            set { SetValue(DataEntryMarginProperty, value); }
        }

        public static readonly DependencyProperty UnitStyleProperty =
           DependencyProperty.Register("UnitStyle", typeof(string), typeof(DataEntryField), new PropertyMetadata(null));

        public string UnitStyle
        {
            get { return (string)GetValue(UnitStyleProperty); }
            set { SetValue(UnitStyleProperty, value); }
        }

        public DataEntryField()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs after every change to the text, including the changes this handler makes itself. If
        /// IsNumericEntry is false, or the sender is not a TextBox, the text is left as it is.
        /// </summary>
        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox && IsNumericEntry)
            {
                var textBox = sender as TextBox;
                // Writing Text raises this handler again. On that second pass the text has no
                // spaces and is not empty, so nothing changes and the recursion stops.
                textBox.Text = textBox.Text.Replace(" ", string.Empty);
                // For example, " 1 2" becomes "12", and a box cleared to "" becomes "0", so
                // numeric text is never left empty.
                if (textBox.Text.Length < 1)
                {
                    textBox.Text = "0";
                }
            }
        }

        /// <summary>
        /// Handles text before it is inserted, and setting Handled to true drops the input. When
        /// IsNumericEntry is false, Handled is not touched and all input passes.
        /// </summary>
        private void UIElement_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any run of characters other than 0-9, "." and "-". So "7", "."
            // or "-" pass, while "a" or "," is blocked. Only the characters are checked, not their
            // order, so "1-.2" can still be typed.
            var regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+"); //regex that matches disallowed text
            if (IsNumericEntry)
            {
                if (regex.IsMatch(e.Text))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
        }

        /// <summary>
        /// Selecting everything on focus lets a new entry replace the shown value, such as the "0"
        /// the text handler puts in.
        /// </summary>
        private void TextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox)
            {
                (sender as TextBox).SelectAll();
            }
        }
    }
}
