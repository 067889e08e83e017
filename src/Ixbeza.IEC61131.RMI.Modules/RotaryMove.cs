/*
 * Sends a single moveRotary request to the controller's RotaryMove module, built from the caller's
 * axis group, move type, revolution count, position, velocity, acceleration and deceleration, and
 * returns the segment id from the reply; a MessageError reply is thrown as an Exception.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
	using System;
	using Ixbeza.IEC61131.RMI.Util;

	public class RotaryMove : IRotaryMove 
	{
		protected Connection connection_;


		public virtual UInt64 MoveRotary(
			string axisGroup, Int16 type, Int32 nRevs, double pos, double vel, double accel, double decel)
		{
			CommTypes.MoveRotary desc = new CommTypes.MoveRotary();
			desc.axisGroup = axisGroup;
			desc.type = type;
			desc.nRevs = nRevs;
			desc.pos = pos;
			desc.vel = vel;
			desc.accel = accel;
			desc.decel = decel;
			object reply = connection_.Send("RotaryMove", desc, typeof(CommTypes.MoveRotaryReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
			CommTypes.MoveRotaryReply rrep = (CommTypes.MoveRotaryReply)reply;
			// The segID from moveRotaryReply is passed back unchanged as the method's result.
			return rrep.segID;
		}

		#region Constructor

		public RotaryMove(Connection c)
		{
			this.connection_ = c;
		}
		#endregion

		public class CommTypes 
		{

			[System.Xml.Serialization.XmlRoot("moveRotary")]
			public class MoveRotary 
			{
				#region Message Types

				/// <summary>
				/// Each field is written as the child element named in its attribute under a
				/// moveRotary root; type goes out as a 16-bit integer and nRevs as a 32-bit
				/// integer.
				/// </summary>
				[System.Xml.Serialization.XmlElement("axisGroup")]
				public string axisGroup;


				[System.Xml.Serialization.XmlElement("type")]
				public System.Int16 type;


				[System.Xml.Serialization.XmlElement("nRevs")]
				public System.Int32 nRevs;


				[System.Xml.Serialization.XmlElement("pos")]
				public double pos;


				[System.Xml.Serialization.XmlElement("vel")]
				public double vel;


				[System.Xml.Serialization.XmlElement("accel")]
				public double accel;


				[System.Xml.Serialization.XmlElement("decel")]
				public double decel;
				#endregion

			}

			[System.Xml.Serialization.XmlRoot("moveRotaryReply")]
			public class MoveRotaryReply 
			{
				#region Message Types

				[System.Xml.Serialization.XmlElement("segID")]
				public ulong segID;
				#endregion

			}
		}
	}
}
