using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.RMI.HttpUtil
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserFileUtility
    {
        string ReadConfigurationFile(String ipAddress, string fileName, String directory);
        string SendConfigurationFile(String ipAddress, String filePath, string directory);
        int ReadConfigurationFile(string ipAddress, string fileName, string directory, out string contents, out string error);
        int SendConfigurationFile(string ipAddress, String filePath, string directory, out string error);

        string ReadFileFromUserDirectory(String ipAddress, string fileName, String directory);
        string SendFileToUserDirectory(String ipAddress, String filePath, string directory);
        string SendFileToUserDirectory(String ipAddress, String filePath, string directory, string contentType);
        int ReadFileFromUserDirectory(string ipAddress, string fileName, string directory, out string contents, out string error);
        int SendFileToUserDirectory(String ipAddress, String filePath, string directory, out string error);
        int SendFileToUserDirectory(String ipAddress, String filePath, string directory, string contentType, out string error);
    }

    /// <summary>
    /// AutoDual exposes the class's own methods to COM callers as well as the dual interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class UserFileUtility : IUserFileUtility
    {
        // Directory where the user configuration directory files will be read
        private const String SETUP_CONFIGURATION_PATH_ = @"upload/config/setup/config.xml";

        // Format used to transmit a GET method to the controller
        private const String GET_URI_FORMAT_BASE_ = "http://{0}/{1}/{2}";

        // Format used to transmit a POST method to the controller
        private const String SET_URI_FORMAT_BASE_ = "http://{0}/{1}";

        // Used to upload a non-method file to the user directory
        private const String SET_URI_USER_DIRECTORY_FORMAT_BASE_ = "http://{0}/upload/{1}/";

        // Defines url structure used when reading files stored in the user directories
        private const String GET_USER_DIRECTORY_FORMAT_BASE_ = @"{0}";

        // Defines url structured used when reading config files
        private const String GET_DIRECTORY_FORMAT_BASE_ = @"configfiles/{0}";

        // Defines url structure used when sending a file that is not a method file
        private const String SET_DIRECTORY_FORMAT_BASE_ = @"{0}";

        // Used to validate file names prior to upload
        const string CONFIG_FILE_1_ = @"axis.xml";
        const string CONFIG_FILE_2_ = @"group.xml";
        const string CONFIG_FILE_3_ = @"hardware.xml";
        const string CONFIG_FILE_4_ = @"io.xml";
        const string CONFIG_FILE_5_ = @"motion.xml";
        const string CONFIG_FILE_6_ = @"script.xml";
        const string CONFIG_FILE_7_ = @"servonet.xml";
        const string CONFIG_FILE_8_ = @"userdata.xml";
        const string CONFIG_FILE_9_ = @"www.xml";
        const string CONFIG_FILE_10_ = @"testmove.xml";
        const string CONFIG_FILE_11_ = @"taskdata.xml";

        /// <summary>
        /// These are the only names accepted for config uploads. The comparison is exact and
        /// case-sensitive.
        /// </summary>
        private List<string> defaultFiles_;

        public UserFileUtility()
        {
            // These settings apply to the whole process, not just this instance, and each new
            // instance sets them again. Expect100Continue is disabled so the body is sent without
            // waiting for a 100 Continue reply.
            ServicePointManager.DefaultConnectionLimit = 10;
            ServicePointManager.MaxServicePointIdleTime = 5000;
            ServicePointManager.Expect100Continue = false;

            InitializeDefaultFileList();
        }

        /* -------------------------------------------------------
         * Initializes the default config file list
         * ------------------------------------------------------- */
        private void InitializeDefaultFileList()
        {
            defaultFiles_ = new List<string>();
            defaultFiles_.Add(CONFIG_FILE_1_);
            defaultFiles_.Add(CONFIG_FILE_2_);
            defaultFiles_.Add(CONFIG_FILE_3_);
            defaultFiles_.Add(CONFIG_FILE_4_);
            defaultFiles_.Add(CONFIG_FILE_5_);
            defaultFiles_.Add(CONFIG_FILE_6_);
            defaultFiles_.Add(CONFIG_FILE_7_);
            defaultFiles_.Add(CONFIG_FILE_8_);
            defaultFiles_.Add(CONFIG_FILE_9_);
            defaultFiles_.Add(CONFIG_FILE_10_);
            defaultFiles_.Add(CONFIG_FILE_11_);
        }

        /* -------------------------------------------------------
         * Prepares an HTTP GET method to retrieve a file from
         * a specified directory on the controller.
         *
         * Parameters: IP Address of controller to retrieve data from
         *                  file name to retrieve from controller
         *                  directory to retrieve file from (ie, configfiles, data)
         * ------------------------------------------------------- */
        private string GetFile(string ipAddress, string fileName, string directory)
        {
            string uri = string.Format(GET_URI_FORMAT_BASE_, ipAddress, directory, fileName);

            string controllerResponse = null;

            WebClient webClient = null;
            StreamReader readStream = null;

            try
            {
                webClient = new WebClient();
                readStream = new StreamReader(webClient.OpenRead(uri));

                controllerResponse = readStream.ReadToEnd();

                readStream.Close();
            }
            catch
            {
                // Every failure, network ones included, becomes an empty string, so no
                // WebException ever reaches the callers that return error codes. An empty file and
                // a failed read look the same.
                controllerResponse = "";
            }
            finally
            {
                if (readStream != null)
                {
                    readStream.Close();
                    readStream.Dispose();
                }

                if (webClient != null)
                {
                    webClient.Dispose();
                }
            }

            return controllerResponse;
        }

        /* -------------------------------------------------------
         * Prepares an HTTP POST method to send a file from the
         * local machine HD to the controller HD or Flash drive.
         * Parameters: String - Full path of file (on server) to send
         *                             String - Uri of destiniation
         *                             String - Post Method
         *                                       validate - Is this POST a config file upload
         *                             String - Content Type
         * ------------------------------------------------------- */
        private string PostUploadFile(string filePath, string uri, string postMethod, bool validate, string contentType)
        {
            // fiddled to ensure parsing on controller (wants initial \r\n)
            postMethod = "\r\n" + postMethod;

            // Get the filename from the file path passed.
            string fileName = ExtractFileName(filePath);

            // The check runs before any request is created, so a rejected name sends nothing. The
            // rejection comes back as a message string, not an exception.
            if (validate && !IsValidFileName(fileName))
            {
                return "Invalid file name!  File name must match one of those found in default configuration!";
            }

            // Create the request to be used
            HttpWebRequest request = HttpUtility.CreatePostRequest(uri);

            // Convert the string version of above to a byte array
            string postUploadFile = HttpUtility.CreateFilePostDataString(filePath, contentType);
            byte[] postFileBytes = Encoding.UTF8.GetBytes(postUploadFile);

            // Convert the string version of above to a byte array
            byte[] postMethodBytes = Encoding.UTF8.GetBytes(postMethod);

            // Convert the string version of above to a byte array
            byte[] postLastBoundary = Encoding.UTF8.GetBytes(HttpUtility.CreateBoundaryPostDataString());

            // Create a FileInfo object and input filename to determine
            // how large the posted file will be.
            FileInfo fileInfo = new FileInfo(filePath);
            // FileShare.ReadWrite lets the file be opened while another process still has it open
            // for writing.
            FileStream configFileStream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            // Use the filestream length to determine the size of the file
            Int64 length = postFileBytes.Length + configFileStream.Length + postMethodBytes.Length + postLastBoundary.Length;

            request.ContentLength = length;

            // POST file to the controller
            Stream postRequestStream = request.GetRequestStream();

            // Post the contents of the file to the controller.
            postRequestStream.Write(postFileBytes, 0, postFileBytes.Length);

            // The buffer is sized to the whole file, so a large file is held in memory at once. An
            // empty file gives a zero-length buffer, Read returns 0 and the loop ends.
            byte[] byteBuffer = new byte[configFileStream.Length];
            int count;

            while ((count = configFileStream.Read(byteBuffer, 0, byteBuffer.Length)) != 0)
            {
                postRequestStream.Write(byteBuffer, 0, count);
            }

            // Post the method file to the controller
            postRequestStream.Write(postMethodBytes, 0, postMethodBytes.Length);

            // Post the contents of the second HTTP boundary
            postRequestStream.Write(postLastBoundary, 0, postLastBoundary.Length);

            postRequestStream.Close();
            configFileStream.Close();

            // Read the response from the server.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            StreamReader reader = new StreamReader(response.GetResponseStream());
            // The response text is read only to complete the exchange and is then discarded. A
            // success status always gives an empty string.
            reader.ReadToEnd();
            response.Close();

            // An empty string means success. The string-returning error wrappers pass it on as the
            // error text.
            return "";
        }

        /* ----------------------------------------------------
         * Validates the file name of the file to be uploaded to
         * the controller.  Prevents the user from writing their
         * own files to the keys that may cause issues.
         *
         * Parameters: String - file name to validate
         * ---------------------------------------------------- */
        private bool IsValidFileName(string fileName)
        {
            for (int i = 0; i < defaultFiles_.Count; ++i)
            {
                if (defaultFiles_[i] == fileName)
                {
                    return true;
                }
            }
            return false;
        }

        /* ----------------------------------------------------
         * Extracts the filename from a given path string.
         *
         * Parameters: String - file path with name at the end
         * ---------------------------------------------------- */
        private string ExtractFileName(string filePath)
        {
            return Path.GetFileName(filePath);
        }

        /* ----------------------------------------------------
         * Handles parsing of the error code if it exists in the
         * WebException.
         *
         * Parameters: WebException - exception to inspect
         * Returns: Error code value; if no error code is found in
         *          the message the exception status is returned
         * ---------------------------------------------------- */
        private int GetWebExceptionErrorCode(WebException we)
        {
            // -100 is returned only when both parentheses are found but ')' comes first.
            int error = -100;

            int start = we.Message.IndexOf('(');
            int end = we.Message.IndexOf(')');

            if ((start > -1) && (end > -1))
            {
                if (start < end)
                {
                    // The number inside the first parentheses of the message is used, for example
                    // "(404)" gives 404. If the text is not a number, the WebExceptionStatus value
                    // is used instead.
                    if (!Int32.TryParse(we.Message.Substring(start + 1, end - start - 1), out error))
                    {
                        error = (int)we.Status;
                    }
                }
            }
            else
            {
                error = (int)we.Status;
            }

            return error;
        }

        /* ------------------------------------------------------
         * Reads the contents of the specified file found in the
         * configfiles directory.
         * Parameters: String - IP Address of the controller
         * ------------------------------------------------------ */
        public string ReadConfigurationFile(string ipAddress, string fileName, string directory)
        {
            // Example: directory "x" gives the path configfiles/x.
            string configFileDirectory = string.Format(GET_DIRECTORY_FORMAT_BASE_, directory);
            return GetFile(ipAddress, fileName, configFileDirectory);
        }

        /* --------------------------------------------------------
         * Reads the contents of the specified file found in the
         * configfiles directory.  Returns extended error information
         * about any exceptions.
         * Parameters: String - IP Address of the controller, file name to be
         *                      read, directory to read from reference to return
         *                      the contents
         * -------------------------------------------------------- */
        public int ReadConfigurationFile(string ipAddress, string fileName, string directory, out string contents, out string error)
        {
            // Because GetFile catches every exception, this normally returns 0, and a failed read
            // leaves contents empty.
            contents = null;
            error = null;

            // return value if not overridden below (known good error code)
            const int ret = 0;

            try
            {
                // Try to read the config file
                contents = ReadConfigurationFile(ipAddress, fileName, directory);

                // Successful attempt to read the config file
                error = "";
            }
            catch (System.Net.WebException we)
            {
                // Get the error code if it exists
                int errorCode = GetWebExceptionErrorCode(we);

                // Update the error message reference to reflect
                error = we.Message;

                // pick up error value from error string, if there is one
                return errorCode;
            }

            return ret;
        }

        /* ------------------------------------------------------
        * Updates the contents of the specified file found in the
        * specified directory.
        * Parameters: String - IP Address of the controller
        * ------------------------------------------------------ */
        public string SendConfigurationFile(String ipAddress, String filePath, string directory)
        {

            // Generates a new boundary
            HttpUtility.UpdateBoundary();

            // Format the URI to include the IP Address and path
            string uri = string.Format(SET_URI_FORMAT_BASE_, ipAddress, SETUP_CONFIGURATION_PATH_);

            // Input the method to call on the controller
            string[] methodName = { "addConfigFile" };

            // directory and the file name are placed in the XML as given, with no escaping.
            string[] xmlHeader =  
            { 
                @"<dir>" + string.Format("{0}", directory) + "</dir><file>" + ExtractFileName(filePath) + "</file>"
            };

            // Create the method string to be posted to call the 
            // controller defined method
            string method = HttpUtility.CreateMethodPostDataString(methodName, xmlHeader);

            // true means the name must be in the default list. The method body goes after the file
            // contents.
            return PostUploadFile(filePath, uri, method, true, "text/xml");
        }

        /* ------------------------------------------------------
        * Updates the contents of the specified file found in the
        * specified directory.
        * Parameters: String - IP Address of the controller
        * ------------------------------------------------------ */
        public int SendConfigurationFile(string ipAddress, String filePath, string directory, out string error)
        {
            error = null;

            // return value if not overridden below (known good error code)
            const int ret = 0;

            try
            {
                // Try to send the config file
                error = SendConfigurationFile(ipAddress, filePath, directory);
            }
            catch (System.Net.WebException we)
            {
                // Get the error code if it exists
                int errorCode = GetWebExceptionErrorCode(we);

                // Update the error message reference to reflect
                error = we.Message;

                // pick up error value from error string, if there is one
                return errorCode;
            }

            return ret;
        }

        /* -------------------------------------------------------
         * Prepares an HTTP GET method to retrieve a file from
         * a specified directory on the controller. Exposed to
         * user.
         *
         * Parameters: IP Address of controller to retrieve data from
         *                  file name to retrieve from controller
         *                  directory to retrieve file from (ie, configfiles, data)
         * ------------------------------------------------------- */
        public string ReadFileFromUserDirectory(String ipAddress, string fileName, string directory)
        {
            // The directory is used as given, so it can be one of the UserDirectories paths.
            string dir = string.Format(GET_USER_DIRECTORY_FORMAT_BASE_, directory);
            return GetFile(ipAddress, fileName, dir);
        }

        /* --------------------------------------------------------
         * Reads the contents of the specified file found in the
         * specified user directory.  Returns extended error information
         * about any exceptions.
         * Parameters: String - IP Address of the controller, file name to be
         *                      read, directory to read from reference to return
         *                      the contents
         * -------------------------------------------------------- */
        public int ReadFileFromUserDirectory(string ipAddress, string fileName, string directory, out string contents, out string error)
        {
            contents = null;
            error = null;

            // return value if not overridden below (known good error code)
            const int ret = 0;

            try
            {
                // Try to read the config file
                contents = ReadFileFromUserDirectory(ipAddress, fileName, directory);

                // Successful attempt to read the file
                error = "";
            }
            catch (System.Net.WebException we)
            {
                // Get the error code if it exists
                int errorCode = GetWebExceptionErrorCode(we);

                // Update the error message reference to reflect
                error = we.Message;

                // pick up error value from error string, if there is one
                return errorCode;
            }

            return ret;
        }

        /* ------------------------------------------------------
        * Sends the file to the appropriate directory on the
        * controller
        * Parameters: String - IP Address of the controller
        * ------------------------------------------------------ */
        private string SendAnyFileToUserDirectory(String ipAddress, String filePath, string directory, string contentType)
        {
            // Generates a new boundary
            HttpUtility.UpdateBoundary();

            // Format the URI to include the IP Address and path
            string uri = string.Format(SET_URI_USER_DIRECTORY_FORMAT_BASE_, ipAddress, directory);

            // Create the final string to be posted
            string postFileUploadMessage = HttpUtility.CreateNonMethodPostDataString();

            // false skips the name check, so any file name can be uploaded to a user directory.
            return PostUploadFile(filePath, uri, postFileUploadMessage, false, contentType);
        }

        /* ------------------------------------------------------
        * Sends the file to the appropriate directory on the
        * controller
        * Parameters: String - IP Address of the controller
        * ------------------------------------------------------ */
        private int SendAnyFileToUserDirectory(String ipAddress, String filePath, string directory, string contentType, out string error)
        {
            error = null;

            // return value if not overridden below (known good error code)
            const int ret = 0;

            try
            {
                // Try to send the config file
                error = SendFileToUserDirectory(ipAddress, filePath, directory, contentType);
            }
            catch (System.Net.WebException we)
            {
                // Get the error code if it exists
                int errorCode = GetWebExceptionErrorCode(we);

                // Update the error message reference to reflect
                error = we.Message;

                // pick up error value from error string, if there is one
                return errorCode;
            }

            return ret;
        }

        /* ------------------------------------------------------
        * Sends the file to the appropriate directory on the
        * controller
        * Parameters: String - IP Address of the controller
        * ------------------------------------------------------ */
        public string SendFileToUserDirectory(String ipAddress, String filePath, string directory)
        {
            return SendAnyFileToUserDirectory(ipAddress, filePath, directory, "text/xml");
        }

        /* ------------------------------------------------------
        * Sends the file to the appropriate directory on the
        * controller
        * Parameters: String - IP Address of the controller
        * ------------------------------------------------------ */
        public int SendFileToUserDirectory(String ipAddress, String filePath, string directory, out string error)
        {
            return SendAnyFileToUserDirectory(ipAddress, filePath, directory, "text/xml", out error);
        }

        /* ------------------------------------------------------
        * Sends the file to the appropriate directory on the
        * controller
        * Parameters: String - IP Address of the controller
        * ------------------------------------------------------ */
        public string SendFileToUserDirectory(String ipAddress, String filePath, string directory, string contentType)
        {
            return SendAnyFileToUserDirectory(ipAddress, filePath, directory, contentType);
        }

        /* ------------------------------------------------------
        * Sends the file to the appropriate directory on the
         * controller
        * Parameters: String - IP Address of the controller,
         *             string - file path, directory - location
         *                      on the controller that the file
         *                      will be posted,
         *             contentType - describes the content of
         *                           the file being sent
        * ------------------------------------------------------ */
        public int SendFileToUserDirectory(String ipAddress, String filePath, string directory, string contentType, out string error)
        {
            return SendAnyFileToUserDirectory(ipAddress, filePath, directory, contentType, out error);
        }

    }
}
