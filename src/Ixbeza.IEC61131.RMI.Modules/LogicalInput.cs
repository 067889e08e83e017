/*
 * Reads logical input words from the controller and delivers input change events to handlers that
 * subscribe with an id and a bit mask. Handlers are held in a CompositeMaskedPublisher whose
 * MaskComposer ORs masks together; whenever the composite mask for an id changes, the controller
 * subscription for that id is replaced with one for the new mask. InputEvents arriving on the
 * connection are republished with their id and mask. Requests go to the LogicalInput module, and a
 * MessageError reply becomes an Exception.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
	using System;
	using Ixbeza.IEC61131.RMI.Util;

	public class LogicalInput : ILogicalInput 
	{
		protected Ixbeza.IEC61131.RMI.Util.Connection connection_;


		protected Ixbeza.IEC61131.RMI.Util.CompositeMaskedPublisher<InputEvent, UInt64, UInt64> publisher_;
		public virtual ulong Read(ulong id)
		{
			CommTypes.Read desc = new CommTypes.Read();
			desc.id = id;
			object reply = connection_.Send("LogicalInput", desc, typeof(CommTypes.ReadReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
			CommTypes.ReadReply rrep = (CommTypes.ReadReply)reply;
			return rrep.val;
		}
		protected void SubscribeInputEvent(ulong id, ulong mask, string sub)
		{
			CommTypes.SubscribeInputEvent desc = new CommTypes.SubscribeInputEvent();
			desc.id = id;
			desc.mask = mask;
			desc.sub = sub;
			object reply = connection_.Send("LogicalInput", desc, typeof(AckReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
		}
		protected void UnsubscribeInputEvent(ulong id, ulong mask, string sub)
		{
			CommTypes.UnsubscribeInputEvent desc = new CommTypes.UnsubscribeInputEvent();
			desc.id = id;
			desc.mask = mask;
			desc.sub = sub;
			object reply = connection_.Send("LogicalInput", desc, typeof(AckReply));
			if (reply is MessageError)
				throw new Exception(((MessageError)reply).returned);
		}

		/// <summary>
		/// Field initializers run before the constructor body, so this composer already exists when
		/// the publisher is built with it.
		/// </summary>
		protected MaskComposer composer_ = new MaskComposer();

		#region Constructor
		public LogicalInput(Connection c)
		{
			this.connection_ = c;
			this.connection_.AddEventHandler(typeof(InputEvent),
				new Connection.EventOccurred(this.InputEventOccurred));

			// 0 is the identity of the composer's OR, so any mask composed with it stays
			// unchanged.
			this.publisher_ = new CompositeMaskedPublisher<InputEvent, UInt64, UInt64>(
				this.composer_, 0);

			this.publisher_.CompositeMaskChanged +=


				new CompositeMaskedPublisher<InputEvent, UInt64, UInt64>
							.CompositeMaskEventHandler (
				(object source, CompositeMaskedPublisher<InputEvent, UInt64, UInt64>.CompositeMaskedEvent evt) =>
				{
					// Worked case: if the composite for id 7 goes from 0x05 to 0x01, mask 0x05 is
					// unsubscribed and then 0x01 subscribed, both under li7Subscription. A zero
					// old mask means nothing was subscribed, and a zero new mask means nothing is
					// resubscribed.
					if (evt.oldMask != 0)
					{
						this.UnsubscribeInputEvent(evt.key, evt.oldMask, "li" + evt.key + "Subscription");
					}
					if (evt.newMask != 0)
					{
						this.SubscribeInputEvent(evt.key, evt.newMask, "li" + evt.key + "Subscription");
					}
				});
		}
		#endregion

		#region Comm Messaging 
		public void AddInputEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<InputEvent>.EventOccurred handler, UInt64 id, UInt64 mask)
		{
			this.publisher_.Subscribe(handler, mask, id);
		}


		public void RemoveInputEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<InputEvent>.EventOccurred handler, UInt64 id, UInt64 mask)
		{
			this.publisher_.Unsubscribe(handler, mask, id);
		}


		protected void InputEventOccurred(object sender, Connection.RemoteEvent evt) 
		{
			if (evt.evt is InputEvent)
			{
				InputEvent e = (InputEvent)evt.evt;
				// Both the event's mask and its id are handed on, so the publisher can match
				// handlers by id and by mask.
				this.publisher_.Publish(e, e.mask, e.id);
			}
		}
		#endregion

		public class CommTypes 
		{
			[System.Xml.Serialization.XmlRoot("read")]
			public class Read 
			{
				#region Message Types

				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;
				#endregion

			}

			[System.Xml.Serialization.XmlRoot("readReply")]
			public class ReadReply 
			{
				#region Message Types

				[System.Xml.Serialization.XmlElement("val")]
				public ulong val;
				#endregion

			}

			[System.Xml.Serialization.XmlRoot("subscribeInputEvent")]
			public class SubscribeInputEvent 
			{
				#region Message Types

				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;


				[System.Xml.Serialization.XmlElement("mask")]
				public ulong mask;


				[System.Xml.Serialization.XmlElement("sub")]
				public string sub;
				#endregion

			}

			[System.Xml.Serialization.XmlRoot("unsubscribeInputEvent")]
			public class UnsubscribeInputEvent 
			{
				#region Message Types

				[System.Xml.Serialization.XmlElement("id")]
				public ulong id;


				[System.Xml.Serialization.XmlElement("mask")]
				public ulong mask;


				[System.Xml.Serialization.XmlElement("sub")]
				public string sub;
				#endregion

			}
		}

		protected class MaskComposer : MaskedPublisher<InputEvent, UInt64>.IComposer
		{
			public UInt64 Compose(UInt64 m1, UInt64 m2)
			{
				return m1 | m2;
			}

			public bool Equals(UInt64 m1, UInt64 m2)
			{
				return m1 == m2;
			}
			
			/// <summary>
			/// True when the masks share at least one bit: 0x06 and 0x03 overlap on 0x02, while
			/// 0x04 and 0x03 do not.
			/// </summary>
			public bool Overlaps(UInt64 m1, UInt64 m2)
			{
				return (m1 & m2) != 0;
			}
		}
	}
}
