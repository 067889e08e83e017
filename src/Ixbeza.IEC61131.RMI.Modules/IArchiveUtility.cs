using System.Collections.Generic;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Archive and clean operations on the controller's user directory; install, clean and delete
/// change files on the target.
/// </summary>
public interface IArchiveUtility
{
  
  /// <summary> Archive the content of the /user directory to a *.tar file.
///
/// The following sub-directories and their contents are archived:
/// * jobs
/// * macros
/// * cfg
/// * data
/// * config
/// * ladder
/// * user_files
/// * mapp
///
/// NOTE: This only can be used for windows/linux/vxworks4 or greater build!
/// </summary>
///
/// <param name="filePath">[string] - The full path and file name of the new archive file that will be created</param>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> RMIError
/// </exception>
///
/// <since>2.3.1.82 (Build 2.4.0)</since>
void CreateArchive( string filePath);
  
  /// <summary> Install content into the /user directory from a *.tar file.
///
/// The directories within the archive are removed before the archive content is copied into the /user directory.
///
/// The following sub-directories and their content are archived:
/// * jobs
/// * macros
/// * cfg
/// * data
/// * config
/// * ladder
/// * user_files
/// * mapp
///
/// NOTE: This only can be used for windows/linux/vxworks4 or greater build!
/// </summary>
///
/// <param name="filePath"> Full path and file name of pre-exiting archive file </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> RMIError
/// </exception>
///
/// <since>2.3.1.82 (Build 2.4.0)</since>
void InstallArchive( string filePath);
  
  /// <summary> Add/replace content of /user directory from a *.tar file.
///
/// The content of the directories contained within the *.tar file are copied/replaced into /user.
///
/// The following are excluded from installation:
/// * User directories not contained in the archive
/// * alarm.log
/// * plc_main_cycletime.csv
///
/// NOTE: This only can be used for windows/linux/vxworks4 or greater build!
/// </summary>
///
/// <param name="filePath">[string] The full path and file name of the archive</param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> RMIError
/// </exception>
void InstallArchiveAddReplace( string filePath);
  
  /// <summary> Clean out the user directory.
///
/// Only the user directory subdirectories:
/// - user_files
/// - data
/// - config
/// - robot\{group}\cfg
/// - macro\{group}
/// - jobs
/// - ladder
/// - mapp
///
/// are cleared out. The directory and files in the cleaned directories exist after the clean operation.
///
/// Excluded directories (within each user subdirectory) are:
/// - sub directories (except for robot\{group}\cfg and macro\{group}\*)
/// - plc_rung_executiontime.csv
/// - plc_main_cycletime.csv
/// - AzisaRobot.dat
/// - Gp_fdo_num_allocation.dat
/// - MP_Keep_Memory.DAT
/// - LastKnowledge.CBK
///
/// NOTE: This only can be used for windows/linux/vxworks4 or greater build!
/// </summary>
///
/// <param name="userDirectoryPath"> [string] user directory path </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> RMIError
/// </exception>
///
/// <since>3.11.3.8, 3.10.3.11</since>
void CleanArchiveUserDirectory( string userDirectoryPath);
  
  /// <summary> Delete specified files within the user RAM disk directory.
///
/// NOTE: This only can be used for VxWorks 6 targets.
/// </summary>
///
/// <param name="userDirectoryPath"> [string] user RAM disk directory path </param>
/// <param name="fileNameList"> List of file names to delete.</param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> RMIError
/// </exception>
///
/// <since>3.11.3.8, 3.10.3.11</since>
void DeleteRamdiskUserFiles( string userDirectoryPath, List<string> fileNameList);
  
}
}
