/*
 * Sends linear move commands to the controller and returns the segment id that the controller
 * assigns. Each public method copies its arguments into the matching CommTypes request class and
 * passes it to connection_.Send with the command name "LinearMove" and the reply type it expects.
 * A MessageError reply is turned into an exception; any other reply is cast to that reply type and
 * its segID is returned. The connection given to the constructor is the only state, and every move
 * call uses it. The nested request and reply classes use XmlRoot and XmlElement attributes to set
 * the element names sent and received.
 */
using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
	/// <summary>
	/// Summary description for LinearMove.
	/// </summary>
	public class LinearMove : ILinearMove
	{
        /// <summary>
        /// Set only by the constructor; every move method sends through this connection, and it is
        /// protected so subclasses can use it too.
        /// </summary>
        protected Connection connection_;

        /// <summary>
        /// Applies one velocity, acceleration and deceleration to the whole move; the pos array
        /// reference is stored in the request without being copied.
        /// </summary>
        public virtual UInt64 MoveLinear(string axisGroup,double [] pos,double vel,double accel,double decel)
        {
            CommTypes.MoveLinear cmd = new  CommTypes.MoveLinear();
            cmd.axisGroup = axisGroup;
            cmd.pos = pos;
            cmd.vel = vel;
            cmd.accel = accel;
            cmd.decel = decel;

            // All four methods pass the same command name and differ only in the request object
            // and the reply type they expect.
            object reply = connection_.Send("LinearMove", cmd, typeof(CommTypes.MoveLinearReply));
            if(reply is MessageError)
            {
                // The controller's error text in returned becomes the message of a plain
                // System.Exception, so callers catching RMIError will not catch this.
                throw new Exception(((MessageError)reply).returned);
            }

            // Any reply that is not a MessageError is cast directly, so a reply of another type
            // would raise InvalidCastException here.
            CommTypes.MoveLinearReply dataReply = (CommTypes.MoveLinearReply)reply;
            // This is the kind of segment id that IAxisGroup.GetSegmentInfo takes to query the
            // segment's state.
            return dataReply.segID;
        }

        /// <summary>
        /// Same as MoveLinear, but velocity, acceleration and deceleration are arrays rather than
        /// single values; this code does not check their lengths against pos.
        /// </summary>
        public virtual UInt64 MoveLinearWithConstraints(string axisGroup,double [] pos,double [] vel,double [] accel,
            double [] decel)
        {
            CommTypes.MoveLinearWithConstraints cmd = new  CommTypes.MoveLinearWithConstraints();
            cmd.axisGroup = axisGroup;
            cmd.pos = pos;
            cmd.vel = vel;
            cmd.accel = accel;
            cmd.decel = decel;

            object reply = connection_.Send("LinearMove", cmd, typeof(CommTypes.MoveLinearWithConstraintsReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            CommTypes.MoveLinearWithConstraintsReply dataReply = (CommTypes.MoveLinearWithConstraintsReply)reply;
            return dataReply.segID;
        }

        /// <summary>
        /// Identical to MoveLinear except that the frame name is passed through unchanged in the
        /// request's frame element.
        /// </summary>
        public virtual UInt64 MoveLinearByFrame(string axisGroup,string frame,double [] pos,double vel,double accel,double decel)
        {
            CommTypes.MoveLinearByFrame cmd = new  CommTypes.MoveLinearByFrame();
            cmd.axisGroup = axisGroup;
            cmd.frame = frame;
            cmd.pos = pos;
            cmd.vel = vel;
            cmd.accel = accel;
            cmd.decel = decel;

            object reply = connection_.Send("LinearMove", cmd, typeof(CommTypes.MoveLinearByFrameReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            CommTypes.MoveLinearByFrameReply dataReply = (CommTypes.MoveLinearByFrameReply)reply;
            return dataReply.segID;
        }
        
        /// <summary>
        /// Combines the frame name with per-element velocity, acceleration and deceleration arrays;
        /// lengths are sent as given.
        /// </summary>
        public virtual UInt64 MoveLinearByFrameWithConstraints(string axisGroup,string frame,double [] pos,
            double [] vel,double [] accel,double [] decel)
        {
            CommTypes.MoveLinearByFrameWithConstraints cmd = new  CommTypes.MoveLinearByFrameWithConstraints();
            cmd.axisGroup = axisGroup;
            cmd.frame = frame;
            cmd.pos = pos;
            cmd.vel = vel;
            cmd.accel = accel;
            cmd.decel = decel;

            object reply = connection_.Send("LinearMove", cmd, typeof(CommTypes.MoveLinearByFrameWithConstraintsReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            CommTypes.MoveLinearByFrameWithConstraintsReply dataReply = (CommTypes.MoveLinearByFrameWithConstraintsReply)reply;
            return dataReply.segID;
        }
        
        /// <summary>
        /// Stores the connection that every move method sends through.
        /// </summary>
        public LinearMove(Connection c)
        {
            connection_ = c;
        }

        /// <summary>
        /// Request and reply pairs for the four move calls; XmlRoot gives each root element name.
        /// With XmlSerializer, an array field marked XmlElement is written as repeated elements
        /// with no wrapper, so pos {1.5, 2.0} becomes two pos elements.
        /// </summary>
        public class CommTypes
        {

            [System.Xml.Serialization.XmlRoot("moveLinear")]
            public class MoveLinear{ 
                [System.Xml.Serialization.XmlElement("axisGroup")]
                public string axisGroup;
                [System.Xml.Serialization.XmlElement("pos")]
                public double [] pos;
                [System.Xml.Serialization.XmlElement("vel")]
                public double vel;
                [System.Xml.Serialization.XmlElement("accel")]
                public double accel;
                [System.Xml.Serialization.XmlElement("decel")]
                public double decel;
	        }
            /// <summary>
            /// All four reply classes hold only segID; they stay separate because each has its own
            /// root element name.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("moveLinearReply")]
            public class MoveLinearReply{ 
                [System.Xml.Serialization.XmlElement("segID")]
                public UInt64 segID;
	        }
            /// <summary>
            /// Differs from MoveLinear only in that vel, accel and decel are arrays, each written
            /// as repeated elements.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("moveLinearWithConstraints")]
            public class MoveLinearWithConstraints{ 
                [System.Xml.Serialization.XmlElement("axisGroup")]
                public string axisGroup;
                [System.Xml.Serialization.XmlElement("pos")]
                public double [] pos;
                [System.Xml.Serialization.XmlElement("vel")]
                public double [] vel;
                [System.Xml.Serialization.XmlElement("accel")]
                public double [] accel;
                [System.Xml.Serialization.XmlElement("decel")]
                public double [] decel;
	        }
            [System.Xml.Serialization.XmlRoot("moveLinearWithConstraintsReply")]
            public class MoveLinearWithConstraintsReply{ 
                [System.Xml.Serialization.XmlElement("segID")]
                public UInt64 segID;
	        }
            [System.Xml.Serialization.XmlRoot("moveLinearByFrame")]
            public class MoveLinearByFrame{ 
                [System.Xml.Serialization.XmlElement("axisGroup")]
                public string axisGroup;
                [System.Xml.Serialization.XmlElement("frame")]
                public string frame;
                [System.Xml.Serialization.XmlElement("pos")]
                public double [] pos;
                [System.Xml.Serialization.XmlElement("vel")]
                public double vel;
                [System.Xml.Serialization.XmlElement("accel")]
                public double accel;
                [System.Xml.Serialization.XmlElement("decel")]
                public double decel;
	        }
            [System.Xml.Serialization.XmlRoot("moveLinearByFrameReply")]
            public class MoveLinearByFrameReply{ 
                [System.Xml.Serialization.XmlElement("segID")]
                public UInt64 segID;
	        }
            /// <summary>
            /// Carries both frame and the per-element arrays, matching
            /// MoveLinearByFrameWithConstraints above.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("moveLinearByFrameWithConstraints")]
            public class MoveLinearByFrameWithConstraints{ 
                [System.Xml.Serialization.XmlElement("axisGroup")]
                public string axisGroup;
                [System.Xml.Serialization.XmlElement("frame")]
                public string frame;
                [System.Xml.Serialization.XmlElement("pos")]
                public double [] pos;
                [System.Xml.Serialization.XmlElement("vel")]
                public double [] vel;
                [System.Xml.Serialization.XmlElement("accel")]
                public double [] accel;
                [System.Xml.Serialization.XmlElement("decel")]
                public double [] decel;
	        }
            [System.Xml.Serialization.XmlRoot("moveLinearByFrameWithConstraintsReply")]
            public class MoveLinearByFrameWithConstraintsReply{ 
                [System.Xml.Serialization.XmlElement("segID")]
                public UInt64 segID;
	        }
	    }
    }
	
}
