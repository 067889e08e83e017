/*
 * Wraps axis and axis-group requests as XML-serializable command objects and sends each one
 * through the shared connection_ under the module name "AxisManager". Every public method builds
 * one CommTypes request and passes it to Send along with the reply type it expects. A MessageError
 * result becomes an Exception carrying its returned text; any other result is cast to that reply
 * type. The only state kept is the connection given to the constructor.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <title>AxisManager</title>
    public class AxisManager : IAxisManager
    {

	/// <summary>
	/// Every call goes through this connection; it is set once by the constructor and never
	/// replaced.
	/// </summary>
	protected Connection connection_ ;

	public AxisManager( Connection c )
	{
	    connection_ = c ;
	}

	/// <summary>
	/// The XmlRoot and XmlElement strings are the element names sent over the connection, so
	/// changing one of them changes the message.
	/// </summary>
	public class CommTypes
	{
	    /// <summary>
	    /// This class has no fields, so it serializes to an empty getAxes element and the element
	    /// name alone is the command.
	    /// </summary>
	    [XmlRoot ("getAxes")]
	    public class GetAxes
	    {
	    }

	    [XmlRoot ("getAxesReply")]
	    public class GetAxesReply
	    {
		/// <summary>
		/// Putting XmlElement on an array makes XmlSerializer write one axisName element per entry,
		/// with no wrapping element.
		/// </summary>
		[XmlElement ("axisName")]
		public string[] axisName;
	    }

	    [XmlRoot ("getAxisGroups")]
	    public class GetAxisGroups
	    {
	    }

	    [XmlRoot ("getAxisGroupsReply")]
	    public class GetAxisGroupsReply
	    {
		[XmlElement ("groupName")]
		public string[] groupName;
	    }

	    [XmlRoot ("groupAxes")]
	    public class GroupAxes
	    {
		[XmlElement ("axes")]
		public string[] axes;
		[XmlElement ("groupName")]
		public string groupName;
	    }

	    [XmlRoot ("ungroupAxes")]
	    public class UngroupAxes
	    {
		[XmlElement ("groupName")]
		public string groupName;
	    }

	    [XmlRoot ("getMaxAxisCount")]
	    public class GetMaxAxisCount
	    {
	    }

	    [XmlRoot ("getMaxAxisCountReply")]
	    public class GetMaxAxisCountReply
	    {
		[XmlElement ("count")]
		public System.UInt32 count;
	    }
	}

        public virtual void GetAxes( out string[] axisName )
        {	
	    CommTypes.GetAxes cmd = new CommTypes.GetAxes() ;
	
	    // The reply type tells Send what to deserialize; a result that is neither MessageError nor
	    // GetAxesReply makes the cast below throw InvalidCastException.
	    Object msg = connection_.Send( "AxisManager", cmd, typeof(CommTypes.GetAxesReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	    CommTypes.GetAxesReply reply = (CommTypes.GetAxesReply) msg ;
	    axisName = reply.axisName ;
        }

        public virtual void GetAxisGroups( out string[] groupName )
        {	
	    CommTypes.GetAxisGroups cmd = new CommTypes.GetAxisGroups() ;
	
	    Object msg = connection_.Send( "AxisManager", cmd, typeof(CommTypes.GetAxisGroupsReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	    CommTypes.GetAxisGroupsReply reply = (CommTypes.GetAxisGroupsReply) msg ;
	    groupName = reply.groupName ;
        }

        public virtual void GroupAxes( string[] axes, string groupName )
        {	
	    CommTypes.GroupAxes cmd = new CommTypes.GroupAxes() ;
	    cmd.axes = axes ;
	    cmd.groupName = groupName ;
	
	    // AckReply carries nothing the caller needs, so only the error check matters and the reply
	    // is dropped.
	    Object msg = connection_.Send( "AxisManager", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }

        public virtual void UngroupAxes( string groupName )
        {	
	    CommTypes.UngroupAxes cmd = new CommTypes.UngroupAxes() ;
	    cmd.groupName = groupName ;
	
	    Object msg = connection_.Send( "AxisManager", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }

	/// <returns> The max count </returns>
        public virtual UInt32 GetMaxAxisCount(  )
        {	
	    CommTypes.GetMaxAxisCount cmd = new CommTypes.GetMaxAxisCount() ;
	
	    Object msg = connection_.Send( "AxisManager", cmd, typeof(CommTypes.GetMaxAxisCountReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	    CommTypes.GetMaxAxisCountReply reply = (CommTypes.GetMaxAxisCountReply) msg ;
	    // count is an unsigned 32-bit value, which matches the method's UInt32 return type.
	    return reply.count ;
        }
    }

}
