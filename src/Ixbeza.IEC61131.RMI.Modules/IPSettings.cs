/*
 * Remote accessors for a controller's network settings: hostname, IP address, subnet mask, gateway
 * and DHCP-client status. Each public method fills one of the nested XmlSerializer message classes
 * and passes it to Connection.Send under the "IPSettings" module name, together with the type it
 * expects back. A MessageError result becomes a plain Exception carrying the error's returned
 * text. Setters expect an AckReply and discard it, while getters cast the result to their reply
 * class and return its one field. The only state is the connection given to the constructor, which
 * every method uses.
 */
using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
public class IPSettings : IIPSettings
{
   /// <summary>
   /// The XmlRoot and XmlElement strings fix the element names in the serialized XML, so renaming a
   /// C# class or field leaves the messages unchanged but editing an attribute string does not.
   /// </summary>
   public class CommTypes
   {
    //Setter/getter classes for hostname
    [XmlRoot("setHostname")]
    public class SetHostname
    {
       [XmlElement("hostname")]
       public String hostname;
       /// <summary>
       /// target is sent as a 16-bit signed value exactly as the caller passed it; no range check
       /// is made here.
       /// </summary>
       [XmlElement("target")]
       public short target;
    }


    [XmlRoot("getHostname")]
    public class GetHostname
    {
       [XmlElement("target")]
       public short target;
    }

    /// <summary>
    /// Reply classes are filled by deserializing the controller's answer; if the hostname element
    /// is absent, the field keeps its default of null.
    /// </summary>
    [XmlRoot("getHostnameReply")]
    public class GetHostnameReply
    {
       [XmlElement("hostname")]
       public String hostname;
    }


    //Setter/getter classes for ipAddr

    [XmlRoot("setIPAddress")]
    public class SetIPAddress
    {
       [XmlElement("ipAddr")]
       public String ipAddr;
       [XmlElement("target")]
       public short target;
    }


    [XmlRoot("getIPAddress")]
    public class GetIPAddress
    {
       [XmlElement("target")]
       public short target;
    }

    [XmlRoot("getIPAddressReply")]
    public class GetIPAddressReply
    {
       [XmlElement("ipAddr")]
       public String ipAddr;
    }


    //Setter/getter classes for subnetMask

    [XmlRoot("setSubnetMask")]
    public class SetSubnetMask
    {
       [XmlElement("subnetMask")]
       public String subnetMask;
       [XmlElement("target")]
       public short target;
    }


    [XmlRoot("getSubnetMask")]
    public class GetSubnetMask
    {
       [XmlElement("target")]
       public short target;
    }

    [XmlRoot("getSubnetMaskReply")]
    public class GetSubnetMaskReply
    {
       [XmlElement("subnetMask")]
       public String subnetMask;
    }


    //Commands to check if controller is a DHCP client

    [XmlRoot("isDHCPClient")]
    public class IsDHCPClient
    {
    }


    /// <summary>
    /// XmlSerializer reads xsd:boolean text (true, false, 1, 0) into enable; a missing element
    /// leaves it false.
    /// </summary>
    [XmlRoot("isDHCPClientReply")]
    public class IsDHCPClientReply
    {
       [XmlElement("enable")]
       public Boolean enable;
    }


    //Setter/getter classes for gateway

    [XmlRoot("setGateway")]
    public class SetGateway
    {
       [XmlElement("gateway")]
       public String gateway;
       [XmlElement("target")]
       public short target;
    }


    [XmlRoot("getGateway")]
    public class GetGateway
    {
       [XmlElement("target")]
       public short target;
    }

    [XmlRoot("getGatewayReply")]
    public class GetGatewayReply
    {
       [XmlElement("gateway")]
       public String gateway;
    }

   }

   /// <summary>
   /// The connection is stored unchecked, so a null connection shows up only as a
   /// NullReferenceException on the first remote call.
   /// </summary>
   public IPSettings(Connection c)
   {
      connection_ = c;
   }

   protected Connection connection_;


