namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.Reboot
{
	using System.Windows;
	using System.Windows.Controls;
	using GaltaLix;

	/// <summary>
	/// Interaction logic for Screen.xaml
	/// </summary>
	public partial class Screen : UserControl
	{
		/// <summary>
		/// Code-behind only loads the XAML; behaviour is in the view model.
		/// </summary>
		public Screen()
		{
			this.InitializeComponent();
		}
	}
}
