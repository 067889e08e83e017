using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Lists the axes and groups and changes grouping; GroupAxes needs a non-null array with at least
/// one axis name.
/// </summary>
public interface IAxisManager
{
  
  /// <summary> Return a list of axes.
///
/// </summary>
///
/// <param name="axisName"> [string[]] - axis names</param>
///
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>1.0.9.17</since>
void GetAxes(out  string[] axisName);
  
  /// <summary> Return a list of axis groups.
///
/// </summary>
///
/// <param name="groupName"> [string[]] - axis group names</param>
///
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void GetAxisGroups(out  string[] groupName);
  
  /// <summary> Group specified axes together.
///
/// When the axes are grouped, a value for instance MotionGroup.GROUP_1 for 'groupName' must be specified.
/// </summary>
///
/// <param name="axes"> [string[]] - axes names; In order to group axes names, 'axes' string array must at least contain one axis name
/// and 'axes' cannot be null. Otherwise error[4001] tag 'axes]' (AxesNotSpecified) will show.
/// When axis names are "" or an invalid value, error[601102] tag 'axis]' (RMIInvalidAxisName) will show. </param>
/// <param name="groupName"> [string] - group name </param>
///
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void GroupAxes( string[] axes, string groupName);
  
  /// <summary> Ungroup previously grouped axes.
///
/// A valid group name for 'groupName' must be specified. Otherwise error[625003] tag 'groupName]' (CncmdSelectWrongMachine) will show.
/// 
/// </summary>
///
/// <param name="groupName"> [string] - name of previously grouped axes </param>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.63, 2.3.2.14</since>
void UngroupAxes( string groupName);
  
  /// <summary> Return the maximum number of axes supported by the motion system.
///
/// </summary>
///
/// <returns> 
/// uint - maximum number of axes
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.72</since>
uint GetMaxAxisCount();
  
}
}
