/*
 * Code-behind for the summary view that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Sequence.Summary
{
    public partial class Screen : UserControl
    {
        public Screen()
        {
            InitializeComponent();
        }
    }
}
