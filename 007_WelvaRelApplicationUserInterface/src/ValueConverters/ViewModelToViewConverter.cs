using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using WelvaRel.Application.UserInterface.Windows;
using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    /// <summary>
    /// Finds the screen already created for a view model, rather than creating a new one.
    /// </summary>
    [ValueConversion(typeof(IViewModel), typeof(UserControl))]
    public class ViewModelToViewConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (ScreenManager.Screens == null)
            {
                return null;
            }

            // Matches by reference on DataContext. Returns null when no screen is bound to this
            // view model.
            return ScreenManager.Screens.FirstOrDefault(s => s.DataContext == value);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
