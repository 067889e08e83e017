/*
 * Client for the controller's AnalogInput module, reached through a shared Connection.
 * ReadAnalogInput sends a readAnalogInput request carrying the id and returns the val field of the
 * reply. Incoming AnalogInputEvent messages arrive at AnalogInputEventOccurred, which publishes
 * each one under its own id to the handlers added for that id. The publisher's list-not-empty and
 * list-empty events send subscribe and unsubscribe requests that expect an AckReply. A
 * MessageError reply on any path becomes an Exception carrying its text.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
	using System;
	using Ixbeza.IEC61131.RMI.Util;

	/// <summary>
	/// Client for the controller's "AnalogInput" module, built like AnalogOutput.
	/// </summary>
	public class AnalogInput : IAnalogInput 
	{
		#region Fields
		/// <summary>
		/// Used by reads, by subscription requests and by the event registration made in the
		/// constructor.
		/// </summary>
		protected Connection connection_;


		/// <summary>
		/// Keyed by input id. Its list events, hooked in the constructor, drive the controller-side
		/// subscriptions.
		/// </summary>
		protected Ixbeza.IEC61131.RMI.Util.CompositePublisher<AnalogInputEvent, UInt64> publisher_ =
			new Ixbeza.IEC61131.RMI.Util.CompositePublisher<AnalogInputEvent, UInt64>();
		#endregion

		#region Constructor
		public AnalogInput(Connection c)
		{
			this.connection_ = c;
			// Registers for every AnalogInputEvent the connection delivers. Picking handlers by id
			// is left to the publisher.
			this.connection_.AddEventHandler(typeof(AnalogInputEvent),
				new Connection.EventOccurred(this.AnalogInputEventOccurred));
			// One controller subscription per id, opened with the first local handler for it and
			// closed with the last; id 5 gives "ai5Subscription".
			this.publisher_.SubscriptionListNotEmpty +=
				new CompositePublisher<AnalogInputEvent, UInt64>.CompositePublisherEventHandler(
				(object sender, CompositePublisher<AnalogInputEvent, UInt64>.CompositePublisherEvent evt) =>
				{
					this.SendSubscription(new CommTypes.SubscribeAnalogInputEvent { id = evt.key, sub = "ai" + evt.key + "Subscription" });
				});
			this.publisher_.SubscriptionListEmpty +=
				new CompositePublisher<AnalogInputEvent, UInt64>.CompositePublisherEventHandler(
				(object sender, CompositePublisher<AnalogInputEvent, UInt64>.CompositePublisherEvent evt) =>
				{
					this.SendSubscription(new CommTypes.UnsubscribeAnalogInputEvent { id = evt.key, sub = "ai" + evt.key + "Subscription" });
				});
		}
		#endregion

		#region Comm Messaging Handling
		public void AddAnalogInputEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogInputEvent>.EventOccurred handler, UInt64 id)
		{
			this.publisher_.Subscribe(handler, id);
		}


		public void RemoveAnalogInputEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogInputEvent>.EventOccurred handler, UInt64 id)
		{
			this.publisher_.Unsubscribe(handler, id);
		}


		/// <summary>
		/// Events of any other runtime type are ignored. The event's own id field is the publisher
		/// key, so only handlers added under that id run.
		/// </summary>
		protected void AnalogInputEventOccurred(object sender, Connection.RemoteEvent evt) 
		{
			if (evt.evt is AnalogInputEvent)
			{
				AnalogInputEvent e = (AnalogInputEvent)evt.evt;
				this.publisher_.Publish(e, e.id);
			}
		}


		/// <summary>
		/// Subscription requests expect only an AckReply, and any other reply is not examined.
		/// Because this runs inside the publisher's event handlers, the exception goes to whatever
		/// code raised that publisher event.
		/// </summary>
		protected void SendSubscription(object desc)
		{
			object reply = connection_.Send("AnalogInput", desc, typeof(AckReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
		}
		#endregion

		#region Analog Input Read Access
		/// <summary>
		/// Example: id 3 sends a readAnalogInput request with id 3, and a reply whose val is 2.5
		/// returns 2.5.
		/// </summary>
		public virtual double ReadAnalogInput(UInt64 id)
		{
			CommTypes.ReadAnalogInput desc = new CommTypes.ReadAnalogInput();
			desc.id = id;
			object reply = connection_.Send("AnalogInput", desc, typeof(CommTypes.ReadAnalogInputReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
			CommTypes.ReadAnalogInputReply rrep = (CommTypes.ReadAnalogInputReply)reply;
			return rrep.val;
		}
		#endregion

		/// <summary>
		/// Request and reply shapes for XmlSerializer. The attribute strings are the element names
		/// on the wire and must match what the controller expects.
		/// </summary>
		public class CommTypes 
		{
			[System.Xml.Serialization.XmlRoot("readAnalogInput")]
			public class ReadAnalogInput 
			{
				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;
			}

			[System.Xml.Serialization.XmlRoot("readAnalogInputReply")]
			public class ReadAnalogInputReply 
			{
				[System.Xml.Serialization.XmlElement("val")]
				public double val;
			}

			[System.Xml.Serialization.XmlRoot("subscribeAnalogInputEvent")]
			public class SubscribeAnalogInputEvent 
			{
				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;

				[System.Xml.Serialization.XmlElement("sub")]
				public string sub;
			}

			[System.Xml.Serialization.XmlRoot("unsubscribeAnalogInputEvent")]
			public class UnsubscribeAnalogInputEvent 
			{
				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;

				[System.Xml.Serialization.XmlElement("sub")]
				public string sub;
			}
		}
	}
}
