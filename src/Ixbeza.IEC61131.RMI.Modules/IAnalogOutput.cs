using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
  /// <summary> Control interface for analog output.
///
/// </summary>
///
/// 
/// 
public interface IAnalogOutput
{
  
  /// <summary> Return the analog output value for a requested id
///
/// </summary>
///
/// <param name="id"> [UInt64] - analog output id</param>
/// <returns> 
/// double - analog output value
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">on error.
/// </exception>
double ReadAnalogOutput( UInt64	id);
  
  /// <summary> Write the analog output value for a requested id
///
/// </summary>
///
/// <param name="id"> [UInt64] - analog output id</param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">on error.
/// </exception>
void WriteAnalogOutput( UInt64	id,double val);
  
/// <summary>
/// Output events are keyed by id, in the same way as analog input events.
/// </summary>
void AddAnalogOutputEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogOutputEvent>.EventOccurred	handler, ulong id);
  
void RemoveAnalogOutputEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogOutputEvent>.EventOccurred	handler, ulong id);
  
}
}
