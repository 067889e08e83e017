/*
 * Exposes remote file and directory operations on the controller. Each method fills a request
 * object from the nested CommTypes, sends it through the shared Connection under the
 * "ConfigManager" module name along with the reply type it expects, and turns a MessageError reply
 * into an Exception carrying the remote text. Methods that return data cast the reply to the
 * matching reply class and read one field from it. MessageError and AckReply, declared here, are
 * the error and empty-acknowledgement replies that every module in this namespace checks for.
 * TorqueMove follows the same request and reply pattern for a single torque command.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Net.Sockets;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
	/// <summary>
	/// Keeps no state of its own beyond the connection, so each method is one independent request
	/// and reply round trip.
	/// </summary>
	public class ConfigManager : IConfigManager
	{
		/// <summary>
		/// Assigned only in the constructor; Controller passes the same instance to every module it
		/// builds.
		/// </summary>
		protected Connection connection_;

		public ConfigManager( Connection c )
		{
			connection_ = c;
		}

		/// <summary>
		/// The request carries only the file name and directory, with no file contents. A
		/// MessageError reply becomes an Exception; any other reply counts as success.
		/// </summary>
		public virtual void WriteFile( String fileName, String directory )
		{
			CommTypes.WriteFile req = new CommTypes.WriteFile();
			req.fileName = fileName;
			req.directory = directory;
			// The third argument names the reply class Send is expected to produce. Anything that
			// is not a MessageError is accepted without further checks.
			object reply = connection_.Send( "ConfigManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
		}

		public virtual void DeleteFile( String fileName, String directory )
		{
			CommTypes.DeleteFile req = new CommTypes.DeleteFile();
			req.fileName = fileName;
			req.directory = directory;
			object reply = connection_.Send( "ConfigManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
		}

		/// <summary>
		/// Only one file name is sent, so the copy keeps the same name in sourceDir and
		/// destinationDir.
		/// </summary>
		public virtual void CopyFile( String fileName, String sourceDir, String destinationDir )
		{
			CommTypes.CopyFile req = new CommTypes.CopyFile();
			req.fileName = fileName;
			req.sourceDir = sourceDir;
			req.destinationDir = destinationDir;
			object reply = connection_.Send( "ConfigManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
		}

		public virtual void CreateDir( String directory )
		{
			CommTypes.CreateDir req = new CommTypes.CreateDir();
			req.directory = directory;
			object reply = connection_.Send( "ConfigManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
		}

		public virtual void DeleteDir( String directory )
		{
			CommTypes.DeleteDir req = new CommTypes.DeleteDir();
			req.directory = directory;
			object reply = connection_.Send( "ConfigManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
		}

		/// <summary>
		/// Returns the isDirectory flag from the reply. If the reply XML has no isDirectory
		/// element, the field keeps its default of false.
		/// </summary>
		public virtual Boolean VerifyDir( String directory )
		{
			CommTypes.VerifyDir req = new CommTypes.VerifyDir();
			req.directory = directory;
			object reply = connection_.Send( "ConfigManager", req, typeof(CommTypes.VerifyDirReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}

			// A reply that is neither MessageError nor VerifyDirReply makes this cast throw
			// InvalidCastException.
			CommTypes.VerifyDirReply rep = (CommTypes.VerifyDirReply)reply;
			return rep.isDirectory;
		}

		public virtual void CopyDir( String sourceDir, String destinationDir )
		{
			CommTypes.CopyDir req = new CommTypes.CopyDir();
			req.sourceDir = sourceDir;
			req.destinationDir = destinationDir;
			object reply = connection_.Send( "ConfigManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
		}

		public virtual void SetCurrentDir( String directory )
		{
			CommTypes.SetCurrentDir req = new CommTypes.SetCurrentDir();
			req.directory = directory;
			object reply = connection_.Send( "ConfigManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
		}

		/// <summary>
		/// Sends an empty getCurrentDir element and returns the currentDir text, which stays null
		/// if the reply omits that element.
		/// </summary>
		public virtual String GetCurrentDir()
		{
			CommTypes.GetCurrentDir req = new CommTypes.GetCurrentDir();
			object reply = connection_.Send( "ConfigManager", req, typeof(CommTypes.GetCurrentDirReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}

			CommTypes.GetCurrentDirReply rep = (CommTypes.GetCurrentDirReply)reply;
			return rep.currentDir;
		}

		/// <summary>
		/// Same shape as GetCurrentDir, reading defaultDir from a getDefaultDirReply.
		/// </summary>
		public virtual String GetDefaultDir()
		{
			CommTypes.GetDefaultDir req = new CommTypes.GetDefaultDir();
			object reply = connection_.Send( "ConfigManager", req, typeof(CommTypes.GetDefaultDirReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}

			CommTypes.GetDefaultDirReply rep = (CommTypes.GetDefaultDirReply)reply;
			return rep.defaultDir;
		}

		// Comm types
		//
		public class CommTypes
		{
			// Write File
			//
			[XmlRootAttribute("writeFile")]
			public class WriteFile
			{
				/// <summary>
				/// These attribute strings set the element names that go over the wire. Renaming a
				/// C# field leaves the XML unchanged, but editing an attribute string changes the
				/// message the controller receives.
				/// </summary>
				[XmlElementAttribute("fileName")]
				public string fileName;

				[XmlElementAttribute("directory")]
				public string directory;
			}

			// Delete File
			//
			[XmlRootAttribute("deleteFile")]
			public class DeleteFile
			{
				[XmlElementAttribute("fileName")]
				public string fileName;

				[XmlElementAttribute("directory")]
				public string directory;
			}

			// Copy File
			//
			[XmlRootAttribute("copyFile")]
			public class CopyFile
			{
				[XmlElementAttribute("fileName")]
				public string fileName;

				[XmlElementAttribute("sourceDir")]
				public string sourceDir;

				[XmlElementAttribute("destinationDir")]
				public string destinationDir;
			}

			// Create Dir
			//
			[XmlRootAttribute("createDir")]
			public class CreateDir
			{
				[XmlElementAttribute("directory")]
				public string directory;
			}

			// Delete Dir
			//
			[XmlRootAttribute("deleteDir")]
			public class DeleteDir
			{
				[XmlElementAttribute("directory")]
				public string directory;
			}
			
			// Verify Dir
			//
			[XmlRootAttribute("verifyDir")]
			public class VerifyDir
			{
				[XmlElementAttribute("directory")]
				public string directory;
			}
			
			/// <summary>
			/// Reply for VerifyDir, read from a verifyDirReply root element holding one boolean.
			/// </summary>
			[XmlRootAttribute("verifyDirReply")]
			public class VerifyDirReply
			{
				[XmlElementAttribute("isDirectory")]
				public Boolean isDirectory;
			}
			
			// Copy Dir
			//
			[XmlRootAttribute("copyDir")]
			public class CopyDir
			{
				[XmlElementAttribute("sourceDir")]
				public string sourceDir;

				[XmlElementAttribute("destinationDir")]
				public string destinationDir;
			}
			
			// Set Current Dir
			//
			[XmlRootAttribute("setCurrentDir")]
			public class SetCurrentDir
			{
				[XmlElementAttribute("directory")]
				public string directory;
			}
			
			// Get Current Dir
			//
			[XmlRootAttribute("getCurrentDir")]
			public class GetCurrentDir
			{
			}
			
			[XmlRootAttribute("getCurrentDirReply")]
			public class GetCurrentDirReply
			{
				[XmlElementAttribute("currentDir")]
				public string currentDir;
			}

			// Get Default Dir
			//
			[XmlRootAttribute("getDefaultDir")]
			public class GetDefaultDir
			{
			}
			
			[XmlRootAttribute("getDefaultDirReply")]
			public class GetDefaultDirReply
			{
				[XmlElementAttribute("defaultDir")]
				public string defaultDir;
			}
		}
	}

	// reply when there is no return value, just a message result
	[System.Xml.Serialization.XmlRootAttribute("AckReply")]
	public class AckReply
	{
	}

	// message error class
	[System.Xml.Serialization.XmlRootAttribute("MessageError")]
	public class MessageError
	{
		/// <summary>
		/// This text becomes the message of the Exception thrown by every module method. The
		/// MarshalAs size governs interop marshaling, not the XML mapping.
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=128)] 
		public string returned;
	}

	/// <summary>
	/// Uses the same pattern as ConfigManager, but under the "TorqueMove" module name and with a
	/// reply that carries a value.
	/// </summary>
	public class TorqueMove : ITorqueMove
	{
		protected Connection connection_;
		
		public virtual UInt64 MoveTorque ( String axisGroup,  Double[] trq,  Double[] vLimit )
		{
			CommTypes.MoveTorque req = new CommTypes.MoveTorque();
			req.axisGroup = axisGroup;
			req.trq = trq;
			req.vLimit = vLimit;
			object reply = connection_.Send( "TorqueMove", req, typeof(CommTypes.MoveTorqueReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
			
			// Any reply type other than MessageError or MoveTorqueReply makes this cast throw.
			CommTypes.MoveTorqueReply rep = (CommTypes.MoveTorqueReply)reply ;
			// Returns the reply's segID unchanged; if that element is absent, the value stays 0.
			return rep.segID;
		}
		
		public TorqueMove( Connection c ) 
		{ 
		    connection_ = c; 
		} 
		
		// Comm types
		//
		public class CommTypes
		{
			// Move Torque
			//
			[XmlRootAttribute("moveTorque")]
			public class MoveTorque
			{
				[XmlElementAttribute("axisGroup")]
				public string axisGroup;
				
				/// <summary>
				/// Because XmlElement sits on an array, each value becomes its own element with no
				/// wrapper. For example, trq = {1.5, 2.0} serializes as two sibling trq elements,
				/// and a null array writes none.
				/// </summary>
				[XmlElementAttribute("trq")]
				public Double[] trq;
				
				[XmlElementAttribute("vLimit")]
				public Double[] vLimit;
			}
			
			[XmlRootAttribute("moveTorqueReply")]
			public class MoveTorqueReply
			{
				[XmlElementAttribute("segID")]
				public UInt64 segID;
			}
		}
	}
}
