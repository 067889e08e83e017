using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Per-axis operations; the methods that take an axes string accept a comma-separated list, while
/// the others take one axis name.
/// </summary>
public interface IAxis
{
  
  /// <summary> Clear alarm for a requested axis.
///
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void ClearAlarm( string axis);
  
  /// <summary> Request a list of properties (by feature) that are supported on a requested axis.
///
/// </summary>
///
/// <param name="axis">[string] - axis name</param>
/// <param name="feature">[string] - axis feature name</param>
/// <param name="propertyName">[string[]] - list of properties</param>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void GetPropertyList( string axis, string feature,out  string[] propertyName);
  
  /// <summary> Request an axis property.
///
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <param name="feature"> [string] - axis feature name </param>
/// <param name="propertyName">[string] - property</param>
/// <returns> 
/// Property - axis property
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
Property GetProperty( string axis, string feature, string propertyName);
  
  /// <summary> Set an axis property.
///
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <param name="feature"> [string] - axis feature name </param>
/// <param name="propertyName">[string] - property</param>
/// <param name="property">[Property] - axis property value</param>
/// <param name="permanent"> [bool] - set the property in non-volatile memory </param>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void SetProperty( string axis, string feature, string propertyName, Property property, bool permanent);
  
  /// <summary> Return the axis data information for a requested axis.
///
/// </summary>
///
/// <param name="axis"> [string] - name of the axis to get data from </param>
/// <returns> 
/// AxisData - The requested axis data
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
AxisData GetData( string axis);
  
  /// <summary> Return the axis status information for a requested axis.
///
/// </summary>
///
/// <param name="axis"> [string] - name of the axis to get data from </param>
/// <returns> 
/// AxisStatus - axis status
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
AxisStatus GetAxisStatus( string axis);
  
  /// <summary> Read a parameter value from an axis drive.
///
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <param name="paramID"> [UInt64] - parameter id </param>
/// <param name="paramSize"> [Int32] - parameter size in bytes </param>
/// <returns> 
/// ulong - Parameter value read from drive
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
ulong ReadDriveParam( string axis, ulong paramID, int paramSize);
  
  /// <summary> Write a parameter value to an axis drive.
///
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <param name="paramID"> [UInt64] - parameter id </param>
/// <param name="paramSize"> [int] - parameter size in bytes </param>
/// <param name="paramVal"> [ulong] - parameter value </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
void WriteDriveParam( string axis, ulong paramID, int paramSize, ulong paramVal);
  
  /// <summary> Write a parameter value to an axis drive's permanent memory.
///
/// Note: This should only be used when needing to write directly to permanent drive memory. Parameters that
/// affect drive motor heat dissipation calculation should not use this API; Instead writePermanentDriveParam()
/// should be used instead.
///
/// For drives that support macro size register values greater than 16 bits, this API is limited to 16 bits.
///
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <param name="paramID"> [UInt64] - parameter id </param>
/// <param name="paramSize"> [Int32] - parameter size in bytes </param>
/// <param name="paramVal"> [ulong] - parameter value </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
void WritePermanentDriveParam( string axis, ulong paramID, int paramSize, ulong paramVal);
  
  /// <summary> Force an absolute encoder reset.
/// <para><emphasis>NOTE:</emphasis> Use caution when calling this API. Calling this API will clear the axis'
/// position information.</para>
///
/// </summary>
///
/// <param name="axis"> [string] - name of an axis </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>3.9.4.3</since>
void InitializeAbsEncoder( string axis);
  
  /// <summary> Enable the controller position loop for a list of axes.
///
/// Block comma separated axes string are allowed. Example: "Robot_1_S,Robot_1_L,Robot_1_U,Robot_1_R,Robot_1_B,Robot_1_T"
/// </summary>
///
/// <param name="axes"> [string] - axes to be enabled. “error[601105] [axes] Invalid axes list provided.” error
/// will be generated if the requested axes string does not meet the required format </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
void Enable( string axes);
  
