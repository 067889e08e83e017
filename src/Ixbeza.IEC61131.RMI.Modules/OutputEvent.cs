using System;
using System.Xml.Serialization;

//User defined types from Event.h

namespace Ixbeza.IEC61131.RMI.Modules
{
	/// <title>OutputEvent</title> 
	/// <description>MOTOPLUS style output events.</description> 
	/// <argument name="id">I/O address to use.</argument> 
	/// <argument name="val">Value to set for the I/O address</argument> 
	/// <argument name="mask">Mask for setting only specific bits.</argument> 
        [XmlRoot ()] 
        public class OutputEvent 
        { 
            [XmlElement ("id")]
            public UInt64 id; 
            [XmlElement ("val")]
            public UInt64 val; 
            /// <summary>
            /// Only bits set in mask are meant to take their value from val.
            /// </summary>
            [XmlElement ("mask")]
            public UInt64 mask; 
        }

}
