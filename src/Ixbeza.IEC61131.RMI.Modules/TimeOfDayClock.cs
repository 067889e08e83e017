/*
 * Reads and sets the time, date and time-zone offset of the connected system by sending
 * XML-serializable CommTypes requests under the module name "TimeOfDayClock". Each setter sends a
 * request holding its value and expects an AckReply. Each getter sends an empty request and
 * returns the single field of the matching reply. Both kinds throw an Exception with the returned
 * text when Send yields a MessageError, and they share no state beyond connection_.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <title>TimeOfDayClock</title>
    public class TimeOfDayClock : ITimeOfDayClock
    {

	protected Connection connection_ ;

	public TimeOfDayClock( Connection c )
	{
	    connection_ = c ;
	}

	/// <summary>
	/// Each setter request and its getter reply use the same element name and field type ("time",
	/// "date", "offset"), so the value a getter returns has the type its setter accepts.
	/// </summary>
	public class CommTypes
	{
	    [XmlRoot ("setTime")]
	    public class SetTime
	    {
		[XmlElement ("time")]
		public SystemTime time;
	    }

	    [XmlRoot ("getTime")]
	    public class GetTime
	    {
	    }

	    [XmlRoot ("getTimeReply")]
	    public class GetTimeReply
	    {
		[XmlElement ("time")]
		public SystemTime time;
	    }

	    [XmlRoot ("setDate")]
	    public class SetDate
	    {
		[XmlElement ("date")]
		public SystemDate date;
	    }

	    [XmlRoot ("getDate")]
	    public class GetDate
	    {
	    }

	    [XmlRoot ("getDateReply")]
	    public class GetDateReply
	    {
		[XmlElement ("date")]
		public SystemDate date;
	    }

	    [XmlRoot ("setZone")]
	    public class SetZone
	    {
		/// <summary>
		/// An int holds whole hours only, so a zone such as +5:30 has no exact value here.
		/// </summary>
		[XmlElement ("offset")]
		public int offset;
	    }

	    [XmlRoot ("getZone")]
	    public class GetZone
	    {
	    }

	    [XmlRoot ("getZoneReply")]
	    public class GetZoneReply
	    {
		[XmlElement ("offset")]
		public int offset;
	    }
	}

        public virtual void SetTime( SystemTime time )
        {
	    CommTypes.SetTime cmd = new CommTypes.SetTime() ;
	    cmd.time = time ;
	
	    // Only a MessageError counts as failure; the acknowledgement itself is not inspected.
	    Object msg = connection_.Send( "TimeOfDayClock", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
        }

	/// <returns> The time </returns>
        public virtual SystemTime GetTime(  )
        {
	    CommTypes.GetTime cmd = new CommTypes.GetTime() ;
	
	    // The reply type passed here decides what Send deserializes; a result of any other type
	    // makes the cast below throw InvalidCastException.
	    Object msg = connection_.Send( "TimeOfDayClock", cmd, typeof(CommTypes.GetTimeReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	    CommTypes.GetTimeReply reply = (CommTypes.GetTimeReply) msg ;
	    return reply.time ;
        }

        public virtual void SetDate( SystemDate date )
        {
	    CommTypes.SetDate cmd = new CommTypes.SetDate() ;
	    cmd.date = date ;
	
	    Object msg = connection_.Send( "TimeOfDayClock", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
        }

	/// <returns> The date </returns>
        public virtual SystemDate GetDate(  )
        {
	    CommTypes.GetDate cmd = new CommTypes.GetDate() ;
	
	    Object msg = connection_.Send( "TimeOfDayClock", cmd, typeof(CommTypes.GetDateReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	    CommTypes.GetDateReply reply = (CommTypes.GetDateReply) msg ;
	    return reply.date ;
        }

	/// <param name="offset">Offset in hours</param>
        public virtual void SetZone( int offset )
        {
	    CommTypes.SetZone cmd = new CommTypes.SetZone() ;
	    // The offset goes out unchanged with no range check here, so any int, for example -5 or
	    // 99, reaches the remote side.
	    cmd.offset = offset ;
	
	    Object msg = connection_.Send( "TimeOfDayClock", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
        }

	/// <returns> time offset in hours </returns>
        public virtual int GetZone(  )
        {
	    CommTypes.GetZone cmd = new CommTypes.GetZone() ;
	
	    // The request carries no fields, so the getZone element name alone selects this query.
	    Object msg = connection_.Send( "TimeOfDayClock", cmd, typeof(CommTypes.GetZoneReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	    CommTypes.GetZoneReply reply = (CommTypes.GetZoneReply) msg ;
	    return reply.offset ;
        }
    }

}