   //Setter and getter code for hostname
   public virtual void SetHostname(String hostname, short target)
   {
      CommTypes.SetHostname c = new CommTypes.SetHostname();

      c.hostname = hostname;
      c.target = target;

      // The reply type tells Send what to deserialize into; for a setter the AckReply is only a
      // confirmation and is dropped once it is known not to be a MessageError.
      Object r = connection_.Send("IPSettings", c, typeof(AckReply));
      // Failures surface as the base Exception type with the controller's text as the message, so
      // callers cannot catch them by a narrower type.
      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }
   public virtual String GetHostname(short target)
   {
      CommTypes.GetHostname c = new CommTypes.GetHostname();

      c.target = target;

      Object r = connection_.Send("IPSettings", c, typeof(CommTypes.GetHostnameReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      // If Send returns anything other than a MessageError or a GetHostnameReply, this cast throws
      // InvalidCastException.
      CommTypes.GetHostnameReply rr = (CommTypes.GetHostnameReply)r;
      return rr.hostname;
   }


   //Setter and getter code for ipAddr
   public virtual void SetIPAddress(String ipAddr, short target)
   {
      CommTypes.SetIPAddress c = new CommTypes.SetIPAddress();

      c.ipAddr = ipAddr;
      c.target = target;

      Object r = connection_.Send("IPSettings", c, typeof(AckReply));
      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }
   public virtual String GetIPAddress(short target)
   {
      CommTypes.GetIPAddress c = new CommTypes.GetIPAddress();

      c.target = target;

      Object r = connection_.Send("IPSettings", c, typeof(CommTypes.GetIPAddressReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      CommTypes.GetIPAddressReply rr = (CommTypes.GetIPAddressReply)r;
      return rr.ipAddr;
   }


   //Setter and getter code for subnetMask
   public virtual void SetSubnetMask(String subnetMask, short target)
   {
      CommTypes.SetSubnetMask c = new CommTypes.SetSubnetMask();

      c.subnetMask = subnetMask;
      c.target = target;

      Object r = connection_.Send("IPSettings", c, typeof(AckReply));
      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }
   public virtual String GetSubnetMask(short target)
   {
      CommTypes.GetSubnetMask c = new CommTypes.GetSubnetMask();

      c.target = target;

      Object r = connection_.Send("IPSettings", c, typeof(CommTypes.GetSubnetMaskReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      CommTypes.GetSubnetMaskReply rr = (CommTypes.GetSubnetMaskReply)r;
      return rr.subnetMask;
   }


   //Command to check if controller is a DHCP client
   public virtual Boolean IsDHCPClient()
   {
      // Unlike the other requests, this one carries no target, so the isDHCPClient element is sent
      // empty.
      CommTypes.IsDHCPClient c = new CommTypes.IsDHCPClient();

      Object r = connection_.Send("IPSettings", c, typeof(CommTypes.IsDHCPClientReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      CommTypes.IsDHCPClientReply rr = (CommTypes.IsDHCPClientReply)r;
      // Returns false both when the controller reports false and when the reply lacks the enable
      // element.
      return rr.enable;
   }


   //Setter and getter code for gateway
   public virtual void SetGateway(String gateway, short target)
   {
      CommTypes.SetGateway c = new CommTypes.SetGateway();

      c.gateway = gateway;
      c.target = target;

      Object r = connection_.Send("IPSettings", c, typeof(AckReply));
      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }
   /// <summary>
   /// Same round trip as the other getters; a null result means the reply carried no gateway
   /// element.
   /// </summary>
   public virtual String GetGateway(short target)
   {
      CommTypes.GetGateway c = new CommTypes.GetGateway();

      c.target = target;

      Object r = connection_.Send("IPSettings", c, typeof(CommTypes.GetGatewayReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      CommTypes.GetGatewayReply rr = (CommTypes.GetGatewayReply)r;
      // The string is returned as received, with no parsing or validation of the address format.
      return rr.gateway;
   }
}
}
