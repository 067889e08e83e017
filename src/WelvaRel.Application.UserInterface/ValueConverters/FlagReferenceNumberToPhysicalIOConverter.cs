/*
 * Converts an integer flag reference number into a physical I/O label for display. Numbers 65 to
 * 72 give CN13 DI_00 to DI_07 and 73 to 80 give CN13 DO_00 to DO_07. Numbers 81 to 87 give CN1 SI0
 * to SI6 and 88 to 90 give CN1 SO1 to SO3, some with a bracketed suffix. Any other number, or a
 * value that is not a boxed int, gives an empty string.
 */
using System;
using System.Windows.Data;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    /// <summary>
    /// Returns physical I/O name based on a flag reference number value.
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class FlagReferenceNumberToPhysicalIOConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The pattern matches only a boxed int, so a long, short or numeric string bound here
            // falls through to the empty string rather than being converted.
            if (value is int)
            {
                switch ((int)value)
                {
                    case 65:
                        // Each label carries a trailing space that is part of the returned string
                        // and shows up in any comparison or concatenation with it.
                        return "CN13 DI_00 ";

                    case 66:
                        return "CN13 DI_01 ";

                    case 67:
                        return "CN13 DI_02 ";

                    case 68:
                        return "CN13 DI_03 ";

                    case 69:
                        return "CN13 DI_04 ";

                    case 70:
                        return "CN13 DI_05 ";

                    case 71:
                        return "CN13 DI_06 ";

                    case 72:
                        return "CN13 DI_07 ";

                    // Output numbering continues from the inputs, so DO_n sits at 73 + n; for
                    // example, DO_05 is 78.
                    case 73:
                        return "CN13 DO_00 ";

                    case 74:
                        return "CN13 DO_01 ";

                    case 75:
                        return "CN13 DO_02 ";

                    case 76:
                        return "CN13 DO_03 ";

                    case 77:
                        return "CN13 DO_04 ";

                    case 78:
                        return "CN13 DO_05 ";

                    case 79:
                        return "CN13 DO_06 ";

                    case 80:
                        return "CN13 DO_07 ";

                    case 81:
                        // Safety inputs start at 81, so SIn is at 81 + n, while outputs start at
                        // SO1, so SOn is at 87 + n; for example, SO2 is 89.
                        return "CN1 SI0 ";

                    case 82:
                        return "CN1 SI1 (P-OT) ";

                    case 83:
                        return "CN1 SI2 (N-OT) ";

                    case 84:
                        return "CN1 SI3 ";

                    case 85:
                        return "CN1 SI4 (Latch) ";

                    case 86:
                        return "CN1 SI5 ";

                    case 87:
                        return "CN1 SI6 ";

                    case 88:
                        return "CN1 SO1 (/BK) ";

                    case 89:
                        return "CN1 SO2 ";

                    case 90:
                        return "CN1 SO3 ";

                    default:
                        break;
                }
            }

            // Reached both for numbers outside 65 to 90 and for non-int values.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
