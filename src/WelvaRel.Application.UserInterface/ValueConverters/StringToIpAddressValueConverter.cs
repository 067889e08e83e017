/*
 * Binding converter between dotted text and IPv4 addresses. Convert accepts only text with four
 * parts that each parse as a byte and builds an IPAddress from those bytes; any other input gives
 * null. ConvertBack turns an IPAddress back into text and anything else into null.
 */
using System;
using System.Net;
using System.Windows.Data;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    [ValueConversion(typeof(String), typeof(IPAddress))]
    public class StringToIpAddressValueConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is String)
            {
                String[] numbers = (value as String).Split('.');
                // Only a string with exactly four dot-separated byte values is converted. Anything
                // else returns null.
                if (numbers.Length == 4)
                {
                    Byte[] bytes = new Byte[4];

                    for (Int32 i = 0; i < 4; i++)
                    {
                        Byte b;
                        if (Byte.TryParse(numbers[i], out b))
                        {
                            bytes[i] = b;
                        }
                        else
                        {
                            return null;
                        }
                    }

                    return new IPAddress(bytes);
                }
            }

            //the value is not an acceptable format, so return null
            return null;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is IPAddress)
            {
                // For an address built by Convert this gives back dotted four-part text, for
                // example 10.0.0.1.
                return (value as IPAddress).ToString();
            }

            return null;
        }
    }
}
