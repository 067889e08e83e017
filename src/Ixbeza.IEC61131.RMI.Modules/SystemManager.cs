/*
 * Remote commands for a controller's system-level functions: reading its version string, rebooting
 * it and pinging it. Each method sends an element-only request under the "SystemManager" module
 * name and turns a MessageError into a plain Exception with the returned text. The getters return
 * the single string field of their reply.
 */
using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
public class SystemManager : ISystemManager
{
   public class CommTypes
   {
    //System Version
    [XmlRoot("getVersion")]
    public class GetVersion
    {
    }

    [XmlRoot("getVersionReply")]
    public class GetVersionReply
    {
       [XmlElement("version")]
       public String version;
    }


    [XmlRoot("reboot")]
    public class Reboot
    {
    }

    [XmlRoot("ping")]
    public class Ping
    {
    }

    [XmlRoot("pingReply")]
    public class PingReply
    {
       [XmlElement("pong")]
       public String pong;
    }
   }

   public SystemManager(Connection c)
   {
      connection_ = c;
   }
   //Get System Version
   protected Connection connection_;
   /// <summary>
   /// The version string is returned as received; it is null if the reply has no version element.
   /// </summary>
   public virtual String GetVersion()
   {
      CommTypes.GetVersion c = new CommTypes.GetVersion();

      Object r = connection_.Send("SystemManager", c, typeof(CommTypes.GetVersionReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      CommTypes.GetVersionReply rr = (CommTypes.GetVersionReply)r;
      return rr.version;
   }

   /// <summary>
   /// Only an AckReply is expected; its content is discarded once it is known not to be an error.
   /// </summary>
   public virtual void Reboot()
   {
      CommTypes.Reboot c = new CommTypes.Reboot();

      Object r = connection_.Send("SystemManager", c, typeof(AckReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }


   /// <summary>
   /// Useful as a round-trip check: success means the controller answered with a pingReply, and the
   /// pong text is returned unchanged.
   /// </summary>
   public virtual String Ping()
   {
      CommTypes.Ping c = new CommTypes.Ping();

      Object r = connection_.Send("SystemManager", c, typeof(CommTypes.PingReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      CommTypes.PingReply rr = (CommTypes.PingReply)r;
      return rr.pong;
   }
}
}
