/*
 * Client for the controller's Diagnostics module. Each of the five size queries hands its request
 * to GetSize, which expects a SizeReply and returns its size field, throwing the text of a
 * MessageError. MemoryEvent messages from the connection are published to every handler added with
 * AddMemoryEventHandler. The publisher's list-not-empty and list-empty events send
 * subscribeMemoryEvent and unsubscribeMemoryEvent under the fixed name memorySub.
 */
using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// All calls go to the "Diagnostics" module with the same send-then-throw-on-MessageError pattern
/// as the other modules.
/// </summary>
public class Diagnostics : IDiagnostics
{
   public class CommTypes
   {
    /// <summary>
    /// Requests with no fields still serialize as an empty root element, so the element name alone
    /// selects the query.
    /// </summary>
    [XmlRoot("getBytesFree")]
    public class GetBytesFree
    {
    }

    [XmlRoot("getMaxBlockSize")]
    public class GetMaxBlockSize
    {
    }

    [XmlRoot("getTotalMemorySize")]
    public class GetTotalMemorySize
    {
    }

    /// <summary>
    /// fsName selects the file system and is passed through without any check here.
    /// </summary>
    [XmlRoot("getFSTotalMemory")]
    public class GetFSTotalMemory
    {
       [XmlElement("fsName")]
       public String fsName;
    }

    [XmlRoot("getFSBytesFree")]
    public class GetFSBytesFree
    {
       [XmlElement("fsName")]
       public String fsName;
    }

    /// <summary>
    /// Every size query answers with this one reply shape.
    /// </summary>
    [XmlRoot("sizeReply")]
    public class SizeReply
    {
       [XmlElement("size")]
       public UInt64 size;
    }

    [XmlRoot("subscribeMemoryEvent")]
    public class SubscribeMemoryEvent
    {
       [XmlElement("subscription")]
       public String subscription;
    }

    [XmlRoot("unsubscribeMemoryEvent")]
    public class UnsubscribeMemoryEvent
    {
       [XmlElement("subscription")]
       public String subscription;
    }
   }

   protected Connection connection_;
   /// <summary>
   /// Not keyed, unlike the per-id publishers of the other modules: all handlers share one list and
   /// receive every memory event.
   /// </summary>
   protected Publisher<MemoryEvent> memoryPublisher_ = new Publisher<MemoryEvent>();

   public Diagnostics(Connection c)
   {
      connection_ = c;
      // Registers for every MemoryEvent the connection delivers, before any handler is added.
      connection_.AddEventHandler(typeof(MemoryEvent), new Connection.EventOccurred(RemoteEventOccurred));
      // One controller subscription serves every local handler.
      memoryPublisher_.SubscriptionListNotEmpty += delegate(object sender, EventArgs empty) { SendSubscription(new CommTypes.SubscribeMemoryEvent { subscription = "memorySub" }); };
      memoryPublisher_.SubscriptionListEmpty += delegate(object sender, EventArgs empty) { SendSubscription(new CommTypes.UnsubscribeMemoryEvent { subscription = "memorySub" }); };
   }

   /// <summary>
   /// Each query differs only in its request type, and all read the same size field of a sizeReply.
   /// </summary>
   public virtual UInt64 GetBytesFree()
   {
      return GetSize(new CommTypes.GetBytesFree());
   }

   public virtual UInt64 GetMaxBlockSize()
   {
      return GetSize(new CommTypes.GetMaxBlockSize());
   }

   public virtual UInt64 GetTotalMemorySize()
   {
      return GetSize(new CommTypes.GetTotalMemorySize());
   }

   public virtual UInt64 GetFSTotalMemory(String fsName)
   {
      return GetSize(new CommTypes.GetFSTotalMemory { fsName = fsName });
   }

   public virtual UInt64 GetFSBytesFree(String fsName)
   {
      return GetSize(new CommTypes.GetFSBytesFree { fsName = fsName });
   }

   public void AddMemoryEventHandler(Subscriber<MemoryEvent>.EventOccurred handler)
   {
      memoryPublisher_.Subscribe(handler);
   }

   public void RemoveMemoryEventHandler(Subscriber<MemoryEvent>.EventOccurred handler)
   {
      memoryPublisher_.Unsubscribe(handler);
   }

   protected void RemoteEventOccurred(object sender, Connection.RemoteEvent evt)
   {
      // Events of any other runtime type routed here are ignored.
      if(evt.evt is MemoryEvent) memoryPublisher_.Publish((MemoryEvent)evt.evt);
   }

   /// <summary>
   /// Example: GetFSBytesFree("X") sends getFSBytesFree with fsName X and returns the size field of
   /// the sizeReply. A MessageError is thrown with its text instead.
   /// </summary>
   protected UInt64 GetSize(Object c)
   {
      Object r = connection_.Send("Diagnostics", c, typeof(CommTypes.SizeReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      return ((CommTypes.SizeReply)r).size;
   }

   /// <summary>
   /// Called from the publisher's event handlers, so the exception goes to whatever code raised
   /// that publisher event.
   /// </summary>
   protected void SendSubscription(Object c)
   {
      Object r = connection_.Send("Diagnostics", c, typeof(AckReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }
}
}
