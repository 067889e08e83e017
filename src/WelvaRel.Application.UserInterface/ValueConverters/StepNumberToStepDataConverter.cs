/*
 * Finds the step in a collection whose StepNumber matches a given number, for a multi-binding that
 * supplies the number first and the collection second, and gives null when there is no match.
 */
using GaltaLix.Threading;
using WelvaRel.ProjectInfo;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    [ValueConversion(typeof(int), typeof(IStepData))]
    public class StepNumberToStepDataConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The number must arrive boxed as a short; a boxed int fails this test and the result
            // is null.
            if (values[0] is short && values[1] is ThreadSafeObservableCollection<IStepData>)
            {
                var steps = (ThreadSafeObservableCollection<IStepData>) values[1];
                var stepNum = (short) values[0];
                // If several steps share the number, the first one in the collection wins.
                var step = steps.FirstOrDefault(s => s.StepNumber == stepNum);
                if (step != null)
                {
                    return step;
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Converting back always gives null.
            return null;
        }
    }
}
