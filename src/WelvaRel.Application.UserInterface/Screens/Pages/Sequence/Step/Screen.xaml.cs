/*
 * Code-behind for the step page view; it selects a TextBox's whole text when the focus handler
 * runs.
 */
using System.Windows.Controls;
using System.Windows;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Sequence.Step
{
    public partial class Screen : UserControl
    {
        public Screen()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Selecting all text means typing replaces the value instead of inserting into it. Senders
        /// that are not TextBox are ignored.
        /// </summary>
        private void TextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox) {
                ((TextBox)sender).SelectAll();
            }
        }
    }
}
