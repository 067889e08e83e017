using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
  /// <summary> Control interface for analog input.
///
/// </summary>
///
/// 
/// 
public interface IAnalogInput
{
  
  /// <summary> Return the analog input value for a requested id
///
/// </summary>
///
/// <param name="id"> [UInt64] - analog input id </param>
/// <returns> 
/// double - analog input value
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">on error.
/// </exception>
double ReadAnalogInput( UInt64	id);
  
/// <summary>
/// Subscription is per analog input id, so the same handler can be added once for each id.
/// </summary>
void AddAnalogInputEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogInputEvent>.EventOccurred	handler,ulong id);
  
/// <summary>
/// Unsubscribe with the same handler and id that were used to subscribe.
/// </summary>
void RemoveAnalogInputEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogInputEvent>.EventOccurred	handler,ulong id);
  
}
}
