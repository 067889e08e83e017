/*
 * Triggers SRAM initialization on the controller through an HTTP form POST to its setup page, not
 * through the Connection message channel; only the connection's IpAddress is reused.
 * InitializeSRAM discards the response text that PostInitializeSRAM reads.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
	public class SystemUtility : ISystemUtility
	{
		protected Connection connection_;
		
		protected const string URI_FORMAT_BASE_ = "http://{0}/post/setup/sram.html";

		public void InitializeSRAM()
		{
			// The response text is discarded; a failed post is thrown to the caller.
			PostInitializeSRAM();
		}

		public SystemUtility( Connection c ) 
		{ 
		    connection_ = c;
            } 

		protected String PostInitializeSRAM()
		{
			// Create request
			String url;
			// The host comes from connection_.IpAddress, so the post goes to whichever controller
			// the connection currently holds.
			url = String.Format(URI_FORMAT_BASE_,
				connection_.IpAddress);
			HttpWebRequest w = (HttpWebRequest)WebRequest.Create(url);
			w.Method = "POST";
			w.ContentType = "application/x-www-form-urlencoded";
			w.Headers.Add("Accept-Encoding", "gzip, deflate");
			w.Headers.Add("Cache-Control", "no-cache");
			w.KeepAlive = true;
			String postData = "method_invocation=<?xml version=\"1.0\"?>";
			postData += "<webPost function=\"initializeSRAM\">";
			postData += "</webPost>\r\n";
			byte[] data = Encoding.UTF8.GetBytes(postData);
			// ContentLength is the UTF-8 byte count of the body, and HttpWebRequest requires it to
			// be set before GetRequestStream is called.
			w.ContentLength = data.Length;
			using (Stream st = w.GetRequestStream())
			{
				st.Write(data, 0, data.Length);
			}
			w.ContentType = "";
		   	w.KeepAlive = true;

			// Get response
			HttpWebResponse resp = (HttpWebResponse) w.GetResponse();
			// GetResponse throws WebException on error statuses. On success, the whole body is
			// read before the response is closed, and an empty string is returned only when
			// HaveResponse is false.
			if (w.HaveResponse)
			{
				StreamReader sr = new StreamReader(resp.GetResponseStream());
				String strResponseXML = sr.ReadToEnd();
				resp.Close();
				return strResponseXML;
			}
			return "";
		}
	}
}
