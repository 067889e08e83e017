using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Transfers configuration and user files between this host and the controller; the string results
/// carry status text when they are not empty.
/// </summary>
public interface IConfigUtility
{
  
  /// <summary> Read from configuration file in the given directory.
///
/// </summary>
///
/// <param name="fileName"> [string] - configuration file name </param>
/// <param name="directory"> [string] - directory in which the configuration file resides </param>
/// <returns> 
/// string - Configuration file
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
string ReadConfigurationFile( string fileName, string directory);
  
  /// <summary> Read from the given file in the given directory.
///
/// </summary>
///
/// <param name="filePath"> [string] - configuration file path </param>
/// <param name="directory"> [string] - directory name to create the file in </param>
/// <returns> 
/// string - If nonempty, contains status corresponding to original requested action.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> if the file name is invalid
/// </exception>
string SendConfigurationFile( string filePath, string directory);
  
  /// <summary> Send a file from the controller to file system.
///
/// </summary>
///
/// <param name="fileName"> [string] - file name to be transferred </param>
/// <param name="directory"> [string] - directory to transfer file from </param>
/// <returns> 
/// string - If nonempty, contains status corresponding to original requested action.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
string ReadFileFromUserDirectory( string fileName, string directory);
  
  /// <summary> Send a file from the file system to the controller.
///
/// </summary>
///
/// <param name="filePath"> [string] - name and path of file to be transferred </param>
/// <param name="directory"> [string] - directory to send file to </param>
/// <returns> 
/// string - If nonempty, contains status corresponding to original requested action.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> on error.
/// </exception>
string SendFileToUserDirectory( string filePath, string directory);
  
}
}
