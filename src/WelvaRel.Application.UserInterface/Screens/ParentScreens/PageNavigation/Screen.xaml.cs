/*
 * Code-behind for the page navigation view; the constructor only loads the XAML markup through
 * InitializeComponent and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

using WelvaRel.Application.UserInterface.Screens.Pages;
using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.Screens.ParentScreens.PageNavigation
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
