/*
 * Reads and writes logical output words on a controller and relays output-change events to local
 * handlers. Read and Write are single request/reply exchanges through the "LogicalOutput" module
 * of the connection. Local handlers register with a masked publisher keyed by output id. Whenever
 * the publisher reports that a key's combined mask has changed, the constructor's delegate
 * replaces the controller-side subscription for that id. OutputEvents arriving on the connection
 * are republished with their own id and mask, so handlers are matched on both.
 */
using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
public class LogicalOutput : ILogicalOutput
{
   /// <summary>
   /// Mask arithmetic for the publisher: Compose ORs masks (0x1 and 0x4 give 0x5), and Overlaps is
   /// true when any bit is shared (0x5 and 0x2 give false).
   /// </summary>
   protected class MaskComposer : MaskedPublisher<OutputEvent, UInt64>.IComposer 
   {
      public UInt64 Compose(UInt64 m1, UInt64 m2) 
      {
          return m1 | m2;
      }
    
      public bool Equals(UInt64 m1, UInt64 m2) 
      {
          return m1 == m2;
      }
    
      public bool Overlaps(UInt64 m1, UInt64 m2) 
      {
          return (m1 & m2) != 0;
      }
   }

   public class CommTypes
   {
    [XmlRoot("read")]
    public class Read
    {
       [XmlElement("id")]
       public UInt64 id;
    }
    
    [XmlRoot("readReply")]
    public class ReadReply
    {
       [XmlElement("val")]
       public UInt64 val;
    }
    
    [XmlRoot("write")]
    public class Write
    {
       [XmlElement("id")]
       public UInt64 id;
    
       [XmlElement("val")]
       public UInt64 val;
    
       [XmlElement("mask")]
       public UInt64 mask;
    }
    
    [XmlRoot("subscribeOutputEvent")]
    public class SubscribeOutputEvent
    {
       [XmlElement("id")]
       public UInt64 id;
    
       [XmlElement("mask")]
       public UInt64 mask;
    
       [XmlElement("sub")]
       public String sub;
    }
    
    [XmlRoot("unsubscribeOutputEvent")]
    public class UnsubscribeOutputEvent
    {
       [XmlElement("id")]
       public UInt64 id;
    
       [XmlElement("mask")]
       public UInt64 mask;
    
       [XmlElement("sub")]
       public String sub;
    }

   }

   protected Connection connection_;
   /// <summary>
   /// The three type arguments are the event type, the mask type and the key type; the key is the
   /// output id.
   /// </summary>
   protected CompositeMaskedPublisher<OutputEvent, UInt64, UInt64> publisher_;
   protected MaskComposer composer_ = new MaskComposer();

   public LogicalOutput(Connection c)
   {
      connection_ = c;
      connection_.AddEventHandler(typeof(OutputEvent), new Connection.EventOccurred(OutputEventOccurred));
      publisher_ = new CompositeMaskedPublisher<OutputEvent, UInt64, UInt64>(composer_, 0);
      // The handler is the only place controller subscriptions are sent, so every Subscribe or
      // Unsubscribe call on the publisher can lead to network traffic.
      publisher_.CompositeMaskChanged += delegate(object source, CompositeMaskedPublisher<OutputEvent,UInt64,UInt64>.CompositeMaskedEvent evt)
      {
         // The old mask is removed before the new one is added, both under the name "lo" plus the
         // id plus "Subscription" (id 7 gives "lo7Subscription"). A zero mask on either side skips
         // that step, so a change from 0 to 0x1 sends only a subscribe.
         if(evt.oldMask != 0) UnsubscribeOutputEvent(evt.key, evt.oldMask, "lo" + evt.key + "Subscription");
         if(evt.newMask != 0) SubscribeOutputEvent(evt.key, evt.newMask, "lo" + evt.key + "Subscription");
      };
   }

   public virtual UInt64 Read(UInt64 id)
   {
      CommTypes.Read c = new CommTypes.Read();

      c.id = id;

      Object r = connection_.Send("LogicalOutput", c, typeof(CommTypes.ReadReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      CommTypes.ReadReply rr = (CommTypes.ReadReply)r;
      return rr.val;
   }

   /// <summary>
   /// val and mask are sent unchanged; this method does not combine them itself.
   /// </summary>
   public virtual void Write(UInt64 id, UInt64 val, UInt64 mask)
   {
      CommTypes.Write c = new CommTypes.Write();

      c.id = id;

      c.val = val;

      c.mask = mask;

      Object r = connection_.Send("LogicalOutput", c, typeof(AckReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }


   /// <summary>
   /// Protected and reached only from the composite-mask delegate, so the sub name always follows
   /// the "lo" + id + "Subscription" pattern.
   /// </summary>
   protected void SubscribeOutputEvent(UInt64 id, UInt64 mask, String sub)
   {
      CommTypes.SubscribeOutputEvent c = new CommTypes.SubscribeOutputEvent();

      c.id = id;

      c.mask = mask;

      c.sub = sub;

      Object r = connection_.Send("LogicalOutput", c, typeof(AckReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }

   protected  void UnsubscribeOutputEvent(UInt64 id, UInt64 mask, String sub)
   {
      CommTypes.UnsubscribeOutputEvent c = new CommTypes.UnsubscribeOutputEvent();

      c.id = id;

      c.mask = mask;

      c.sub = sub;

      Object r = connection_.Send("LogicalOutput", c, typeof(AckReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }


   public void AddOutputEventHandler(Subscriber<OutputEvent>.EventOccurred handler, UInt64 id, UInt64 mask)
   {
      // Note the argument order: the publisher takes the mask before the id, the reverse of this
      // method's parameters.
      publisher_.Subscribe(handler, mask, id);
   }

   public void RemoveOutputEventHandler(Subscriber<OutputEvent>.EventOccurred handler, UInt64 id, UInt64 mask)
   {
      // The same handler, id and mask must be passed as when adding, so the publisher can find the
      // registration.
      publisher_.Unsubscribe(handler, mask, id);
   }

   protected void OutputEventOccurred(Object sender, Connection.RemoteEvent evt)
   {
      // Any other event type delivered to this handler is ignored.
      if(evt.evt is OutputEvent)
      {
         OutputEvent oe = (OutputEvent) evt.evt;
         publisher_.Publish(oe, oe.mask, oe.id);
      }
   }
}
}
