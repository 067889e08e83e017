using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    /// <summary>
    /// Returns number of "item" in Items collection with appropriate
    /// "action number".
    /// </summary>
    public class EntryToRowNumberConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects values[0] as the entry and values[1] as the ListBox; fewer than two values
        /// throws IndexOutOfRangeException.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object item = values[0];

            if(item == null)
            {
                return null;
            }

            ListBox listBox = values[1] as ListBox;

            if (listBox == null)
            {
                return null;
            }

            int i = 0;
            foreach (object o in listBox.Items)
            {
                // The entry itself is matched, not an item whose text merely contains its text.
                if (Equals(o, item))
                {
                    // One-based row number.
                    i = listBox.Items.IndexOf(o) + 1;
                    break;
                }
            }

            // When no item matches, the number shown is 0.
            return string.Format("{0}.  {1}", i, item);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
