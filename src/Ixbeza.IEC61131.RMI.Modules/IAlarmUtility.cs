using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Read-only alarm queries; the history and the current alarms come from different sides of the
/// controller, as the comments below state.
/// </summary>
public interface IAlarmUtility
{
  
  /// <summary> Return the alarm history.
///
/// The returned array of error types and messages makes up the full alarm history on the C#/Runtime side.
/// </summary>
///
/// <returns> 
/// AlarmRecord[] - array of AlarmRecord elements
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">on error.
/// </exception>
///
/// <since>3.1.0.16</since>
AlarmRecord[] GetAlarmHistory();
  
  /// <summary> Return the alarm history for a specified axis.
///
/// The returned array of error types and messages make up the full alarm history on the controller's C#/Runtime side.
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <returns> 
/// AlarmRecord[] - array of AlarmRecord elements
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
AlarmRecord[] GetAlarmHistory( string axis);
  
  /// <summary> Return a list of current alarms for a specified axis.
///
/// </summary>
///
/// <param name="axis"> [string] - name of an axis </param>
/// <returns> 
/// Alarm[] - an array of current alarms for a specified axis
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
Alarm[] GetAxisAlarms( string axis);
  
}
}
