/*
 * Gives a client read, write and change-notification access to analog outputs on the controller,
 * each addressed by a 64-bit id. Reads and writes are single request/reply messages sent to the
 * AnalogOutput module, and a MessageError reply is rethrown as an Exception with its returned
 * text. Handlers are kept per id in a CompositePublisher whose list-not-empty and list-empty
 * events drive subscribe and unsubscribe messages to the controller. AnalogOutputEvents arriving
 * through the connection are republished to the handlers registered for their id.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
	using System;
	using Ixbeza.IEC61131.RMI.Util;

	public class AnalogOutput : IAnalogOutput 
	{
		#region Fields
		protected Connection connection_;


		/// <summary>
		/// Keyed by output id; holds the local handlers and raises the events that the constructor
		/// turns into controller subscriptions.
		/// </summary>
		protected Ixbeza.IEC61131.RMI.Util.CompositePublisher<AnalogOutputEvent, UInt64> publisher_ =
			new Ixbeza.IEC61131.RMI.Util.CompositePublisher<AnalogOutputEvent, UInt64>();
		#endregion

		#region Constructor
		public AnalogOutput(Connection c)
		{
			this.connection_ = c;
			this.connection_.AddEventHandler(typeof(AnalogOutputEvent),
				new Connection.EventOccurred(this.AnalogOutputEventOccurred));
			this.publisher_.SubscriptionListNotEmpty +=
				new CompositePublisher<AnalogOutputEvent, UInt64>.CompositePublisherEventHandler(
				(object sender, CompositePublisher<AnalogOutputEvent, UInt64>.CompositePublisherEvent evt) =>
				{
					// The subscription name is built from the id, so id 3 gives ao3Subscription;
					// the unsubscribe message uses the same name, so both refer to one
					// subscription.
					this.SubscribeAnalogOutputEvent(evt.key, "ao" + evt.key + "Subscription");
				});
			this.publisher_.SubscriptionListEmpty +=
				new CompositePublisher<AnalogOutputEvent, UInt64>.CompositePublisherEventHandler(
				(object sender, CompositePublisher<AnalogOutputEvent, UInt64>.CompositePublisherEvent evt) =>
				{
					this.UnsubscribeAnalogOutputEvent(evt.key, "ao" + evt.key + "Subscription");
				});
		}
		#endregion

		#region Comm Messaging Handling
		public void AddAnalogOutputEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogOutputEvent>.EventOccurred handler, UInt64 id)
		{
			this.publisher_.Subscribe(handler, id);
		}


		public void RemoveAnalogOutputEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogOutputEvent>.EventOccurred handler, UInt64 id)
		{
			this.publisher_.Unsubscribe(handler, id);
		}


		protected void AnalogOutputEventOccurred(object sender, Connection.RemoteEvent evt) 
		{
			// Payloads of any other type are ignored.
			if (evt.evt is AnalogOutputEvent)
			{
				AnalogOutputEvent e = (AnalogOutputEvent)evt.evt;
				// Passing e.id as the key limits delivery to the handlers registered for that
				// output.
				this.publisher_.Publish(e, e.id);
			}
		}


		protected void SubscribeAnalogOutputEvent(UInt64 id, string sub)
		{
			CommTypes.SubscribeAnalogOutputEvent desc = new CommTypes.SubscribeAnalogOutputEvent();
			desc.id = id;
			desc.sub = sub;
			// The controller acknowledges with an AckReply; only a MessageError reply is treated
			// as failure.
			object reply = connection_.Send("AnalogOutput", desc, typeof(AckReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
		}


		protected void UnsubscribeAnalogOutputEvent(UInt64 id, string sub)
		{
			CommTypes.UnsubscribeAnalogOutputEvent desc = new CommTypes.UnsubscribeAnalogOutputEvent();
			desc.id = id;
			desc.sub = sub;
			object reply = connection_.Send("AnalogOutput", desc, typeof(AckReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
		}
		#endregion

		#region Analog Output Read/Write Access
		public virtual double ReadAnalogOutput(UInt64 id)
		{
			CommTypes.ReadAnalogOutput desc = new CommTypes.ReadAnalogOutput();
			desc.id = id;
			// The reply is expected as readAnalogOutputReply, and its val field is the output
			// value.
			object reply = connection_.Send("AnalogOutput", desc, typeof(CommTypes.ReadAnalogOutputReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
			CommTypes.ReadAnalogOutputReply rrep = (CommTypes.ReadAnalogOutputReply)reply;
			return rrep.val;
		}


		public virtual void WriteAnalogOutput(UInt64 id, double val)
		{
			CommTypes.WriteAnalogOutput desc = new CommTypes.WriteAnalogOutput();
			desc.id = id;
			desc.val = val;
			object reply = connection_.Send("AnalogOutput", desc, typeof(AckReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
		}
		#endregion

		/// <summary>
		/// XML message shapes for the AnalogOutput module; each XmlRoot and XmlElement name fixes
		/// the element names on the wire, so renaming a C# field does not change the protocol.
		/// </summary>
		public class CommTypes 
		{
			#region CommTypes

			[System.Xml.Serialization.XmlRoot("readAnalogOutput")]
			public class ReadAnalogOutput 
			{

				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;
			}

			[System.Xml.Serialization.XmlRoot("readAnalogOutputReply")]
			public class ReadAnalogOutputReply 
			{

				[System.Xml.Serialization.XmlElement("val")]
				public double val;
			}

			[System.Xml.Serialization.XmlRoot("writeAnalogOutput")]
			public class WriteAnalogOutput 
			{
				#region Message Types

				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;


				[System.Xml.Serialization.XmlElement("val")]
				public double val;
				#endregion

			}

			[System.Xml.Serialization.XmlRoot("subscribeAnalogOutputEvent")]
			public class SubscribeAnalogOutputEvent 
			{
				#region Message Types

				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;


				[System.Xml.Serialization.XmlElement("sub")]
				public string sub;
				#endregion

			}

			[System.Xml.Serialization.XmlRoot("unsubscribeAnalogOutputEvent")]
			public class UnsubscribeAnalogOutputEvent 
			{
				#region Message Types

				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;


				[System.Xml.Serialization.XmlElement("sub")]
				public string sub;
				#endregion

			}
			#endregion

		}
	}
}
