using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Alarm operations on the controller, plus registration of callbacks for raised and cleared
/// alarms.
/// </summary>
public interface IAlarmManager
{
  
  /// <summary> Clear all alarms.
///
/// </summary>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">on error.
/// </exception>
  void ClearAllAlarms();

  /// <summary> Return the alarm stack for the controller.
///
/// The returned array of error types and messages make up the current alarm queue on the binary side of the system.
/// </summary>
///
/// <returns> 
/// Alarm[] - an array of current alarms stored on the binary side of the controller
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">on error.
/// </exception>
///
/// <since>3.1.0.6</since>
Alarm[] GetAlarms();
  
  /// <summary> Reset the system error, motor drive alarm, and reconnect the device.
///
/// </summary>
/// <returns> 
/// void.
/// </returns>
void ResetServoNet();
  
/// <summary>
/// Subscribes to raised alarms; each call to the Add method should be paired with the Remove method
/// for the same handler.
/// </summary>
void AddAlarmHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<Alarm>.EventOccurred	handler);
  
void RemoveAlarmHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<Alarm>.EventOccurred	handler);
  
/// <summary>
/// Subscribes to alarm-cleared notices, which use a separate event type from raised alarms.
/// </summary>
void AddAlarmClearedHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AlarmCleared>.EventOccurred	handler);
  
void RemoveAlarmClearedHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AlarmCleared>.EventOccurred	handler);
  
}
}
