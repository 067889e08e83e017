using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
	/// <summary>
	/// Client for the controller's "VelocityMove" module.
	/// </summary>
	public class VelocityMove : IVelocityMove
	{
		protected Connection connection_;

		public VelocityMove( Connection c )
		{
			connection_ = c;
		}

		/// <summary>
		/// vel and tLimit are sent as given; the reply carries the segment ID of the queued move.
		/// </summary>
		public virtual UInt64 MoveVelocity ( String axisGroup, Double[] vel, Double[] tLimit )
		{
			CommTypes.MoveVelocity req = new CommTypes.MoveVelocity();
			req.axisGroup = axisGroup;
			req.vel = vel;
			req.tLimit = tLimit;
			object reply = connection_.Send( "VelocityMove", req, typeof(CommTypes.MoveVelocityReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}

			CommTypes.MoveVelocityReply rep = (CommTypes.MoveVelocityReply)reply ;
			return rep.segID;
		}

		// Comm types
		//
		public class CommTypes
		{
			[XmlRootAttribute("moveVelocity")]
			public class MoveVelocity
			{
				[XmlElementAttribute("axisGroup")]
				public string axisGroup;

				[XmlElementAttribute("vel")]
				public Double[] vel;

				[XmlElementAttribute("tLimit")]
				public Double[] tLimit;
			}

			[XmlRootAttribute("moveVelocityReply")]
			public class MoveVelocityReply
			{
				[XmlElementAttribute("segID")]
				public UInt64 segID;
			}
		}
	}
}
