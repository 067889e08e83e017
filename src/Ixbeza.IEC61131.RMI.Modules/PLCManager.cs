/*
 * Sends parameterless resetPLC and stopPLC messages to the controller's PLCManager module; each
 * expects an AckReply, and a MessageError reply is thrown as an Exception with its returned text.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
	using System;
	using Ixbeza.IEC61131.RMI.Util;

	public class PLCManager : IPLCManager 
	{
		protected Connection connection_;
		public virtual void ResetPLC()
		{
			CommTypes.ResetPLC desc = new CommTypes.ResetPLC();
			object reply = connection_.Send("PLCManager", desc, typeof(AckReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
		}
		public virtual void StopPLC()
		{
			CommTypes.StopPLC desc = new CommTypes.StopPLC();
			object reply = connection_.Send("PLCManager", desc, typeof(AckReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
		}

		#region Constructor
		public PLCManager(Connection c)
		{
			this.connection_ = c;
		}
		#endregion

		public class CommTypes 
		{

			/// <summary>
			/// Empty classes: only the root element name identifies the command.
			/// </summary>
			[System.Xml.Serialization.XmlRoot("resetPLC")]
			public class ResetPLC 
			{
			}

			[System.Xml.Serialization.XmlRoot("stopPLC")]
			public class StopPLC 
			{
			}
		}
	}
}