  /// <summary> Disable the controller position loop for a list of axes.
///
/// Block comma separated axes string are allowed. Example: "Robot_1_S,Robot_1_L,Robot_1_U,Robot_1_R,Robot_1_B,Robot_1_T"
/// <para><emphasis>NOTE:</emphasis> The motors will
/// be set to a free state in which the brake is applied but they will otherwise free wheel. To stop the
/// motors, without dropping torque, use the stop API.</para>
/// </summary>
///
/// <param name="axes"> [string] - axes to be disabled. “error[601105] [axes] Invalid axes list provided.” error will
/// be generated if the requested axes string does not meet the required format </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
void Disable( string axes);
  
  /// <summary> Define a new zero position for the motors in the user coordinate.
/// 
/// This only can be performed while the robot is stopped and not in an error state.
/// 
/// Block comma separated axes string are allowed. Example: "Robot_1_S,Robot_1_L,Robot_1_U,Robot_1_R,Robot_1_B,Robot_1_T"
/// </summary>
///
/// <param name="axes"> [string] - axes to set the zero position </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
void SetZeroPos( string axes);
  
  /// <summary> Return unit conversion between engineering units and motor feedback counts.
///
/// </summary>
///
/// <param name="axis"> [string] - name of an axis </param>
/// <param name="type"> [short] - motor feedback type (feedback position, feedback velocity, command position, command
/// velocity) </param>
/// <returns> 
/// UnitConversion - scale and offset for unit conversion
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.76</since>
UnitConversion GetUnitConversion( string axis, short type);
  
  /// <summary> Set unit conversion between engineering units and motor feedback counts.
///
/// </summary>
///
/// <param name="axis"> [string] - name of an axis </param>
/// <param name="type"> [short] - motor feedback type (feedback position, feedback velocity, command position, command
/// velocity) </param>
/// <param name="settings"> [UnitConversion] - [scale offset] for unit conversion
/// 
/// scale - [double] - encoder count over a specific unit output </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.76</since>
void SetUnitConversion( string axis, short type, UnitConversion	settings);
  
  /// <summary> Return the software axis limits for a specified axis.
///
/// </summary>
///
/// <param name="axis"> [string] - name of an axis </param>
/// <param name="type"> [short] - axis type (position, velocity, acceleration) </param>
/// <returns> 
/// Constraint - Axis limits [positive, negative, enabled]
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.76</since>
Constraint GetLimits( string axis, short type);
  
  /// <summary> Set software axis limits for a specified axis.
///
/// </summary>
///
/// <param name="axis"> [string] - name of an axis </param>
/// <param name="type"> [short] - axis type (position, velocity, acceleration) </param>
/// <param name="constraint"> [Constraint] - Software limit at which axis will stop [positive, negative, enabled]
/// 
/// positive - [double] - positive axis limit
/// 
/// negative - [double] - negative axis limit
/// 
/// enabled - [bool] - enable axis limits (enabled by controller default) </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.76</since>
void SetLimits( string axis, short type, Constraint	constraint);
  
  /// <summary> Return axis machine cycle.
///
/// </summary>
///
/// <param name="axis"> [string] - name of an axis </param>
/// <returns> 
/// Constraint - Axis cycle [positive, negative, enabled] </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.88 (Build 2.3.2)</since>
Constraint GetMachineCycle( string axis);
  
  /// <summary> Set axis machine cycle.
///
/// </summary>
///
/// <param name="axis"> [string] - name of an axis </param>
/// <param name="range"> [Constraint] - Axis cycle [positive, negative, enabled]
/// 
/// positive - [double] - positive value of axis range
/// 
/// negative - [double] - negative value of axis range
/// 
/// enabled - [bool] - enable axis cycle </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.88 (Build 2.3.2)</since>
void SetMachineCycle( string axis, Constraint	range);
  
/// <summary>
/// Data events are subscribed per axis name.
/// </summary>
void AddAxisDataEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AxisDataEvent>.EventOccurred	handler,string axisName);
  
void RemoveAxisDataEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AxisDataEvent>.EventOccurred	handler,string axisName);
  
/// <summary>
/// The AxisStatus mask chooses which status flags are of interest; Remove must pass the same
/// handler, axis name and mask.
/// </summary>
void AddAxisStatusEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AxisStatusEvent>.EventOccurred	handler,string axisName,AxisStatus mask);
  
void RemoveAxisStatusEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AxisStatusEvent>.EventOccurred	handler,string axisName,AxisStatus mask);
  
}
}
