/*
 * Code-behind for the start-up view; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using WelvaRel.Application.UserInterface.Screens.ParentScreens.PageNavigation;

namespace WelvaRel.Application.UserInterface.Screens.ParentScreens.StartUp
{
	/// <summary>
	/// Interaction logic for Screen.xaml
	/// </summary>
	public partial class Screen : UserControl
	{
		public Screen()
		{
			InitializeComponent();
		}
	}
}
