using System;
using System.Windows.Data;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    /// <summary>
    /// Returns visibility value based on supplied property values.
    /// </summary>
    public class ControllerAndVoltageTypeToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object[] constants;
            // Throws NullReferenceException if no ConverterParameter is given.
            if (parameter.GetType().IsArray)
            {
                // The cast needs an object array; a typed array such as string[] makes it fail.
                constants = (object[])parameter;
            }
            else
            {
                throw new Exception(@"ConverterParameter is not an Array");
            }

            int numberOfValues = values.Length;

            // Parameter length should be: number entries + 2 ^ number entries
            // Examples:
            // 2 entries + (2^2) = 6
            // 3 entries + (2^3) = 11
            int expectedLength = numberOfValues + (int)(System.Math.Pow(2, numberOfValues));

            /* There is a possibility that an appropriate "target" value -
             * a value returned when all values match their constant - was
             * not supplied in the Parameter array; therefore, when handling
             * comparisons, this fact needs to be taken into account when
             * validating expected and actual array lengths.
             *      Example: If a condition of
             *      VoltageType = HV_Type && ControllerType = YasnacReal
             *      
             * The parameter set might be ordered like this:
             * 0 = VoltageType HV_Type
             * 1 = VoltageType LV_Type
             * 2 = ControllerType YasnacReal
             * 3 = ControllerType Cex
             * 4 = True
             * 5 = False
             * 6 = False
             * 7 = False
             * 8 = False
             * 9 = False
             * 10 = X
             * 11 = False
             * 12 = False
             * 13 = False
             * 14 = False
             * 15 = False
             * 
             * In this case, the number of parameters "provided" != expectedLength
             * In order to compare when these values do not match, we need to
             * check that there are 2 additional parameters:
             *      * Returned value when matching entries
             *      * Returned value when not matching entries
             */
            int expectedLengthScenario2 = numberOfValues + 2;

            // Only the full table or the short two-result form is accepted; any other length
            // throws.
            if ((constants.Length != expectedLength) &&
                (constants.Length != expectedLengthScenario2))
            {
                throw new Exception(string.Format("Expected parameter length: {0}\r\n Actual parameter length: {1}",
                    expectedLength, constants.Length));
            }

            /* Compare each entry and record the outcome
             * 
             * In normal circumstances, this will look like:
             * Example From Above:
             * false, false
             * 
             * In some circumstances, additional values may be in the
             * parameter array and therfore returned array may look like this:
             * true, false
             */

            bool[] comparisons = new bool[numberOfValues];

            // A null or a type mismatch leaves the comparison false, counting as not matching.
            for (int i = 0; i < numberOfValues; i++)
            {
                // Ignore nulls
                if (((values[i] != null && constants[i] != null)) &&
                    (values[i].GetType() == constants[i].GetType()))
                {
                    comparisons[i] = values[i].Equals(constants[i]);
                }
            }

            /* Calculate the position in the parameter array used to
             * determine the "return value"
             */
            int returnedArrayIndex = 0;
            for (int i = 0; i < numberOfValues; i++)
            {
                if (!comparisons[i])
                {
                    // Each mismatch sets one bit, the first value being the highest. With 2
                    // values, first matches and second does not: index 1; both mismatch: 2 + 1 =
                    // 3.
                    returnedArrayIndex = returnedArrayIndex + (((int)System.Math.Pow(2, (numberOfValues - i)) / 2));
                }
            }

            /* If using second type of parameter list and we have a non
             * target value, return the non target value
             * 
             * Reminder:
             * "....handling comparisons, this fact needs to be taken into
             * account when validating expected and actual array lengths."
             * The target condition is not specified within the parameter
             * array, therefore indexing must be adjusted.
             */
            if ((constants.Length == expectedLengthScenario2) && (returnedArrayIndex > 0))
            {
                // Short form: any mismatch returns the second result entry, which holds the
                // non-matching value.
                return constants[numberOfValues + 1];
            }

            // Return correct visibility value
            return constants[numberOfValues + returnedArrayIndex];
        }

        /// <summary>
        /// Not used
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Visibility cannot be mapped back to the source values.
            throw new NotSupportedException();
        }
    }
}
