using System;
using System.Xml.Serialization;

//User defined types from MotEvent.h

namespace Ixbeza.IEC61131.RMI.Modules
{
	/// <title>AxisGroupData</title> 
	/// <description>Position, velocity, acceleration and torque information for every axis of an axis group</description> 
	/// <argument name="frame">e.g. BASE, WORLD or USER</argument> 
        [XmlRoot ()] 
        public class AxisGroupData 
        { 
            [XmlElement ("frame")]
            public string frame; 
            /// <summary>
            /// Axis entries appear as repeated "axis" elements; index ties each one to its axis, so
            /// array position and axis index need not agree.
            /// </summary>
            [XmlElement ("axis")]
            public Axis[] axis; 

	    [XmlRoot ()] 
	    public class Axis
	    {
		[XmlElement ("index")]
		public Int32 index; 
		[XmlElement ("pos")]
		public Double pos; 
		[XmlElement ("vel")]
		public Double vel; 
		[XmlElement ("accel")]
		public Double accel; 
		[XmlElement ("trq")]
		public Double trq;
	    }
        }

	/// <title>AxisGroupFrameInfo</title> 
	/// <description>Describes a frame of an axis group</description> 
	/// <argument name="name">e.g. BASE, WORLD or USER</argument> 
        [XmlRoot ()] 
        public class AxisGroupFrameInfo 
        { 
            [XmlElement ("name")]
            public string name; 
            [XmlElement ("axis")]
            public string[] axis; 
        }

	/// <title>AxisGroupDataEvent</title> 
	/// <description>Periodic group status</description> 
	/// <argument name="data">Position, velocity, acceleration and torque information for all available frames</argument> 
        [XmlRoot ()] 
        public class AxisGroupDataEvent 
        { 
            [XmlElement ("groupName")]
            public string groupName; 
            /// <summary>
            /// One AxisGroupData per available frame, each carrying its own frame name.
            /// </summary>
            [XmlElement ("data")]
            public AxisGroupData[] data; 
        }

	/// <title>SegmentEvent</title> 
	/// <description>Describes the event of a motion segment and a axis group</description> 
	/// <argument name="eventType">Describes the type of the event</argument> 
	/// <argument name="segID">Id of corresponding segment</argument> 
	/// <argument name="axisGroup">Name of the axis group</argument> 
        [XmlRoot ()] 
        public class SegmentEvent 
        { 
            /// <summary>
            /// The value is transmitted as a plain Int16 and matches the EventType numbers below;
            /// the enum is not used for the field, so unknown numbers still deserialize.
            /// </summary>
            [XmlElement ("eventType")]
            public Int16 eventType; 
            /// <summary>
            /// Per the description, segment ids are unique only on the host, so they should not be
            /// compared across hosts.
            /// </summary>
            [XmlElement ("segID")]
            public UInt64 segID; 
            [XmlElement ("axisGroup")]
            public string axisGroup;

	    //User defined types

	    public enum EventType
	    {
		added   = 0,
		removed = 1,
		started = 2,
		completed = 3,
		aborted   = 4,
		paused    = 5,
		resumed   = 6,
		queueEmpty = 7,
		atTarget   = 8,
		stopped    = 9,
		overridden = 10,
		changedMaxSpeed = 11
	    }
        }

	/// <title>SegmentInfo</title> 
	/// <description>Information about a motion segment</description> 
	/// <argument name="segID">simple incrementing integer, this is unique only on the host</argument> 
	/// <argument name="segType">type of this segment: Linear, Circular, Helical, Velocity</argument> 
	/// <argument name="state">experimental</argument> 
        [XmlRoot ()] 
        public class SegmentInfo 
        { 
            [XmlElement ("segID")]
            public UInt64 segID; 
            /// <summary>
            /// Carries a SegType value as a raw Int16; the enum numbers below are the wire values.
            /// </summary>
            [XmlElement ("segType")]
            public Int16 segType; 
            /// <summary>
            /// Carries a State value as a raw Int16, using the numbers in the State enum.
            /// </summary>
            [XmlElement ("state")]
            public Int16 state; 
            [XmlElement ("targetPos")]
            public TargetPos targetPos; 
            [XmlElement ("targetVel")]
            public TargetVel targetVel;

	    //User defined types

            [XmlRoot ()] 
            public class TargetPos 
            { 
                /// <summary>
                /// Target data is a flat list of doubles with one repeated "data" element per
                /// value.
                /// </summary>
                [XmlElement ("data")]
                public System.Double[] data; 
            }

            [XmlRoot ()] 
            public class TargetVel 
            { 
                [XmlElement ("data")]
                public System.Double[] data; 
            }

            /// <summary>
            /// Wire values for segType; keep the numbers fixed.
            /// </summary>
            public enum SegType
            {
                other = 0,
                linear = 1,
                circular = 2,
                helical = 3,
                velocity = 4,
                torque = 5
            }

            public enum State
            {
                unknown    = 0,
                queued     = 1,
                inProgress = 2,
                paused     = 3,
                completed  = 4,
                unattached = 5
            }
        }

	/// <title>GroupStatus</title> 
	/// <description>what status the motion group is in</description> 
        [XmlRoot ()] 
        public class GroupStatus 
        { 
            /// <summary>
            /// Both flags are non-nullable, so an element missing from the message reads as false.
            /// </summary>
            [XmlElement ("active")]
            public Boolean active; 
            [XmlElement ("singleStep")]
            public Boolean singleStep; 
        }

}
