using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// File and directory operations relative to named controller directories; SetCurrentDir changes
/// the default for this connection only.
/// </summary>
public interface IConfigManager
{
  
  /// <summary> Write to the named file in the given directory.
///
/// </summary>
///
/// <param name="fileName">[string] configuration file name. </param>
///
/// <param name="directory">
/// [string] directory name to create the file in one of :
/// Directory.USER_FILES, Directory.DATA, Directory.JOBS,
/// Directory.MACROS, Directory.MEMOSW, Directory.CONFIG,
/// Directory.DEPOT</param>
///
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">invalid fileName or directory.
/// </exception>
///
void WriteFile( string fileName, string directory);
  
  /// <summary> Delete the given file in the given directory.
///
/// </summary>
///
/// <param name="fileName">[string] configuration file name. </param>
///
/// <param name="directory">
/// [string] directory in which the configuration file resides in one of :
/// Directory.USER_FILES, Directory.DATA, Directory.JOBS,
/// Directory.MACROS, Directory.MEMOSW, Directory.CONFIG,
/// Directory.DEPOT</param>
///
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> invalid fileName or directory.
/// </exception>
void DeleteFile( string fileName, string directory);
  
  /// <summary> Copy a file in one non-media directory to another non-media directory.
///
/// </summary>
///
/// <param name="fileName"> [string] configuration file name </param>
/// <param name="sourceDir">
/// [string] source directory where the file is located. </param>
/// <param name="destinationDir"> [string] destination directory for the file </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> invalid file name or directory.
/// </exception>
void CopyFile( string fileName, string sourceDir, string destinationDir);
  
  /// <summary> Create a new directory.
///
/// </summary>
///
/// <param name="directory">
/// [string] directory name to create the directory in, one of :
/// Directory.USER_FILES, Directory.DATA, Directory.JOBS,
/// Directory.MACROS, Directory.MEMOSW, Directory.CONFIG,
/// Directory.DEPOT
/// </param>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> invalid directory.
/// </exception>
void CreateDir( string directory);
  
  /// <summary> Delete the specified directory.
///
/// Only MEMOSW directory is allowed to be deleted up to the level 1 of the structure. (e.g. Memosw)
/// </summary>
///
/// <param name="directory">
/// [string] directory name.
/// </param>
///
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">path name is invalid.
/// </exception>
void DeleteDir( string directory);
  
  /// <summary> Check if the specified directory exists.
///
/// </summary>
///
/// <param name="directory">
/// [string] directory name.
/// </param>
///
/// <returns> 
/// boolean
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">path name is invalid.
/// </exception>
bool VerifyDir( string directory);
  
  /// <summary> Copy one directory to another.
///
/// First ensure the source directory is in non-media directory then copy the entire contents of the source directory
/// over to the destination directory.
/// </summary>
///
/// <param name="sourceDir"> [string] source directory to copy. </param>
/// <param name="destinationDir"> [string] destination directory to copy to. </param>
/// <returns> 
/// void.
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError">invalid directory specified.
/// </exception>
void CopyDir( string sourceDir, string destinationDir);
  
  /// <summary> Changes a current default directory for the connection.
///
/// </summary>
///
/// <param name="directory"> [string] directory to change the default directory to </param>
/// <returns> 
/// void
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"> if the directory name is invalid.
/// </exception>
void SetCurrentDir( string directory);
  
  /// <summary> Get current active default directory of the user.
///
/// </summary>
///
/// <returns> 
/// string containig the current default directory, one of :
/// Directory.USER_FILES, Directory.DATA, Directory.JOBS,
/// Directory.MACROS, Directory.MEMOSW, Directory.CONFIG,
/// Directory.DEPOT
/// </returns>
/// <exception cref="Ixbeza.IEC61131.RMI.Util.RMIError"></exception>
string GetCurrentDir();
  
  /// <summary> Get the default directory for the given connection.
/// 
/// </summary>
///
/// <returns> 
/// string containging the default directory for the connection.
/// </returns>
string GetDefaultDir();
  
}
}
