/*
 * A WPF user control that exposes an indicator brush and three text values (type, index and
 * detail) as dependency properties, so that styles, data bindings and its own markup can set them.
 * Every property starts as null until a value is assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WelvaRel.Application.UserInterface.CustomControls
{
    /// <summary>
    /// StatusIndicatorWithLabel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class StatusIndicatorWithLabel : UserControl
    {
        public StatusIndicatorWithLabel()
        {
            // Loads the control's compiled XAML, so the named elements in that markup exist only
            // after this call.
            InitializeComponent();
        }

        /// <summary>
        /// The default is null, so no brush is applied until a caller or a binding supplies one.
        /// </summary>
        public static readonly DependencyProperty IndicatorColorProperty =
            DependencyProperty.Register("IndicatorColor", typeof(Brush), typeof(StatusIndicatorWithLabel),
                new PropertyMetadata(null));

        public Brush IndicatorColor
        {
            get { return (Brush)GetValue(IndicatorColorProperty); }
            set { SetValue(IndicatorColorProperty, value); }
        }


        public static readonly DependencyProperty FlagTypeProperty =
            DependencyProperty.Register("FlagType", typeof(string), typeof(StatusIndicatorWithLabel), new PropertyMetadata(null));

        public string FlagType
        {
            get { return (string)GetValue(FlagTypeProperty); }
            set
            {
                // WPF bindings and styles call SetValue directly and skip this setter, so any
                // logic added here would not run for them.
                SetValue(FlagTypeProperty, value);
            }
        }

        public static readonly DependencyProperty FlagIndexProperty =
            DependencyProperty.Register("FlagIndex", typeof(string), typeof(StatusIndicatorWithLabel), new PropertyMetadata(null));

        public string FlagIndex
        {
            get { return (string)GetValue(FlagIndexProperty); }
            set
            {
                SetValue(FlagIndexProperty, value);
            }
        }

        public static readonly DependencyProperty FlagDetailProperty =
            DependencyProperty.Register("FlagDetail", typeof(string), typeof(StatusIndicatorWithLabel), new PropertyMetadata(null));

        public string FlagDetail
        {
            get { return (string)GetValue(FlagDetailProperty); }
            set { SetValue(FlagDetailProperty, value); }
        }

    }
}
