/*
 * Multi-binding converter that returns true only when the first value is true and the second is
 * false; every other pair gives false.
 */
using System;
using System.Windows.Data;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    public class UseAbsoluteAndSingleTurnToEnableBooleanConvertor : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] and values[1] must both exist and be non-null, because Equals is called on
            // them. Boxed booleans compare by value, so (true, false) gives true and (true, true)
            // gives false.
            if (values[0].Equals(true) && values[1].Equals(false))
            {
                return true;
            }

            return false;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
