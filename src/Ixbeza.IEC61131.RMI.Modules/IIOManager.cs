using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
  /// <summary> Request an assembled list of all the controller's I/O devices.
///
/// This list will include the names, types,  media types, and number of I/O bytes used by each device. This
/// command is useful for determining the type of inputs and outputs available for use, and determining diagnostics
/// that can be obtained for which I/O devices.
///
/// <para><emphasis>Example:</emphasis></para>
/// <para>[additionaldata]<br/>
/// &lt;device&gt;(InternalVirtualDevice1:internal:typeID=2003)(0:-1:-1:32:32:68:68)<br/>
/// (0:0:-1; 1:0:-1; 2:0:-1; 3:0:-1; 4:0:-1; 5:0:-1; 6:0:-1; 7:0:-1; 8:0:-1; 9:0:-1; A:0:-1; B:0:-1; C:0:-1; D:0:-1; E:0:-1; F:0:-1)
/// (0:32:-1)<br/>
/// &lt;/device&gt;<br/>
/// &lt;device&gt;(InternalVirtualDevice2:internal:typeID=2005)(1:-1:-1:32:32:32:32)<br/>
/// (0:0; 1:0; 2:0; 3:0; 4:0; 5:0; 6:0; 7:0; 8:0; 9:0; A:0; B:0; C:0; D:0; E:0; F:0)
/// (0:32)<br/>
/// &lt;/device&gt;<br/>
/// &lt;device&gt;(NXVRemoteIO1:fieldnet:typeID=64D7)(2:8:-1:2:16:2:16)<br/>
/// (0:16:13; 0:17:56)
/// (0:2)<br/>
/// &lt;/device&gt;<br/>
/// &lt;device&gt;(ETHERNET_IP_SCANNER_0:ethernetIP:typeID=0)(6:24:-1:20:16:0:0)<br/>
/// (0:20:0)
/// (0:0)<br/>
/// &lt;/device&gt;
/// [/additionaldata]</para>
/// Parsed vigorously there is enough information that an automated tool can perform a hardware scan and provide
/// a map between all known discrete I/O channels and their actual hardware locations. If the type ID of a particular
/// device can be mapped to a human-friendly device type name, then this command could be used to interactively
/// configure all the discrete I/O for a robot work cell. The current YRC1000 controller has no such device type
/// to name mapping function implemented and this tag merits review at a future time.
///
/// There are three parts to the device enumeration: the first parenthetical constitutes the instance identification, the
/// second parenthetical gives n-tuple describing the I/O size. The third parenthetical lists each of the bits
/// that are allocated by the configuration of the device.
///
/// <para>The first parenthetical consists of:<br/>
/// * The device instance which will be each of the 'n' in the I/O bit map<br/>
/// * The name of the device<br/>
/// * The fieldbus used<br/>
/// * An integer type ID<br/></para>
///
/// <para>The type field above is extended and constrained beyond the IECRuntime IODevice.type specification.
/// See the  <ins>typeID</ins> feature under ‘Device Types’ below.</para>
///
/// <para>The second parenthetical consists of a 6-tuple:<br/>
/// * Total I/O mode:  Declares whether a device has an input buffer only (0), output buffer only (1), both (2), or none (3)<br/>
/// * Total size of input buffer, in bytes (-1 in this field indicates no input buffer)<br/>
/// * Start location of input buffer for a device (-1 indicates no input buffer)<br/>
/// * Total size of output buffer, in bytes (-1 indicates no output buffer) ]<br/>
/// * Start location of output buffer for a device (-1 indicates no output buffer)<br/>
/// * Number of bits consumed by the device (specified by the user).</para>
///
/// <para>This third parenthetical consists of 0 to N triplets. Each triplet, separated by a semicolon, consists of:<br/>
/// * The byte offset of the bit in the i/o buffer (-1 indicates there is no buffer)<br/>
/// * The bit number within the input or output buffer (-1 indicates there is no buffer)<br/>
/// * For output bits, the coil number within a device.</para>
/// </summary>
public interface IIOManager
{
  
  /// <summary> Returns an assembled list of all the I/O devices on the controller.
///
/// IO:<br/>
/// * Device Name – Name of device as defined when the device was added in IO Manager<br/>
/// * Type - {GENERIC2, GENERIC4, GENERIC8, GENERIC16, GENERIC32, IGENERIC2, IGENERIC4, IGENERIC8,
/// IGENERIC16, IGENERIC32, OGENERIC2, OGENERIC4, OGENERIC8, OGENERIC16, OGENERIC32
/// UKNOWN: -1}<br/>
/// * Media Type - {IS, OS, IOS, IOS_LIST}<br/>
/// * Number of bytes is – Total size of the input buffer in bytes<br/>
/// * Number of bytes os – Total size of the output buffer in bytes<br/>
/// 
/// BitDescriptor<br/>
/// * Bit register number - Bit register number<br/>
/// * Bit number - Bit index within the register<br/>
/// * Coil number - Coil index within the register<br/>
/// </summary>
///
/// <returns> 
/// IODescriptor[] - io device list
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
IODescriptor[] GetIOList();
  
}
}
