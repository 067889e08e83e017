using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Memory queries; note that GetTotalMemorySize is in kilobytes while the file system calls are in
/// bytes.
/// </summary>
public interface IDiagnostics
{
  
  /// <summary> Return the amount of memory left in the controller.
///
/// </summary>
///
/// <returns> 
/// ulong - number of bytes free
/// </returns>
/// <exception cref="RMIError"> on error.
/// </exception>
ulong GetBytesFree();
  
  /// <summary> Return the maximum block size of memory allocatable by the controller.
///
/// </summary>
///
/// <returns> 
/// ulong - maximum block size of memory allocatable by the controller
/// </returns>
/// <exception cref="RMIError">on error.
/// </exception>
ulong GetMaxBlockSize();
  
  /// <summary> Return a current total memory size.
///
/// </summary>
///
/// <returns> 
/// ulong - total memory in kilobytes
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.57</since>
ulong GetTotalMemorySize();
  
  /// <summary> Return a total memory size of specified file system.
///
/// </summary>
///
/// <param name="fsName"> [string] name of the file system </param>
/// <returns> 
/// ulong - Total memory of specified file system in bytes
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">if conditions such as nonexistent file system name etc.</exception>
///
/// <since>2.3.1.57</since>
ulong GetFSTotalMemory( string fsName);
  
  /// <summary> Return a currently unused amount memory size of specified file system.
///
/// </summary>
///
/// <param name="fsName"> [string] name of the file system </param>
/// <returns> 
/// ulong - Unused memory size of specified file system in bytes
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">if conditions such as nonexistent file system name etc.</exception>
///
/// <since>2.3.1.57</since>
ulong GetFSBytesFree( string fsName);
  
/// <summary>
/// Memory events carry bytesFree and maxBlockSize, the same values as GetBytesFree and
/// GetMaxBlockSize.
/// </summary>
void AddMemoryEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<MemoryEvent>.EventOccurred	handler);
  
void RemoveMemoryEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<MemoryEvent>.EventOccurred	handler);
  
}
}
