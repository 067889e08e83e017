/*
 * Asks the controller's IOManager module for its I/O list with an empty getIOList message and
 * returns the io array from the reply; a MessageError reply is thrown as an Exception carrying its
 * returned text.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
	using System;
	using Ixbeza.IEC61131.RMI.Util;

	public class IOManager : IIOManager 
	{
		protected Connection connection_;
		public virtual IODescriptor[] GetIOList()
		{
			CommTypes.GetIOList desc = new CommTypes.GetIOList();
			object reply = connection_.Send("IOManager", desc, typeof(CommTypes.GetIOListReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
			CommTypes.GetIOListReply rrep = (CommTypes.GetIOListReply)reply;
			return rrep.io;
		}

		#region Constructor
		public IOManager(Connection c)
		{
			this.connection_ = c;
		}
		#endregion

		public class CommTypes 
		{

			[System.Xml.Serialization.XmlRoot("getIOList")]
			public class GetIOList 
			{
			}

			[System.Xml.Serialization.XmlRoot("getIOListReply")]
			public class GetIOListReply 
			{
				#region Message Types

				/// <summary>
				/// Each io element in the reply becomes one IODescriptor in this array.
				/// </summary>
				[System.Xml.Serialization.XmlElement("io")]
				public IODescriptor[] io;
				#endregion

			}
		}
	}
}
