namespace Ixbeza.IEC61131.RMI.Modules
{
	using System;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Collections.Generic;
	using Ixbeza.IEC61131.RMI.HttpUtil;
	using Ixbeza.IEC61131.RMI.Util;

	#region ARCHIVE POST STRING HELPERS
	/// <summary>
	/// Utility for handling backup/restore archive operations
	/// </summary>
	public class ArchiveUtility : IArchiveUtility
	{
		/// <summary>
		/// The create request posts to this URI and the zip comes back as the response body; the
		/// request body names the ramdisk archive path and the user and procon directories to pack.
		/// </summary>
		private const string CREATE_URI_FORMAT_BASE_ = @"http://{0}/post/tmp/archive.zip";
		private const string INSTALL_URI_FORMAT_BASE_ = @"http://{0}/upload/setup/archive.xml";
		private const string CREATE_METHOD_ = @"method_invocation=%3C%3Fxml+version%3D%221.0%22+encoding%3D%22utf-8%22%3F%3E%3CwebPost+function%3D%22createUserArchive%22%3E%3Carchive%3E+%2Framdisk%2Fwww%2Ftmp%2Farchive.zip+%3C%2Farchive%3E%3Cdir%3E+user+%3C%2Fdir%3E%0D%0A%09%3Cdir%3E+procon+%3C%2Fdir%3E%3C%2FwebPost%3E%0D%0A&downloadButton=Download";

		private Connection connection_ = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public ArchiveUtility(Connection c)
		{
			this.connection_ = c;
		}

		#region ARCHIVE CREATION
		/// <summary>
		/// Post command to controller to create archive
		/// </summary>
		protected HttpWebResponse PostCreateArchive()
		{
			// Any failure while building or sending the request is thrown to the caller of
			// CreateArchive, and no local file is written.
			// encode 
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(CREATE_METHOD_);

			// Create the request and insert encoded post data
			// additional headers such as Cache-Control="no-cache"
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(
				string.Format(CREATE_URI_FORMAT_BASE_, connection_.IpAddress));

			req.Method = "POST";
			req.ContentType = "application/x-www-form-urlencoded";
			req.ContentLength = bytes.Length;
			req.KeepAlive = true;
			req.Headers.Add("Cache-Control", "no-cache");

			Stream stream = req.GetRequestStream();

			stream.Write(bytes, 0, bytes.Length);
			stream.Close();

			return (HttpWebResponse)req.GetResponse();
		}

