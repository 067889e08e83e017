/*
 * Display converter that shows zero as a blank cell. Double, Int32 and UInt64 values are printed
 * in invariant culture unless they are zero. Any other input also gives an empty string, and
 * ConvertBack returns null.
 */
using System;
using System.Windows.Data;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
	[ValueConversion(typeof(Double), typeof(String))]
    public class TableIntegerToDisplayConverter : IValueConverter
    {
		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is Double)
			{
				// A double within 0.0001 of zero counts as zero, so 0.00005 shows blank and 0.0002
				// is printed. NaN also fails the test and shows blank.
				return !(Math.Abs((Double)value) >= .0001) ? string.Empty : ((Double)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			if (value is Int32)
			{
				return (Int32)value == 0 ? string.Empty : ((Int32)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

		    if (value is UInt64)
		    {
		        return (UInt64)value == 0 ? string.Empty : ((UInt64)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
		    }

			return string.Empty;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}
