using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Ixbeza.IEC61131.RMI.HttpUtil
{
    public static class HttpUtility
    {
        private const string CRLF_ = "\r\n";
        private const string DASHES_ = "---------------------------";
        private const string CONTENT_DISPOSITION_PREFIX_ = "Content-Disposition: form-data; name=";

        private static String boundary_;

        public static HttpWebRequest CreatePostRequest(string uri)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);

            request.Method = "POST";
            // The boundary must be set by UpdateBoundary before this is called, or Substring
            // throws on null. Substring(2) drops two dashes so the header value plus the "--"
            // prefix the body needs matches the 27 dashes written in each body delimiter.
            request.ContentType = "multipart/form-data; boundary=" + boundary_.Substring(2);

            // --- commands the server not to cache the HTTP message ---
            request.Headers.Add("Cache-Control", "no-cache");

            return request;
        }

        public static void UpdateBoundary()
        {
            // Example: 27 dashes followed by the tick count in hex, so each upload gets a boundary
            // that differs from the last one. The value is static and shared, so concurrent
            // uploads can overwrite each other's boundary.
            boundary_ = DASHES_ + String.Format("{0:X}", DateTime.Now.Ticks);
        }

        /* ---------------------------------------------------
         * Creates the Boundary string for the HTTP POST Data
         * --------------------------------------------------- */
        public static string CreateBoundaryPostDataString()
        {
            // The stored boundary already starts with the two extra dashes a body delimiter needs,
            // so it is written as it stands.
            return boundary_ + CRLF_;
        }

        /* -----------------------------------------------------
         * Creates the ending string for the HTTP POST Data
         * ----------------------------------------------------- */
        public static string CreateNonMethodPostDataString()
        {
            StringBuilder postData = new StringBuilder();
            postData.Append(boundary_);
            // The boundary followed by "--" is the closing delimiter. The form data has no part
            // content here; this body only frames the uploaded file.
            postData.Append("--");
            postData.Append(CRLF_ + CRLF_);
            return postData.ToString();
        }

        /* -----------------------------------------------------
         * Creates the string for the HTTP POST Data
         * ----------------------------------------------------- */
        public static string CreateMethodPostDataString(string[] functions, string[] data, string encoding)
        {
            StringBuilder postData = new StringBuilder();
            postData.Append(CreateBoundaryPostDataString());

            // The controller reads the method calls from this single form field. Each call is an
            // XML document on its own line.
            postData.Append(CONTENT_DISPOSITION_PREFIX_ + "\"method_invocation\"\r\n\r\n");

            for (int i = 0; i < functions.Length; ++i)
            {
                postData.Append("<?xml version=\"1.0\" encoding=\"");
                postData.Append(encoding);
                postData.Append("\"?>");
                // Function names and data are inserted as given with no XML escaping, so callers
                // must pass text that is already valid markup.
                postData.Append("<webPost function=\"" + functions[i] + "\">");
                // data must be at least as long as functions, or an IndexOutOfRangeException is
                // thrown.
                postData.Append(data[i] + "</webPost>\r\n");
            }

            postData.Append(CRLF_);
            return postData.ToString();
        }

        /* -----------------------------------------------------
         * Creates the string for the HTTP POST Data using utf-8
         * ----------------------------------------------------- */
        public static string CreateMethodPostDataString(string[] functions, string[] data)
        {
            return CreateMethodPostDataString(functions, data, "utf-8");
        }

        /* ---------------------------------------------------
         * Creates the String for the HTTP POST Data
         * --------------------------------------------------- */
        public static string CreateFilePostDataString(string filePath, string contentType)
        {
            StringBuilder postData = new StringBuilder();
            postData.Append(CreateBoundaryPostDataString());
            postData.Append("Content-Disposition: form-data; name=\"file\"; ");
            // The full local path is sent as the filename, backslashes included.
            postData.Append("filename=\"" + filePath + "\"\r\n");
            postData.Append("Content-Type: " + contentType + "\r\n\r\n");
            return postData.ToString();
        }

        public static string ReadXmlFile(string uri)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;
            // With a null resolver, external DTDs and entities are not fetched while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(uri);

            return xmlDoc.OuterXml;
        }

        public static byte[] GetBoundaryBytes(string controlName, string controlText)
        {
            // Generate the control data
            string controlData = string.Format(
                CRLF_ + CreateBoundaryPostDataString() + "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n" + boundary_ + "--\r\n",
                controlName,
                controlText);

            //return the data in a byte array
            return Encoding.UTF8.GetBytes(controlData);
        }
    }
}
