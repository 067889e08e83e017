/*
 * Maps a connection status to a background brush. Active, established and integrity-check states
 * give green, the two not-connected states give red, and requested and synchronizing states give
 * gold. Any other status, or a value that is not a ConnectionStatuses, gives Transparent.
 * Conversion runs one way only.
 */
using WelvaRel.IndexerCommunication;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    [ValueConversion(typeof(ConnectionStatuses), typeof(Brush))]
    public class ConnectionStatusToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type test keeps a null or other-typed binding value away from the cast below, so
            // such values fall through to Transparent.
            if (value is ConnectionStatuses)
            {
                switch ((ConnectionStatuses)value)
                {
                    case ConnectionStatuses.CommunicationAcitve:
                    case ConnectionStatuses.ConnectionEstablished:
                    case ConnectionStatuses.TransmissionEstablished:
                    case ConnectionStatuses.CheckCommunicationConnectionIntegrity:
                        return Brushes.Green;
                    case ConnectionStatuses.NotConnected:
                    case ConnectionStatuses.CheckCommunicationNotConnected:
                        return Brushes.Red;
                    case ConnectionStatuses.ConnectionRequested:
                    case ConnectionStatuses.TranmissionRequested:
                    case ConnectionStatuses.CheckCommunicationSynchronizing:
                        return Brushes.Gold;
                }
            }

            // Reached for any status not named in the switch, so such a status gets no visible
            // colour.
            return Brushes.Transparent;
        }

        /// <summary>
        /// No reverse mapping exists; a brush is never turned back into a status.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
