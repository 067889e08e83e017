using System;
using System.Windows.Data;
using System.Globalization;

namespace WelvaRel.Application.UserInterface.ValueConverters
{   
    /// <summary>
    /// This class converts between a range value between MIN - MAX
    /// </summary>
    /// <remarks> Note: ConvertBack should only be used for a TextBox that accepts ONLY a number, a converted string should NOT be returned</remarks>
    /// 
    [ValueConversion(typeof(int), typeof(int))]
    public class StepRangeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type t = value.GetType();
            if (value is short)
            {
                short v = (short)value;
                // Shorts from 1 to 200 pass through unchanged, and others are clamped, so -3 gives
                // 1 and 250 gives 200.
                if ((v > 0) && (v < 201))
                {
                    return value;
                }
                else if (v <= 0)
                {
                    return 1;
                }
                else if (v >= 200)
                {
                    return 200;
                }
            }

            // Any value that is not a short, including a boxed int, shows as 1.
            return 1;

        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                int step = 1;

                string temp = (string)value;
                // Text that fails to parse, including numbers beyond the int range such as
                // 9999999999, falls back to 1, not 200.
                if (Int32.TryParse(temp, out step))
                {
                    if ((step > 0) && (step < 201))
                    {
                        return step;
                    }
                    else if (step <= 0)
                    {
                        return 1;
                    }
                    else if (step >= 200)
                    {
                        return 200;
                    }
                }

                return 1;
            }

            return 1;
        }
    }
}
