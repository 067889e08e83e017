/*
 * Turns a connection status into an enabled flag. Only NotConnected and
 * CheckCommunicationNotConnected give true. Every connected, connecting or checking status gives
 * false, as does a null, a non-status value or an unlisted status, so a bound control stays
 * disabled whenever the status is unknown.
 */
using WelvaRel.IndexerCommunication;
using System;
using System.Windows.Data;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    [ValueConversion(typeof(ConnectionStatuses), typeof(bool))]
    public class ConnectionStatusToEnabledBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is ConnectionStatuses)
            {
                switch ((ConnectionStatuses)value)
                {
                    // While a connection is active, requested, established or being checked, the
                    // bound control is disabled.
                    case ConnectionStatuses.CommunicationAcitve:
                    case ConnectionStatuses.ConnectionRequested:
                    case ConnectionStatuses.ConnectionEstablished:
                    case ConnectionStatuses.TranmissionRequested:
                    case ConnectionStatuses.TransmissionEstablished:
                    case ConnectionStatuses.CheckCommunicationConnectionIntegrity:
                    case ConnectionStatuses.CheckCommunicationSynchronizing:
                        return false;
                    // Only these two states allow the control to be used.
                    case ConnectionStatuses.NotConnected:
                    case ConnectionStatuses.CheckCommunicationNotConnected:
                        return true;
                }
            }

            // Unrecognised input ends up here and gets false, the disabled state.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
