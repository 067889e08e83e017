using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Axis-group motion control and queries, mostly keyed by group name; Hold and Pause act on the
/// running segment and Resume continues it.
/// </summary>
public interface IAxisGroup
{
  
  /// <summary> Return the axes contained within a requested axis group.
///
/// </summary>
///
/// <param name="groupName"> [string] - name of an axis group </param>
/// <param name="axisName"> [string[]] - axes contained within a requested axis group</param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.60, 2.3.2.14</since>
void GetAxesInGroup( string groupName,out  string[] axisName);
  
  /// <summary> Return the axis group frame information.
///
/// </summary>
///
/// <param name="groupName"> [string] - name of an axis group </param>
/// <param name="frame">[AxisGroupFrameInfo[]] - {groupMask, role, axes}.<br/>
/// 
/// groupMask - [UInt64] - index value from MotionGroup array<br/>
/// 
/// role - [Int32] - {UNSET NOT_USED CARTESIAN SCARA PROSE}<br/>
/// 
/// axes - [string[]] - axis names for all axes associated with the group
/// </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.60, 2.3.2.14</since>
void GetFrameInfo( string groupName,out AxisGroupFrameInfo[]	frame);
  
  /// <summary> Returns motion feedback data packet for an axis group.
///
/// </summary>
///
/// <param name="axisGroup"> [string] - name of an axis group </param>
/// <param name="data">[FeedbackData[]] - {axis_name pulses velocity}<br/>
/// 
/// axis_name - [string] - axis name<br/>
/// 
/// pulses - [double] - joint position(s)<br/>
/// 
/// velocity - [double] - joint velocity(s)
/// </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>1.0.9.27</since>
void GetFeedbackData( string axisGroup,out AxisGroupData[]	data);
  
  /// <summary> Abort all motion for an axis group.
///
/// </summary>
///
/// <param name="axisGroup"> [string] - name of the axis group </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// <para><emphasis>NOTE:</emphasis> The motors will be set to a free state in which the brake gets enabled but
/// they will otherwise free wheel.</para>
/// </exception>
///
/// <since>2.3.1.63, 2.3.3.14</since>
void Abort( string axisGroup);
  
  /// <summary> Hold the current move for an axis group.
///
/// This API should not be confused with ’Hold’ motion type. This API provides the
/// interface for software to hold the currently executing
/// motion segment, while ’Hold’ API is an instruction contained within the move packet that causes the robot to
/// hold at that point in the path of motion.
/// </summary>
///
/// <param name="axisGroup"> [string] - name of the axis group </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>1.0.9.17</since>
void Hold( string axisGroup);
  
  /// <summary> Pauses the current move for an axis group through a controlled stop.
///
/// This API should not be confused with ’Pause’ move type. This API provides the interface for the software to
/// pause the currently executing motion segment, while Pause API is an instruction contained within the move
/// packet that causes the robot to pause at that point in the path of motion.
/// </summary>
///
/// <param name="axisGroup"> [string] - name of the axis group </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>1.0.9.27</since>
void Pause( string axisGroup);
  
  /// <summary> Resume execution of a motion segment previously interrupted by a hold() or pause().
///
/// </summary>
///
/// <param name="axisGroup"> [string] - name of the axis group </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>1.0.9.17</since>
void Resume( string axisGroup);
  
  /// <summary> Resume playing motion from a previously paused motion.
///
/// </summary>
///
/// <param name="axisGroup"> [string] - name of the axis group </param>
/// <param name="n"> [Int32] - number of buffers to move. </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void PlayMoves( string axisGroup, int n);
  
  /// <summary> Return the information about the motion segment.
///
/// </summary>
///
/// <param name="axisGroup"> [string] - name of the axis group</param>
/// <param name="segID"> [UInt64] - segment ID </param>
///
/// <param name="segInfo">
/// [SegmentInfo] - information about the segment<br/>
/// state - SegState.UNSET | SegState.PENDING | SegState.PROCESSING | SegState.COMPLETED
/// </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void GetSegmentInfo( string axisGroup, ulong	segID,out  SegmentInfo	segInfo );
  
  /// <summary> Return the information about the motion segment being processed.
///
/// </summary>
///
/// <param name="axisGroup"> [string] - name of the axis group </param>
///
/// <param name="segInfo">
/// [SegmentInfo] - information about the segment<br/>
/// state - SegState.UNSET | SegState.PENDING | SegState.PROCESSING | SegState.COMPLETED
/// </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void GetCurrentSegmentInfo( string axisGroup, out SegmentInfo	segInfo);
  
