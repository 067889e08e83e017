/*
 * Wraps the controller's "IPUnitSettings" module as typed calls for the hostname, unit lookup, IP
 * address, subnet mask, DHCP client and gateway. Each method fills one request class from
 * CommTypes and hands it, with the expected reply type, to Send on the stored connection. A
 * MessageError reply becomes a plain Exception carrying its text. Any other reply is cast and its
 * single field returned, or, for setters, ignored. The per-unit calls take a UInt16 unit and a
 * short target, while the hostname and gateway calls take only target. No state is kept besides
 * the connection and no call order is enforced, so every call is its own round trip.
 */
using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
	/// <summary>
	/// Summary description for IPUnitSettings.
	/// </summary>
	public class IPUnitSettings : IIPUnitSettings
	{
        /// <summary>
        /// Shared connection for all IP unit requests; it is assigned only in the constructor.
        /// </summary>
        protected Connection connection_;

        /// <summary>
        /// No null check is made here, so a null connection only shows up as a
        /// NullReferenceException at the first Send.
        /// </summary>
        public IPUnitSettings(Connection connection)
        {
            connection_ = connection;
        }

        /// <summary>
        /// Setters send to the "IPUnitSettings" module and expect an AckReply; nothing is returned
        /// on success, and a MessageError becomes an Exception.
        /// </summary>
        public virtual void SetHostname(string hostname,short target)
        {
            // A new request object is built per call and is not shared between calls.
            // XmlSerializer writes the fields in declaration order, so hostname goes before
            // target.
            CommTypes.SetHostname cmd = new  CommTypes.SetHostname();
            cmd.hostname = hostname;
            // target is sent as given; this code puts no range on it.
            cmd.target = target;

            // Send returns object, so the answer must be tested for MessageError before it is
            // treated as success. For setters the AckReply content is never read.
            object reply = connection_.Send("IPUnitSettings", cmd, typeof(AckReply));
            if(reply is MessageError)
            {
                // The controller's error text becomes the exception message and the MessageError
                // object is dropped, so callers can tell failures apart only by that text.
                throw new Exception(((MessageError)reply).returned);
            }
        }

        /// <summary>
        /// Reads back the value SetHostname writes, using the same hostname element name in the
        /// reply.
        /// </summary>
        public virtual string GetHostname(short target)
        {
            CommTypes.GetHostname cmd = new  CommTypes.GetHostname();
            cmd.target = target;

            // The reply type here must match the reply root the controller sends,
            // getHostnameReply, or the result cannot be read as that type.
            object reply = connection_.Send("IPUnitSettings", cmd, typeof(CommTypes.GetHostnameReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            // A null reply passes the MessageError test and casts to null, so the next line would
            // throw NullReferenceException. Any other unexpected type throws InvalidCastException
            // here.
            CommTypes.GetHostnameReply dataReply = (CommTypes.GetHostnameReply)reply;
            // If the reply had no hostname element, XmlSerializer leaves this field null and null
            // is returned, with no exception.
            return dataReply.hostname;
        }

        /// <summary>
        /// Takes no arguments, so the request element is empty and only its root name tells the
        /// controller what is asked.
        /// </summary>
        public virtual UInt16 GetNumIPUnits()
        {
            CommTypes.GetNumIPUnits cmd = new  CommTypes.GetNumIPUnits();

            // Only the reply type differs from the other getters. The empty request still goes
            // through the same module name.
            object reply = connection_.Send("IPUnitSettings", cmd, typeof(CommTypes.GetNumIPUnitsReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            CommTypes.GetNumIPUnitsReply dataReply = (CommTypes.GetNumIPUnitsReply)reply;
            // The count is a UInt16, so at most 65535 units can be reported.
            return dataReply.nUnits;
        }

        /// <summary>
        /// Maps a rack, slot and module position to the unit number that the per-unit calls below
        /// take.
        /// </summary>
        public virtual UInt16 GetUnitNumber(UInt16 rack,UInt16 slot,UInt16 module)
        {
            // For rack 0, slot 2 and module 1, the request serializes as a getUnitNumber element
            // holding rack 0, slot 2 and module 1, in that order.
            CommTypes.GetUnitNumber cmd = new  CommTypes.GetUnitNumber();
            cmd.rack = rack;
            cmd.slot = slot;
            cmd.module = module;

            object reply = connection_.Send("IPUnitSettings", cmd, typeof(CommTypes.GetUnitNumberReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            CommTypes.GetUnitNumberReply dataReply = (CommTypes.GetUnitNumberReply)reply;
            // Returned as is, without being compared with GetNumIPUnits, so any range check is
            // left to the controller.
            return dataReply.unit;
        }

        /// <summary>
        /// The address goes out as a string with no format check on this side; an invalid address
        /// is only reported if the controller answers with a MessageError.
        /// </summary>
        public virtual void SetIPAddress(UInt16 unit,string ipAddr,short target)
        {
            CommTypes.SetIPAddress cmd = new  CommTypes.SetIPAddress();
            cmd.unit = unit;
            cmd.ipAddr = ipAddr;
            cmd.target = target;

            object reply = connection_.Send("IPUnitSettings", cmd, typeof(AckReply));
            // Only failure is detected. Any reply that is not a MessageError, including null,
            // counts as success because AckReply is never cast.
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }
        }

        /// <summary>
        /// Needs both unit and target. The same unit number read from a different target can give a
        /// different address.
        /// </summary>
        public virtual string GetIPAddress(UInt16 unit,short target)
        {
            CommTypes.GetIPAddress cmd = new  CommTypes.GetIPAddress();
            cmd.unit = unit;
            cmd.target = target;

            // Mirrors SetIPAddress: the reply element is ipAddr, the same name the setter sends.
            object reply = connection_.Send("IPUnitSettings", cmd, typeof(CommTypes.GetIPAddressReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            // A wrong reply type fails at this cast before ipAddr is read.
            CommTypes.GetIPAddressReply dataReply = (CommTypes.GetIPAddressReply)reply;
            return dataReply.ipAddr;
        }

        /// <summary>
        /// The mask is a free string, just like the address, and is validated only by the
        /// controller.
        /// </summary>
        public virtual void SetSubnetMask(UInt16 unit,string subnetMask,short target)
        {
            CommTypes.SetSubnetMask cmd = new  CommTypes.SetSubnetMask();
            cmd.unit = unit;
            cmd.subnetMask = subnetMask;
            cmd.target = target;

            // Same acknowledgement handling as SetIPAddress: success is simply the absence of a
            // MessageError.
            object reply = connection_.Send("IPUnitSettings", cmd, typeof(AckReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }
        }

        public virtual string GetSubnetMask(UInt16 unit,short target)
        {
            CommTypes.GetSubnetMask cmd = new  CommTypes.GetSubnetMask();
            cmd.unit = unit;
            cmd.target = target;

            // The request carries the same unit and target elements as getIPAddress, and only the
            // root name differs.
            object reply = connection_.Send("IPUnitSettings", cmd, typeof(CommTypes.GetSubnetMaskReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            // When the reply lacks subnetMask, XmlSerializer leaves the field null and that null
            // is returned.
            CommTypes.GetSubnetMaskReply dataReply = (CommTypes.GetSubnetMaskReply)reply;
            return dataReply.subnetMask;
        }

        /// <summary>
        /// The enable flag is sent as an XML boolean element; IsDHCPClient reads the same field
        /// name back.
        /// </summary>
        public virtual void SetDHCPClient(UInt16 unit,bool enable,short target)
        {
            CommTypes.SetDHCPClient cmd = new  CommTypes.SetDHCPClient();
            cmd.unit = unit;
            // XmlSerializer writes a bool as true or false, so the enable element carries one of
            // those literals.
            cmd.enable = enable;
            cmd.target = target;

            object reply = connection_.Send("IPUnitSettings", cmd, typeof(AckReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }
        }

        public virtual bool IsDHCPClient(UInt16 unit,short target)
        {
            CommTypes.IsDHCPClient cmd = new  CommTypes.IsDHCPClient();
            cmd.unit = unit;
            cmd.target = target;

            // The reply root isDHCPClientReply is expected to hold a single enable element.
            object reply = connection_.Send("IPUnitSettings", cmd, typeof(CommTypes.IsDHCPClientReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            CommTypes.IsDHCPClientReply dataReply = (CommTypes.IsDHCPClientReply)reply;
            // A reply without enable deserializes to false, which cannot be told apart from DHCP
            // being off.
            return dataReply.enable;
        }

        /// <summary>
        /// The gateway has no unit argument, unlike the address and mask calls, so it is set per
        /// target and not per unit.
        /// </summary>
        public virtual void SetGateway(string gateway,short target)
        {
            CommTypes.SetGateway cmd = new  CommTypes.SetGateway();
            // A null gateway makes XmlSerializer leave out the gateway element entirely, so only
            // target is sent.
            cmd.gateway = gateway;
            cmd.target = target;

            object reply = connection_.Send("IPUnitSettings", cmd, typeof(AckReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }
        }

        /// <summary>
        /// Like GetHostname, this takes only target, matching the setter's lack of a unit argument.
        /// </summary>
        public virtual string GetGateway(short target)
        {
            CommTypes.GetGateway cmd = new  CommTypes.GetGateway();
            cmd.target = target;

            object reply = connection_.Send("IPUnitSettings", cmd, typeof(CommTypes.GetGatewayReply));
            if(reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }

            CommTypes.GetGatewayReply dataReply = (CommTypes.GetGatewayReply)reply;
            // A missing gateway element gives null here rather than an exception.
            return dataReply.gateway;
        }

        /// <summary>
        /// Request and reply shapes for this module; each reply class holds only the single value
        /// its getter returns.
        /// </summary>
        public class CommTypes
        {

            /// <summary>
            /// The wire names come from the attribute strings, not from the C# field names, so
            /// setHostname carries a hostname element and then a target element.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("setHostname")]
            public class SetHostname{ 
                [System.Xml.Serialization.XmlElement("hostname")]
                public string hostname;
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            /// <summary>
            /// Carries only target, so the hostname is read per target and not per unit.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("getHostname")]
            public class GetHostname{ 
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            [System.Xml.Serialization.XmlRoot("getHostnameReply")]
            public class GetHostnameReply{ 
                [System.Xml.Serialization.XmlElement("hostname")]
                public string hostname;
	        }
            /// <summary>
            /// An empty class on purpose: the serialized root element alone forms the request.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("getNumIPUnits")]
            public class GetNumIPUnits{ 
	        }
            /// <summary>
            /// The nUnits element name differs from the method name. The two sides are matched only
            /// through this attribute string.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("getNumIPUnitsReply")]
            public class GetNumIPUnitsReply{ 
                [System.Xml.Serialization.XmlElement("nUnits")]
                public UInt16 nUnits;
	        }
            /// <summary>
            /// The three UInt16 fields become three elements in declaration order, and each is
            /// limited to 0 to 65535.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("getUnitNumber")]
            public class GetUnitNumber{ 
                [System.Xml.Serialization.XmlElement("rack")]
                public UInt16 rack;
                [System.Xml.Serialization.XmlElement("slot")]
                public UInt16 slot;
                [System.Xml.Serialization.XmlElement("module")]
                public UInt16 module;
	        }
            /// <summary>
            /// The unit element name and UInt16 type are the same ones the per-unit requests use.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("getUnitNumberReply")]
            public class GetUnitNumberReply{ 
                [System.Xml.Serialization.XmlElement("unit")]
                public UInt16 unit;
	        }
            /// <summary>
            /// The element order is unit, ipAddr, target. Reordering the fields would change the
            /// order on the wire.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("setIPAddress")]
            public class SetIPAddress{ 
                [System.Xml.Serialization.XmlElement("unit")]
                public UInt16 unit;
                [System.Xml.Serialization.XmlElement("ipAddr")]
                public string ipAddr;
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            [System.Xml.Serialization.XmlRoot("getIPAddress")]
            public class GetIPAddress{ 
                [System.Xml.Serialization.XmlElement("unit")]
                public UInt16 unit;
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            [System.Xml.Serialization.XmlRoot("getIPAddressReply")]
            public class GetIPAddressReply{ 
                [System.Xml.Serialization.XmlElement("ipAddr")]
                public string ipAddr;
	        }
            /// <summary>
            /// Same layout as setIPAddress, with subnetMask in place of ipAddr.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("setSubnetMask")]
            public class SetSubnetMask{ 
                [System.Xml.Serialization.XmlElement("unit")]
                public UInt16 unit;
                [System.Xml.Serialization.XmlElement("subnetMask")]
                public string subnetMask;
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            [System.Xml.Serialization.XmlRoot("getSubnetMask")]
            public class GetSubnetMask{ 
                [System.Xml.Serialization.XmlElement("unit")]
                public UInt16 unit;
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            [System.Xml.Serialization.XmlRoot("getSubnetMaskReply")]
            public class GetSubnetMaskReply{ 
                [System.Xml.Serialization.XmlElement("subnetMask")]
                public string subnetMask;
	        }
            [System.Xml.Serialization.XmlRoot("setDHCPClient")]
            public class SetDHCPClient{ 
                [System.Xml.Serialization.XmlElement("unit")]
                public UInt16 unit;
                /// <summary>
                /// Serialized as true or false, and read back through isDHCPClientReply's enable
                /// field of the same name.
                /// </summary>
                [System.Xml.Serialization.XmlElement("enable")]
                public bool enable;
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            /// <summary>
            /// This request has the same unit and target shape as the other per-unit getters, and
            /// only the root name isDHCPClient selects the query.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("isDHCPClient")]
            public class IsDHCPClient{ 
                [System.Xml.Serialization.XmlElement("unit")]
                public UInt16 unit;
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            [System.Xml.Serialization.XmlRoot("isDHCPClientReply")]
            public class IsDHCPClientReply{ 
                [System.Xml.Serialization.XmlElement("enable")]
                public bool enable;
	        }
            /// <summary>
            /// Has no unit field, matching SetGateway's signature: gateway and target only.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("setGateway")]
            public class SetGateway{ 
                [System.Xml.Serialization.XmlElement("gateway")]
                public string gateway;
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            [System.Xml.Serialization.XmlRoot("getGateway")]
            public class GetGateway{ 
                [System.Xml.Serialization.XmlElement("target")]
                public short target;
	        }
            /// <summary>
            /// Like the other reply shapes, this holds a single field that GetGateway reads
            /// directly after the cast.
            /// </summary>
            [System.Xml.Serialization.XmlRoot("getGatewayReply")]
            public class GetGatewayReply{ 
                [System.Xml.Serialization.XmlElement("gateway")]
                public string gateway;
	        }
	    }
    }
	
}
