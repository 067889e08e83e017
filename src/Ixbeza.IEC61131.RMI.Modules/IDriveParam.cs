using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Applies and verifies drive parameters; the plural methods take parallel axis and file-name
/// arrays, and permanent writes go to non-volatile drive memory.
/// </summary>
public interface IDriveParam
{
  
  /// <summary> Apply drive parameters.
///
/// This API applies default drive parameter for the controller on the drive in one time.
/// The default drive parameters are read from config files (specific config files, i.e. DrivePrmSetupInformationS1_Axis.cfg and default drive parameters.cfg) within /us/system/config/&lt;version&gt; directory and applies to specified axis.
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <param name="permanent"> [bool] - set the drive parameter in nonvolatile memory </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.60, 2.3.2.14</since>
void ApplyDefaultParams( string axis, bool permanent);
  
  /// <summary> Verify drive parameters.
///
/// This API verifies default drive parameter for the controller.
/// The default drive parameters are read from config files (specific config files, i.e. DrivePrmSetupInformationS1_Axis.cfg and default drive parameters.cfg) within /us/system/config/&lt;version&gt; directory and verifies the specified axis.
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <returns> 
/// bool - true the drive and system parameters match and false parameters do not match.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.60, 2.3.2.14</since>
bool VerifyDefaultParams( string axis);
  
  /// <summary> Apply drive parameters that are written in a file.
///
/// This API applies drive parameters of a specified axis from custom motor config file that is specific for different robot configurations.
/// This version supports simplest version of the API and it reads the file only from /ram/system/config/&lt;version&gt; directory.
/// Later or new version of the API will support enhanced Path version.
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <param name="paramFileName"> [string] - parameter file name </param>
/// <param name="permanent"> [bool] - set the drive parameter in nonvolatile memory </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.60, 2.3.2.14</since>
void ApplyParamFile( string axis, string paramFileName, bool permanent);
  
  /// <summary> Verify drive parameters that are written in a file.
///
/// This API verifies drive parameters of a specified axis from custom parameter config file that is specific for different robot configurations.
/// This version supports simplest version of the API and it reads the file only from /ram/system/config/&lt;version&gt; directory.
/// Later or new version of the API will support enhanced Path version.
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <param name="paramFileName"> [string] - parameter file name </param>
/// <returns> 
/// bool - true the drive and system parameters match and false parameters do not match.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.60, 2.3.2.14</since>
bool VerifyParamFile( string axis, string paramFileName);
  
  /// <summary> Get currently applied drive parameters and save that in a file.
///
/// </summary>
///
/// <param name="axis"> [string] - axis name </param>
/// <param name="paramFileName"> [string] - parameter file name </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.1.60, 2.3.2.14</since>
void CreateCurrentParamFile( string axis, string paramFileName);
  
  /// <summary> Get currently applied all drive parameters and save that in a file.
///
/// </summary>
///
/// <param name="axis"> [string[]] axis names </param>
/// <param name="paramFileName"> [string[]] - parameter file name </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.2.20</since>
void CreateCurrentParamFiles( string[] axis, string[] 	paramFileName);
  
  /// <summary> Apply the drive parameters that are written in a file.
///
/// </summary>
///
/// <param name="axis"> [string[] - axis names </param>
/// <param name="paramFileName"> [string[] - parameter file name </param>
/// <param name="permanent"> [bool] - set the drive parameter in nonvolatile memory </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.2.20</since>
void ApplyParamFiles( string[] axis, string[] 	paramFileName, bool permanent);
  
  /// <summary> Verify drive parameters that are written in a file.
///
/// </summary>
///
/// <param name="axis"> [string[]] - axis names </param>
/// <param name="paramFileName"> [string[]] - parameter file name </param>
/// <returns> 
/// bool - true the drive and system parameters match and false parameters do not match.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
///
/// <since>2.3.2.20</since>
bool[] VerifyParamFiles( string[] axis, string[] 	paramFileName);
  
}
}
