/*
 * Code-behind that only loads this popup's XAML layout.
 */
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Popups.FileNotFound
{
	public partial class Screen : UserControl
	{

		public Screen()
		{
			InitializeComponent();
		}
	}
}
