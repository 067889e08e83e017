/*
 * Picks a brush for a connection status from application resources. CommunicationAcitve gives the
 * "IxbezaBlueBrush" resource, and every other status or non-status value gives "GrayBrush". Both
 * lookups use Application.Current.FindResource, which throws when a key is not found, so both keys
 * must exist in the running application.
 */
using WelvaRel.IndexerCommunication;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    public class ConnectionStatusToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Gray is looked up before the type test so that a null or non-status value still
            // returns a brush.
            Brush brush = System.Windows.Application.Current.FindResource("GrayBrush") as Brush;

            if (value is ConnectionStatuses)
            {
                switch ((ConnectionStatuses)value)
                {
                    case ConnectionStatuses.CommunicationAcitve:
                        brush = System.Windows.Application.Current.FindResource("IxbezaBlueBrush") as Brush;
                        break;

                    default:
                        brush = System.Windows.Application.Current.FindResource("GrayBrush") as Brush;
                        break;
                }
            }

            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
