/*
 * A user control whose only state is the brush for its indicator. The brush is a dependency
 * property that is null until a host sets it, and the constructor only loads the XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WelvaRel.Application.UserInterface.CustomControls
{
    /// <summary>
    /// Interaction logic for StatusIndicatorIcon.xaml
    /// </summary>
    public partial class StatusIndicatorIcon : UserControl
    {
        public static readonly DependencyProperty IndicatorColorProperty =
            DependencyProperty.Register("IndicatorColor", typeof (Brush), typeof (StatusIndicatorIcon), new PropertyMetadata(null));

        public Brush IndicatorColor
        {
            get { return (Brush) GetValue(IndicatorColorProperty); }
            set { SetValue(IndicatorColorProperty, value); }
        }
        public StatusIndicatorIcon()
        {
            InitializeComponent();
        }
    }
}
