/*
 * Ties the inherited file-transfer overloads, which take a host address string, to one controller
 * connection: each public method formats connection_.IpAddress with ToString and forwards its file
 * name or path and directory to the matching base overload, returning that overload's string
 * result.
 */
using Ixbeza.IEC61131.RMI.Util;
using Ixbeza.IEC61131.RMI.HttpUtil;


namespace Ixbeza.IEC61131.RMI.Modules
{
public class ConfigUtility: UserFileUtility, IConfigUtility
{
   public ConfigUtility(Connection c)
   {
      connection_ = c;
   }
   protected Connection connection_;

   public string ReadConfigurationFile(string fileName, string directory)
   {
       // The address is read from the connection on every call, not captured at construction.
       return ReadConfigurationFile(connection_.IpAddress.ToString(), fileName, directory);
   }

   public string ReadFileFromUserDirectory(string fileName, string directory)
   {
       return ReadFileFromUserDirectory(connection_.IpAddress.ToString(), fileName, directory);
   }

   public string SendConfigurationFile(string filePath, string directory)
   {
      string response = null;
      // The base method fills in response through its out parameter.
      SendConfigurationFile(connection_.IpAddress.ToString(), filePath, directory, out response);
      return response;  
   }

   public string SendFileToUserDirectory(string filePath, string directory)
   {
      string response = null;
      // As in SendConfigurationFile, the string handed back is whatever the base method assigned
      // to its out parameter.
      SendFileToUserDirectory(connection_.IpAddress.ToString(), filePath,directory, out response);  
      return response;
   }
}
}
