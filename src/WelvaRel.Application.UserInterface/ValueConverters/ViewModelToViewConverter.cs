/*
 * Converts a view model into the screen in ScreenManager.Screens whose DataContext is that object,
 * or into null. Before returning a found screen, it detaches the screen from the ContentControl
 * holding it. It then walks the screen's logical tree and makes bound content hosts left empty
 * re-read their bindings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WelvaRel.Application.UserInterface.Windows;
using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    [ValueConversion(typeof(IViewModel), typeof(UserControl))]
    public class ViewModelToViewConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (ScreenManager.Screens == null)
            {
                return null;
            }

            // DataContext and value are both typed as object, so == compares references and the
            // first screen holding this exact instance is chosen.
            var screen = ScreenManager.Screens.FirstOrDefault(s => s.DataContext == value);
            if (screen != null)
            {
                // A sub page shown by two pages (the reboot sub page) has one screen: it leaves the
                // host that showed it before, and that host takes it back when its page is shown.
                var host = screen.Parent as ContentControl;
                // SetCurrentValue clears the content without replacing the old host's binding,
                // which lets that host take the screen back later through the same binding.
                if (host != null)
                    host.SetCurrentValue(ContentControl.ContentProperty, null);
                RefreshEmptyHosts(screen);
            }
            return screen;
        }

        /// <summary>
        /// Recurses through logical children. A ContentControl with a Content binding but no
        /// content re-reads its binding and is not searched further; every other child is searched.
        /// </summary>
        private static void RefreshEmptyHosts(DependencyObject element)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
            {
                var host = child as ContentControl;
                var content = host == null ? null : BindingOperations.GetBindingExpression(host, ContentControl.ContentProperty);
                if (content != null && host.Content == null)
                    content.UpdateTarget();
                else
                    RefreshEmptyHosts(child);
            }
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