  /// <summary> Return the information about the motion segments for an axis group (up to 10 motion segments).
///
/// <para><emphasis>NOTE:</emphasis> Buffered vs encoded motion buffers return different amounts of data.
/// GetAllSegmentInfo will return the number of segments currently in the queue up to MAX_BUFFER_SIZE.</para>
///
/// </summary>
///
/// <param name="axisGroup"> [string] - name of the axis group </param>
///
/// <param name="segInfo"> [SegmentInfo[]] - {id state} information about the segment<br/>
/// 
/// id - [UInt64] - segment id<br/>
/// 
/// state - [int] - SegState.UNSET | SegState.PENDING | SegState.PROCESSING | SegState.COMPLETED
/// </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void GetAllSegmentInfo( string axisGroup, out SegmentInfo[] segInfo);
  
  /// <summary> Return the number of motion segments for an axis group being processed or waiting in the motion queue.
///
/// </summary>
///
/// <param name="axisGroup"> [string] - name of the axis group </param>
/// <returns> 
/// int number of motion segments
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.2.5 and 2.4.0.7</since>
int GetQueueSize( string axisGroup);
  
  /// <summary> Return the command state information for an axis group.
///
/// </summary>
///
/// <param name="groupName"> [string] - name of the axis group </param>
/// <param name="pos"> [double[]] - axis positions </param>
/// <param name="vel"> [double[]] - axis velocities </param>
/// <param name="trq"> [double[]] - axis torques </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>3.8.4.3</since>
void GetCommandState( string groupName, out double[] pos, out double[] vel, out double[] trq);
  
  /// <summary> Return the feedback state information for an axis group.
///
/// </summary>
///
/// <param name="groupName"> [string] - name of the axis group </param>
/// <param name="pos"> [double[]] - axis positions </param>
/// <param name="vel"> [double[]] - axis velocities </param>
/// <param name="trq"> [double[]] - axis torques </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>3.8.4.3</since>
void GetFeedbackState( string groupName, out double[] pos, out double[] vel, out double[] trq);
  
  /// <summary> Return the status for an axis group.
///
/// </summary>
///
/// <param name="groupName"> [string] - name of an axis group </param>
/// <returns> 
/// GroupStatus - homed, inMotion, holding, paused, estopped and moveEnabled status for the group
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>3.8.4.3</since>
GroupStatus GetGroupStatus( string groupName);
  
  /// <summary> Set a feed override to a requested axis group.
///
/// </summary>
///
/// <param name="groupName"> [string] - name of an axis group</param>
/// <param name="over_ride"> [double] - percentage for feed override </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void SetFeedOverride( string groupName, double over_ride);
  
  /// <summary> Return the percentage of a feed override for a requested axis group.
///
/// </summary>
///
/// <param name="groupName"> [string] - name of an axis group </param>
/// <returns> 
/// double - the percentage of a feed override
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
double GetFeedOverride( string groupName);
  
  /// <summary> Enable a single step mode for a requested axis group.
///
/// </summary>
///
/// <param name="groupName"> [string] - name of an axis group </param>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> - RMIError.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void EnableSingleStepMode( string groupName);
  
  /// <summary> Disable a single step mode for a requested axis group.
///
/// </summary>
///
/// <param name="groupName"> [string] - name of an axis group </param>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> RMIError.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void DisableSingleStepMode( string groupName);
  
/// <summary>
/// Segment events are subscribed per axis group and can be used to follow the segment IDs returned
/// by the move calls.
/// </summary>
void AddSegmentEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<SegmentEvent>.EventOccurred	handler,string axisGroup);
  
void RemoveSegmentEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<SegmentEvent>.EventOccurred	handler,string axisGroup);
  
/// <summary>
/// Group data events are subscribed per axis group, and Remove must match on both handler and
/// group.
/// </summary>
void AddAxisGroupDataEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AxisGroupDataEvent>.EventOccurred	handler,string axisGroup);
  
void RemoveAxisGroupDataEventHandler( Ixbeza.IEC61131.RMI.Util.Subscriber<AxisGroupDataEvent>.EventOccurred	handler,string axisGroup);
  
}
}
