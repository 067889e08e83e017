/*
 * A Button that holds an image source and copies its pressed state into a dependency property of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WelvaRel.Application.UserInterface.CustomControls
{
    public class ImageButton : Button
    {
        public static readonly DependencyProperty ImagePathProperty = DependencyProperty.Register(
            "ImagePath", typeof (ImageSource), typeof (ImageButton), new PropertyMetadata(default(ImageSource)));

        public ImageSource ImagePath
        {
            get { return (ImageSource) GetValue(ImagePathProperty); }
            set { SetValue(ImagePathProperty, value); }
        }

        /// <summary>
        /// Mirrors IsPressed, which a Button exposes with only a protected setter, so templates and
        /// bindings get a plain settable bool. OnIsPressedChanged keeps it in step.
        /// </summary>
        public static readonly DependencyProperty IsButtonPressedProperty =
           DependencyProperty.Register("IsButtonPressed", typeof(bool), typeof(ImageButton), new PropertyMetadata(default(bool)));

        public bool IsButtonPressed
        {
            get { return (bool)GetValue(IsButtonPressedProperty); }
            set { SetValue(IsButtonPressedProperty, value); }
        }

        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            // The base call runs first, and then the new pressed value is copied across on each
            // change.
            IsButtonPressed = (bool)e.NewValue;
        }
    }
}