		/// <summary>
		/// Create archive zip file locally from controller response output stream
		/// </summary>
		protected bool WriteArchiveFromController(string filePath, HttpWebResponse response)
		{
			FileStream fileDownload = null;
			try
			{
				Stream responseStream = response.GetResponseStream();
				fileDownload = new FileStream(filePath, FileMode.Create);
				BinaryReader byteDownload = new BinaryReader(responseStream);

				byte downloadData;
				// Exactly ContentLength bytes are copied. If the length is unknown (-1) or zero,
				// the loop never runs and an empty file is written.
				long downloadByteCount = response.ContentLength;
				// If the stream ends early, ReadByte throws and the catch ends the copy with bytes
				// still missing: the partial file is removed and the method returns false.
				try
				{
					for(;downloadByteCount > 0; --downloadByteCount)
					{
						downloadData = byteDownload.ReadByte();
						fileDownload.WriteByte(downloadData);
					}
				}
				catch
				{
				}
				
				fileDownload.Flush();
				fileDownload.Close();
				byteDownload.Close();
				if (downloadByteCount > 0)
				{
					File.Delete(filePath);
				}

				return downloadByteCount <= 0;
			}
			catch
			{
				// A failed write releases the response and the file too.
				response.Close();
				if (fileDownload != null)
				{
					fileDownload.Close();
				}
				return false;
			}
		}
		#endregion
		#region ARCHIVE INSTALLATION
		/// <summary>
		/// Post command to controller to install archive. A failure is thrown to the caller of the
		/// interface method, which discards the returned response text.
		/// </summary>
		protected string PostInstallArchive(string filePath, bool clean)
		{
			string fileName;
			FileStream fileStream = null;
			
			try
			{
				// get filename from path
				fileName = Path.GetFileName(filePath);

				// get mime content type for file
				string mimeType = "application/x-zip-compressed";
				
				// enforce boundary guid
				HttpUtility.UpdateBoundary();

				// Create the request and insert encoded post data
				// additional headers such as Cache-Control="no-cache"
				HttpWebRequest req = HttpUtility.CreatePostRequest(
					string.Format(INSTALL_URI_FORMAT_BASE_, connection_.IpAddress));

				req.Headers.Add("Accept-Encoding", "gzip, deflate");
				req.KeepAlive = true;
								
				string fileHeaderPostString = HttpUtility.CreateFilePostDataString(filePath, mimeType);
				byte[] fileHeaderBytes = System.Text.Encoding.UTF8.GetBytes(fileHeaderPostString);

				// fieldTypeList and methodValueList are parallel lists: entry i of one pairs with
				// entry i of the other, and their order is the order the controller runs the
				// steps.
				List<string> fieldTypeList = new List<string>();
				fieldTypeList.Add("cleanUserDir");
				fieldTypeList.Add("unpackUserArchive");
				fieldTypeList.Add("deleteFileUpload");

				List<string> methodValueList = new List<string>();
				methodValueList.Add("<dir>user</dir><dir>procon</dir>");
				methodValueList.Add(string.Format("<archive>/ramdisk/upload/{0}</archive>", fileName));
				methodValueList.Add(string.Format("<filename>{0}</filename>", fileName));

				// Without clean, the cleanUserDir pair at index 0 is removed from both lists
				// together, so the remaining pairs stay aligned.
				if (!clean)
				{
					fieldTypeList.RemoveAt(0);
					methodValueList.RemoveAt(0);
				}

				string methodPostString = HttpUtility.CreateMethodPostDataString(fieldTypeList.ToArray(), methodValueList.ToArray());
				byte[] methodBytes = System.Text.Encoding.UTF8.GetBytes(methodPostString);

				byte[] boundaryBytes = this.GetBoundaryBytes();

				FileInfo fileInfo = new FileInfo(filePath);
				fileStream = fileInfo.Open(FileMode.Open, FileAccess.Read);
				BinaryReader fileReader = new BinaryReader(fileStream);

				// ContentLength must equal the bytes written below: method fields, file header,
				// file body and closing boundary. For example, 300 + 120 + 5000 + 60 gives 5480.
				long postLength = fileHeaderBytes.Length + fileStream.Length + methodBytes.Length + boundaryBytes.Length;

				req.ContentLength = postLength;
				
				Stream stream = req.GetRequestStream();

				// Method fields go first and the file part second; the closing boundary is written
				// last.
				stream.Write(methodBytes, 0, methodBytes.Length);
				stream.Write(fileHeaderBytes, 0, fileHeaderBytes.Length);

				// The buffer is sized to the whole file, so the read loop normally finishes in one
				// pass.
				byte[] fileBytes = new byte[fileStream.Length];

				int readCount = 0;
				while ((readCount = fileReader.Read(fileBytes, 0, fileBytes.Length)) != 0) 
				{
					stream.Write(fileBytes, 0, readCount);
				}

				stream.Write(boundaryBytes, 0, boundaryBytes.Length);
				stream.Close();
				fileStream.Close();

				// do not specify content type header until
				// *after* request has been sent
				req.ContentType = ""; // needed only on final request
				req.KeepAlive = true;
				
				// standard handling
				HttpWebResponse resp = (HttpWebResponse) req.GetResponse();
				StreamReader sr = new StreamReader(resp.GetResponseStream());
				string srv_response = sr.ReadToEnd();
				resp.Close();
				return srv_response;
			}
			finally
			{
				// A failed upload releases the archive file too.
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
		}


		/// <summary>
		/// Post command to controller to delete ramdisk user directory
		/// </summary>
		protected string PostCleanUserDirectory(string userDirectoryPath)
		{
			// enforce page-wide boundary guid update
			HttpUtility.UpdateBoundary();

			// Create the request 
			// additional headers such as Cache-Control="no-cache"
			HttpWebRequest req = HttpUtility.CreatePostRequest(
				string.Format(INSTALL_URI_FORMAT_BASE_, connection_.IpAddress));

			req.Headers.Add("Accept-Encoding", "gzip, deflate");

			req.KeepAlive = true;

			// Create method post
			string[] fieldTypes = { "cleanUserDir" };
			string[] methodValues = { String.Format("<dir>{0}</dir>", userDirectoryPath) };

			string methodString = HttpUtility.CreateMethodPostDataString(fieldTypes, methodValues);
			byte[] methodBytes = System.Text.Encoding.UTF8.GetBytes(methodString);

			byte[] boundaryBytes = this.GetBoundaryBytes();

			// With no file part, the declared length is just the method fields plus the
			// closing boundary.
			long postLength = methodBytes.Length + boundaryBytes.Length;

			req.ContentLength = postLength;
			
			Stream stream = req.GetRequestStream();
			stream.Write(methodBytes, 0, methodBytes.Length);
			stream.Write(boundaryBytes, 0, boundaryBytes.Length);
			stream.Close();

			// standard handling
			req.KeepAlive = true;
			req.ContentType = ""; // set after request has been sent
			HttpWebResponse webResponse = (HttpWebResponse) req.GetResponse();
			StreamReader sr = new StreamReader(webResponse.GetResponseStream());
			string srv_response = sr.ReadToEnd();
			webResponse.Close();

			return srv_response;
		}

		/// <summary>
		/// Delete ramdisk user files
		/// </summary>
		protected string PostDeleteRamdiskUserFiles(string userDirectoryPath, List<string> fileNameList)
		{
			// update file path list
			string userUploadFilesPathString = "";
			foreach(string fileName in fileNameList)
			{
				// Each name becomes "../dir/name". For example, dir "user" and file "a.txt"
				// give <filename>../user/a.txt</filename>. An empty list sends an empty value.
				userUploadFilesPathString += String.Format("<filename>../{0}/{1}</filename>", userDirectoryPath, fileName);
			}

			// enforce page-wide boundary guid update
			HttpUtility.UpdateBoundary();

			// Create the request 
			// additional headers such as Cache-Control="no-cache"
			HttpWebRequest req = HttpUtility.CreatePostRequest(
				string.Format(INSTALL_URI_FORMAT_BASE_, connection_.IpAddress));

			req.Headers.Add("Accept-Encoding", "gzip, deflate");
			req.KeepAlive = true;

			// Create method post
			string[] fieldTypes = { "deleteFileUpload" };
			string[] methodValues = { userUploadFilesPathString };

			string methodString = HttpUtility.CreateMethodPostDataString(fieldTypes, methodValues);
			byte[] methodBytes = System.Text.Encoding.UTF8.GetBytes(methodString);

			byte[] boundaryBytes = this.GetBoundaryBytes();

			long postLength = methodBytes.Length + boundaryBytes.Length;

			req.ContentLength = postLength;
			
			Stream stream = req.GetRequestStream();
			stream.Write(methodBytes, 0, methodBytes.Length);
			stream.Write(boundaryBytes, 0, boundaryBytes.Length);
			stream.Close();

			// standard handling
			req.KeepAlive = true;
			req.ContentType = ""; // set after request has been sent
			HttpWebResponse webResponse = (HttpWebResponse) req.GetResponse();
			StreamReader sr = new StreamReader(webResponse.GetResponseStream());
			string srv_response = sr.ReadToEnd();
			webResponse.Close();

			return srv_response;
		}

		/// <summary>
		/// Return byte array representing form post boundary
		/// </summary>
		private byte[] GetBoundaryBytes()
		{
			return HttpUtility.GetBoundaryBytes("uploadButton", "Upload");
		}
		#endregion

		#endregion

		#region INTERFACE IMPLEMENTATION
		/// <summary>
		/// Clean install: cleanUserDir runs before the archive is unpacked, so existing user and
		/// procon files are removed first.
		/// </summary>
		public void InstallArchive(string filePath)
		{
			this.PostInstallArchive(filePath, true);
		}

		/// <summary>
		/// Add/replace install: the directories are not cleaned first, so only files contained in
		/// the archive are added or replaced.
		/// </summary>
		public void InstallArchiveAddReplace(string filePath)
		{
			this.PostInstallArchive(filePath, false);
		}

		public void CreateArchive(string filePath)
		{
			HttpWebResponse response = this.PostCreateArchive();
			if (!this.WriteArchiveFromController(filePath, response))
			{
				throw new IOException(string.Format("The archive from the controller could not be written to {0}", filePath));
			}
		}

		public void CleanArchiveUserDirectory(string userDirectoryPath)
		{
			this.PostCleanUserDirectory(userDirectoryPath);
		}

		public void DeleteRamdiskUserFiles(string userDirectoryPath, List<string> fileNameList)
		{
			this.PostDeleteRamdiskUserFiles(userDirectoryPath, fileNameList);
		}
		#endregion
	}
}
