/*
 * Code-behind for the popup's view; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Popups.RestoreFactoryDefaultPrompt
{
    public partial class Screen : UserControl
    {
        public Screen()
        {
            this.InitializeComponent();
        }
    }
}
