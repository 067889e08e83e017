/*
 * Produces the localized state text for a project flag. When the flag is enabled, Falling, Rising
 * and Off map to their matching Text resource strings, and High is shown with the On string. A
 * disabled flag, a NoChange state, an unlisted state or a value that is not an IProjectFlag all
 * give an empty string.
 */
using WelvaRel.Application.Resources.Strings;
using System;
using System.Windows.Data;

namespace WelvaRel.Application.UserInterface.ValueConverters
{
    [ValueConversion(typeof(WelvaRel.ProjectInfo.StepInfo.IProjectFlag), typeof(string))]
    public class FlagToDisplayStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is WelvaRel.ProjectInfo.StepInfo.IProjectFlag)
            {
                // The as cast cannot give null here because the type test above has already
                // passed.
                WelvaRel.ProjectInfo.StepInfo.IProjectFlag projectFlag = value as WelvaRel.ProjectInfo.StepInfo.IProjectFlag;

                // A disabled flag skips the switch entirely, so its state is never shown.
                if (projectFlag.EnableFlag)
                {
                    switch (projectFlag.State)
                    {
                        case WelvaRel.ProjectInfo.StepInfo.FlagStates.Falling:
                            return Text.General_FlagStates_Falling;

                        case WelvaRel.ProjectInfo.StepInfo.FlagStates.Rising:
                            return Text.General_FlagStates_Rising;

                        case WelvaRel.ProjectInfo.StepInfo.FlagStates.Off:
                            return Text.General_FlagStates_Off;

                        case WelvaRel.ProjectInfo.StepInfo.FlagStates.High:
                            // The High state is displayed with the On string; no separate High
                            // text exists.
                            return Text.General_FlagStates_On;

                        case WelvaRel.ProjectInfo.StepInfo.FlagStates.NoChange:
                            // NoChange shows no text, the same result as a disabled flag.
                            return string.Empty;

                        default:
                            break;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Conversion is one way; display text is never parsed back into a flag.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
