/*
 * An IP address entry made of four octet text boxes named OctetOne to OctetFour, with a label and
 * an IPAddress held as dependency properties. A focus handler selects a box's text when the box
 * gains focus. A text handler moves focus on once the box being typed into holds three characters,
 * so a whole address can be typed without tabbing.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelvaRel.Application.UserInterface.CustomControls
{
    /// <summary>
    /// Interaction logic for IpAddressEntryField.xaml
    /// </summary>
    public partial class IpAddressEntryField
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof (string), typeof (IpAddressEntryField), new PropertyMetadata(null));

        public string Label
        {
            get { return (string) GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public static readonly DependencyProperty IpAddressProperty =
            DependencyProperty.Register(
                "IpAddress", typeof (IPAddress), typeof (IpAddressEntryField), new PropertyMetadata(null));

        public IPAddress IpAddress
        {
            get { return (IPAddress) GetValue(IpAddressProperty); }
            set { SetValue(IpAddressProperty, value); }
        }

        public IpAddressEntryField()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads e.Source rather than sender, so the TextBox that took focus is the one handled
        /// even when the event reaches this handler from a child.
        /// </summary>
        private void IpAddressEntryField_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (e.Source is TextBox)
            {
                (e.Source as TextBox).SelectionStart = 0;
                (e.Source as TextBox).SelectionLength = (e.Source as TextBox).Text.Length;
            }
        }

        

        private void TextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox)
            {
                var textBox = sender as TextBox;
                // Only the focused box advances, so text set in code does not move focus. The jump
                // happens at exactly three characters: "192" moves on, but "10" stays until the
                // user moves.
                if (textBox.IsFocused && textBox.Text.Length == 3)
                {
                    switch (textBox.Name)
                    {
                        case "OctetOne":
                            Keyboard.Focus(OctetTwo);
                            break;
                        case "OctetTwo":
                            Keyboard.Focus(OctetThree);
                            break;
                        case "OctetThree":
                            Keyboard.Focus(OctetFour);
                            break;
                        case "OctetFour":
                            // The last box has no next octet, so focus goes to the next element in
                            // tab order after it.
                            OctetFour.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            break;
                        default:
                            return;
                    }
                }
            }
        }
    }
}
