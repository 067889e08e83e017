/*
 * Acts as a client proxy for a remote "Axis" module reached through a Connection, and fans that
 * module's axis events out to local handlers. Each command method fills one CommTypes request
 * object, sends it to the "Axis" target with the reply type it expects, turns a MessageError reply
 * into an Exception, and otherwise casts the reply and unpacks it. Incoming AxisDataEvent and
 * AxisStatusEvent messages reach AxisEventOccurred, which republishes them through two publishers
 * keyed by axis name. Those publishers' callbacks in turn send the remote subscribe and
 * unsubscribe requests. So local handler registration decides what the remote side is asked to
 * push.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;
namespace Ixbeza.IEC61131.RMI.Modules {
	/// <summary>
	/// Holds no axis state of its own; every query goes to the remote side, so each call costs a
	/// round trip and reflects the remote value at that moment.
	/// </summary>
	public class Axis : IAxis {
		/// <summary>
		/// Routes status events to handlers registered per axis name with an AxisStatus mask. It is
		/// created in the constructor rather than inline because it needs axisStatusComposer_ and
		/// emptyStatus_; as field initializers, those already exist when the constructor body runs.
		/// </summary>
		protected CompositeMaskedPublisher<AxisStatusEvent,AxisStatus,string> statusPublisher_;
		/// <summary>
		/// Shared by every request method and by the event registration. All traffic for this
		/// object goes through this one Connection.
		/// </summary>
		protected Connection connection_;
		public Axis(Connection c) {
			connection_ = c;
			// Both event types go to the same handler, which tells them apart by their runtime
			// type.
			connection_.AddEventHandler(typeof(AxisDataEvent), new Connection.EventOccurred(AxisEventOccurred));
			connection_.AddEventHandler(typeof(AxisStatusEvent), new Connection.EventOccurred(AxisEventOccurred));
			statusPublisher_ = new CompositeMaskedPublisher<AxisStatusEvent,AxisStatus,string>(axisStatusComposer_, emptyStatus_);
			// The remote subscription name is built from the axis name, so axis "X" uses
			// "adXSubscription". The same name is used to subscribe and to unsubscribe, which lets
			// the two requests refer to the same remote subscription.
			dataPublisher_.SubscriptionListNotEmpty += delegate(object sender, CompositePublisher<AxisDataEvent,string>.CompositePublisherEvent evt)
			 {
				SubscribeAxisDataEvent(evt.key, $"ad{evt.key}Subscription");
			};
			// Paired with the handler above. It uses the identical name string so the unsubscribe
			// targets the subscription opened for that axis.
			dataPublisher_.SubscriptionListEmpty += delegate(object sender, CompositePublisher<AxisDataEvent,string>.CompositePublisherEvent evt)
			 {
				UnsubscribeAxisDataEvent(evt.key, $"ad{evt.key}Subscription");
			};
			// On a mask change for one axis, the remote subscription for the old mask is dropped
			// before the new one is sent under the same "asXSubscription" name. An all-empty mask
			// counts as no subscription. For example, empty to {fault} only subscribes, {fault} to
			// empty only unsubscribes, and {fault} to {fault, moving} does both. Exceptions from
			// these requests propagate to whatever raised the publisher event.
			statusPublisher_.CompositeMaskChanged += delegate(object sender, CompositeMaskedPublisher<AxisStatusEvent,AxisStatus,string>.CompositeMaskedEvent evt)
			 {
				if(!axisStatusComposer_.Equals(evt.oldMask, emptyStatus_)) {
					UnsubscribeAxisStatusEvent(evt.key, evt.oldMask, $"as{evt.key}Subscription");
				}
				if(!axisStatusComposer_.Equals(evt.newMask, emptyStatus_)) {
					SubscribeAxisStatusEvent(evt.key, evt.newMask, $"as{evt.key}Subscription");
				}
			};
		}

		/// <summary>
		/// Only registers locally. Any remote subscription is sent by the SubscriptionListNotEmpty
		/// callback wired in the constructor.
		/// </summary>
		public void AddAxisDataEventHandler(Subscriber<AxisDataEvent>.EventOccurred handler, string axisName) {
			dataPublisher_.Subscribe(handler, axisName);
		}

		public void RemoveAxisDataEventHandler(Subscriber<AxisDataEvent>.EventOccurred handler, string axisName) {
			dataPublisher_.Unsubscribe(handler, axisName);
		}

		/// <summary>
		/// The mask selects which status flags the handler cares about. The publisher combines
		/// masks per axis, and changes to that combination reach the remote side through
		/// CompositeMaskChanged.
		/// </summary>
		public void AddAxisStatusEventHandler(Subscriber<AxisStatusEvent>.EventOccurred handler, string axisName, AxisStatus mask) {
			statusPublisher_.Subscribe(handler, mask, axisName);
		}

		/// <summary>
		/// The mask is passed along with the handler and axis name to the publisher's Unsubscribe.
		/// </summary>
		public void RemoveAxisStatusEventHandler(Subscriber<AxisStatusEvent>.EventOccurred handler, string axisName, AxisStatus mask) {
			statusPublisher_.Unsubscribe(handler, mask, axisName);
		}

		/// <summary>
		/// Unwraps the payload carried in evt.evt. Any payload that is neither an AxisDataEvent nor
		/// an AxisStatusEvent is ignored.
		/// </summary>
		protected void AxisEventOccurred(object sender, Connection.RemoteEvent evt) {
			if(evt.evt is AxisDataEvent) {
				AxisDataEvent eDataEvent = (AxisDataEvent)evt.evt;
				// Data events are keyed only by the axis name carried in the event itself.
				dataPublisher_.Publish(eDataEvent, eDataEvent.axis);
			} else
			if(evt.evt is AxisStatusEvent) {
				AxisStatusEvent eStatusEvent = (AxisStatusEvent)evt.evt;
				// A status event's own status is passed as its mask, so the publisher can match it
				// against the masks its subscribers registered for that axis.
				statusPublisher_.Publish(eStatusEvent, eStatusEvent.status, eStatusEvent.axis);
			}
		}
		/// <summary>
		/// The same request as the three-argument overload, but the caller's timeout is passed to
		/// Send. Unlike that overload, this one is not virtual.
		/// </summary>
		public ulong ReadDriveParam(string axis, ulong paramID, int paramSize, int timeout) {
			CommTypes.ReadDriveParam request = new CommTypes.ReadDriveParam();
			request.axis = axis;
			request.paramID = paramID;
			request.paramSize = paramSize;
			
			// Send yields either a MessageError or an object of the requested reply type. The cast
			// below depends on that, and any other type would raise an InvalidCastException.
			object response = connection_.Send("Axis", request, typeof(CommTypes.ReadDriveParamReply), timeout);
			// The remote error text in the returned field becomes the exception message; no error
			// code or type is kept.
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
			
			CommTypes.ReadDriveParamReply reply = (CommTypes.ReadDriveParamReply)response;
			return reply.paramVal;
		}

		/// <summary>
		/// Acknowledge-only command: the AckReply is not inspected, and success means only that no
		/// MessageError came back. The other void commands below follow the same pattern.
		/// </summary>
		public virtual void ClearAlarm(string axis) {
			CommTypes.ClearAlarm request = new CommTypes.ClearAlarm();
			request.axis = axis;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Returns the names through an out parameter. It is assigned only on success, because an
		/// error throws before the assignment.
		/// </summary>
		public virtual void GetPropertyList(string axis, string feature, out string[] propertyName) {
			CommTypes.GetPropertyList request = new CommTypes.GetPropertyList();
			request.axis = axis;
			request.feature = feature;
			
			object response = connection_.Send("Axis", request, typeof(CommTypes.GetPropertyListReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
			
			CommTypes.GetPropertyListReply reply = (CommTypes.GetPropertyListReply)response;
			propertyName = reply.propertyName;
		}

		/// <summary>
		/// Fetches one named property of a feature on an axis. The Property object comes straight
		/// from the deserialized reply.
		/// </summary>
		public virtual Property GetProperty(string axis, string feature, string propertyName) {
			CommTypes.GetProperty request = new CommTypes.GetProperty();
			request.axis = axis;
			request.feature = feature;
			request.propertyName = propertyName;
			
			object response = connection_.Send("Axis", request, typeof(CommTypes.GetPropertyReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
			
			CommTypes.GetPropertyReply reply = (CommTypes.GetPropertyReply)response;
			return reply.property;
		}

		/// <summary>
		/// The permanent flag travels with the request unchanged; what it does is decided remotely.
		/// </summary>
		public virtual void SetProperty(string axis, string feature, string propertyName, Property property, bool permanent) {
			CommTypes.SetProperty request = new CommTypes.SetProperty();
			request.axis = axis;
			request.feature = feature;
			request.propertyName = propertyName;
			request.property = property;
			request.permanent = permanent;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Returns the reply's AxisData as deserialized; it is a snapshot taken at request time.
		/// </summary>
		public virtual AxisData GetData(string axis) {
			CommTypes.GetData request = new CommTypes.GetData();
			request.axis = axis;
			
			object response = connection_.Send("Axis", request, typeof(CommTypes.GetDataReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
			
			CommTypes.GetDataReply reply = (CommTypes.GetDataReply)response;
			return reply.axisData;
		}

		/// <summary>
		/// Polls the current status once, separately from the subscription path that delivers
		/// status changes as events.
		/// </summary>
		public virtual AxisStatus GetAxisStatus(string axis) {
			CommTypes.GetAxisStatus request = new CommTypes.GetAxisStatus();
			request.axis = axis;
			
			object response = connection_.Send("Axis", request, typeof(CommTypes.GetAxisStatusReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
			
			CommTypes.GetAxisStatusReply reply = (CommTypes.GetAxisStatusReply)response;
			return reply.axisStatus;
		}

		/// <summary>
		/// Uses Send without a timeout argument, so the wait follows Send's default form for that
		/// call.
		/// </summary>
		public virtual ulong ReadDriveParam(string axis, ulong paramID, int paramSize) {
			CommTypes.ReadDriveParam request = new CommTypes.ReadDriveParam();
			request.axis = axis;
			request.paramID = paramID;
			request.paramSize = paramSize;
			
			object response = connection_.Send("Axis", request, typeof(CommTypes.ReadDriveParamReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
			
			CommTypes.ReadDriveParamReply reply = (CommTypes.ReadDriveParamReply)response;
			return reply.paramVal;
		}

		/// <summary>
		/// paramSize goes with paramID so the remote side knows the width of paramVal; nothing here
		/// checks that the value fits that size.
		/// </summary>
		public virtual void WriteDriveParam(string axis, ulong paramID, int paramSize, ulong paramVal) {
			CommTypes.WriteDriveParam request = new CommTypes.WriteDriveParam();
			request.axis = axis;
			request.paramID = paramID;
			request.paramSize = paramSize;
			request.paramVal = paramVal;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Identical in fields to WriteDriveParam; only the request type, and so its XML root name,
		/// differs.
		/// </summary>
		public virtual void WritePermanentDriveParam(string axis, ulong paramID, int paramSize, ulong paramVal) {
			CommTypes.WritePermanentDriveParam request = new CommTypes.WritePermanentDriveParam();
			request.axis = axis;
			request.paramID = paramID;
			request.paramSize = paramSize;
			request.paramVal = paramVal;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Carries only the axis name; the remote side decides which parameters are stored.
		/// </summary>
		public virtual void StoreAllDriveParams(string axis) {
			CommTypes.StoreAllDriveParams request = new CommTypes.StoreAllDriveParams();
			request.axis = axis;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Like the other single-axis commands, it sends just the axis name and waits for an
		/// acknowledgement.
		/// </summary>
		public virtual void InitializeAbsEncoder(string axis) {
			CommTypes.InitializeAbsEncoder request = new CommTypes.InitializeAbsEncoder();
			request.axis = axis;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		public virtual void ResetMultiturnLimit(string axis) {
			CommTypes.ResetMultiturnLimit request = new CommTypes.ResetMultiturnLimit();
			request.axis = axis;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		public virtual void ClearStoredEncoderPos(string axis) {
			CommTypes.ClearStoredEncoderPos request = new CommTypes.ClearStoredEncoderPos();
			request.axis = axis;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// The axes string is sent as given. Any format for naming several axes is handled
		/// remotely, not parsed here.
		/// </summary>
		public virtual void Enable(string axes) {
			CommTypes.Enable request = new CommTypes.Enable();
			request.axes = axes;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Mirrors Enable: same single axes field, different request type.
		/// </summary>
		public virtual void Disable(string axes) {
			CommTypes.Disable request = new CommTypes.Disable();
			request.axes = axes;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Also takes the axes string as is rather than a single axis name.
		/// </summary>
		public virtual void SetZeroPos(string axes) {
			CommTypes.SetZeroPos request = new CommTypes.SetZeroPos();
			request.axes = axes;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// type selects which conversion to read and is passed through unchecked.
		/// </summary>
		public virtual UnitConversion GetUnitConversion(string axis, short type) {
			CommTypes.GetUnitConversion request = new CommTypes.GetUnitConversion();
			request.axis = axis;
			request.type = type;
			
			object response = connection_.Send("Axis", request, typeof(CommTypes.GetUnitConversionReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
			
			CommTypes.GetUnitConversionReply reply = (CommTypes.GetUnitConversionReply)response;
			return reply.settings;
		}

		/// <summary>
		/// Sends the whole UnitConversion object for the given type; nothing is merged with the
		/// current settings locally.
		/// </summary>
		public virtual void SetUnitConversion(string axis, short type, UnitConversion settings) {
			CommTypes.SetUnitConversion request = new CommTypes.SetUnitConversion();
			request.axis = axis;
			request.type = type;
			request.settings = settings;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Limits are read per type, with the same unchecked short as the unit-conversion calls.
		/// </summary>
		public virtual Constraint GetLimits(string axis, short type) {
			CommTypes.GetLimits request = new CommTypes.GetLimits();
			request.axis = axis;
			request.type = type;
			
			object response = connection_.Send("Axis", request, typeof(CommTypes.GetLimitsReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
			
			CommTypes.GetLimitsReply reply = (CommTypes.GetLimitsReply)response;
			return reply.constraint;
		}

		/// <summary>
		/// The Constraint is sent as given, with no local range checks.
		/// </summary>
		public virtual void SetLimits(string axis, short type, Constraint constraint) {
			CommTypes.SetLimits request = new CommTypes.SetLimits();
			request.axis = axis;
			request.type = type;
			request.constraint = constraint;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// The machine cycle is returned as a Constraint taken from the reply's range field.
		/// </summary>
		public virtual Constraint GetMachineCycle(string axis) {
			CommTypes.GetMachineCycle request = new CommTypes.GetMachineCycle();
			request.axis = axis;
			
			object response = connection_.Send("Axis", request, typeof(CommTypes.GetMachineCycleReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
			
			CommTypes.GetMachineCycleReply reply = (CommTypes.GetMachineCycleReply)response;
			return reply.range;
		}

		/// <summary>
		/// Takes a Constraint range like SetLimits but has no type selector.
		/// </summary>
		public virtual void SetMachineCycle(string axis, Constraint range) {
			CommTypes.SetMachineCycle request = new CommTypes.SetMachineCycle();
			request.axis = axis;
			request.range = range;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Called only from the dataPublisher_ callback in the constructor. A failure here throws
		/// out of that callback.
		/// </summary>
		protected void SubscribeAxisDataEvent(string axisName, string subscription) {
			CommTypes.SubscribeAxisDataEvent request = new CommTypes.SubscribeAxisDataEvent();
			request.axisName = axisName;
			request.subscription = subscription;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		protected void UnsubscribeAxisDataEvent(string axisName, string subscription) {
			CommTypes.UnsubscribeAxisDataEvent request = new CommTypes.UnsubscribeAxisDataEvent();
			request.axisName = axisName;
			request.subscription = subscription;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// The mask sent is the publisher's combined mask for the axis, not a single handler's
		/// mask.
		/// </summary>
		protected void SubscribeAxisStatusEvent(string axisName, AxisStatus mask, string subscription) {
			CommTypes.SubscribeAxisStatusEvent request = new CommTypes.SubscribeAxisStatusEvent();
			request.axisName = axisName;
			request.mask = mask;
			request.subscription = subscription;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Sends the old mask along with the name, matching the mask that was subscribed earlier
		/// under that name.
		/// </summary>
		protected void UnsubscribeAxisStatusEvent(string axisName, AxisStatus mask, string subscription) {
			CommTypes.UnsubscribeAxisStatusEvent request = new CommTypes.UnsubscribeAxisStatusEvent();
			request.axisName = axisName;
			request.mask = mask;
			request.subscription = subscription;
			
			object response = connection_.Send("Axis", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}


		/// <summary>
		/// Treats AxisStatus as a set of 15 boolean flags for the masked publisher. Adding a flag
		/// to AxisStatus needs a matching line in all three methods. Otherwise the new flag is
		/// ignored by union, equality and overlap.
		/// </summary>
		protected class AxisStatusComposer : MaskedPublisher<AxisStatusEvent,AxisStatus>.IComposer {

			/// <summary>
			/// Flag-wise OR, so the result is the union of both masks. For example, {fault} and
			/// {fault, moving} give {fault, moving}. A new object is returned and neither input is
			/// modified.
			/// </summary>
			public AxisStatus Compose(AxisStatus m1, AxisStatus m2) {
				AxisStatus ret = new AxisStatus();
				ret.enabled = m1.enabled || m2.enabled;
				ret.fault = m1.fault || m2.fault;
				ret.warning = m1.warning || m2.warning;
				ret.moving = m1.moving || m2.moving;
				ret.power = m1.power || m2.power;
				ret.onTarget = m1.onTarget || m2.onTarget;
				ret.motionDone = m1.motionDone || m2.motionDone;
				ret.latchCmp = m1.latchCmp || m2.latchCmp;
				ret.cmdReady = m1.cmdReady || m2.cmdReady;
				ret.mLock = m1.mLock || m2.mLock;
				ret.zPoint = m1.zPoint || m2.zPoint;
				ret.posSet = m1.posSet || m2.posSet;
				ret.trqLim = m1.trqLim || m2.trqLim;
				ret.positiveLim = m1.positiveLim || m2.positiveLim;
				ret.negativeLim = m1.negativeLim || m2.negativeLim;
				return ret;
			}

			/// <summary>
			/// Flag-wise equality. The constructor uses it against emptyStatus_ to decide whether a
			/// mask means "no subscription".
			/// </summary>
			public bool Equals(AxisStatus m1, AxisStatus m2) {
				if(m1.enabled != m2.enabled) return false;
				if(m1.fault != m2.fault) return false;
				if(m1.warning != m2.warning) return false;
				if(m1.moving != m2.moving) return false;
				if(m1.power != m2.power) return false;
				if(m1.onTarget != m2.onTarget) return false;
				if(m1.motionDone != m2.motionDone) return false;
				if(m1.latchCmp != m2.latchCmp) return false;
				if(m1.cmdReady != m2.cmdReady) return false;
				if(m1.mLock != m2.mLock) return false;
				if(m1.zPoint != m2.zPoint) return false;
				if(m1.posSet != m2.posSet) return false;
				if(m1.trqLim != m2.trqLim) return false;
				if(m1.positiveLim != m2.positiveLim) return false;
				if(m1.negativeLim != m2.negativeLim) return false;
				return true;
			}

			/// <summary>
			/// True when at least one flag is set in both masks. For example, {fault} and {fault,
			/// moving} gives true, {fault} and {moving} gives false, and two empty masks give
			/// false.
			/// </summary>
			public bool Overlaps(AxisStatus m1, AxisStatus m2) {
				if(m1.enabled && m2.enabled) return true;
				if(m1.fault && m2.fault) return true;
				if(m1.warning && m2.warning) return true;
				if(m1.moving && m2.moving) return true;
				if(m1.power && m2.power) return true;
				if(m1.onTarget && m2.onTarget) return true;
				if(m1.motionDone && m2.motionDone) return true;
				if(m1.latchCmp && m2.latchCmp) return true;
				if(m1.cmdReady && m2.cmdReady) return true;
				if(m1.mLock && m2.mLock) return true;
				if(m1.zPoint && m2.zPoint) return true;
				if(m1.posSet && m2.posSet) return true;
				if(m1.trqLim && m2.trqLim) return true;
				if(m1.positiveLim && m2.positiveLim) return true;
				if(m1.negativeLim && m2.negativeLim) return true;
				return false;
			}
		}
		/// <summary>
		/// One instance is shared by statusPublisher_ and the constructor's mask-change handler, so
		/// both use the same rules for union and equality.
		/// </summary>
		protected AxisStatusComposer axisStatusComposer_ = new AxisStatusComposer();
		/// <summary>
		/// A freshly constructed AxisStatus that serves as the "no interest" mask. It is compared
		/// against, never modified.
		/// </summary>
		protected AxisStatus emptyStatus_ = new AxisStatus();
		/// <summary>
		/// Initialized inline, so it already exists when the constructor attaches its subscription
		/// callbacks.
		/// </summary>
		protected CompositePublisher<AxisDataEvent,string> dataPublisher_ = new CompositePublisher<AxisDataEvent,string>();
		/// <summary>
		/// Message shapes for XmlSerializer. Each XmlRoot and XmlElement name fixes an element name
		/// on the wire, so renaming one changes the message the remote side must accept.
		/// </summary>
		public class CommTypes {

			[XmlRoot("clearAlarm")]
			public class ClearAlarm {
				[XmlElement("axis")]
				public string axis;
			}

			[XmlRoot("getPropertyList")]
			public class GetPropertyList {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("feature")]
				public string feature;
			}

			[XmlRoot("getPropertyListReply")]
			public class GetPropertyListReply {
				[XmlElement("propertyName")]
				public string[] propertyName;
			}

			[XmlRoot("getProperty")]
			public class GetProperty {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("feature")]
				public string feature;
				[XmlElement("propertyName")]
				public string propertyName;
			}

			[XmlRoot("getPropertyReply")]
			public class GetPropertyReply {
				[XmlElement("property")]
				public Property property;
			}

			[XmlRoot("setProperty")]
			public class SetProperty {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("feature")]
				public string feature;
				[XmlElement("propertyName")]
				public string propertyName;
				[XmlElement("property")]
				public Property property;
				[XmlElement("permanent")]
				public bool permanent;
			}

			[XmlRoot("getData")]
			public class GetData {
				[XmlElement("axis")]
				public string axis;
			}

			[XmlRoot("getDataReply")]
			public class GetDataReply {
				[XmlElement("axisData")]
				public AxisData axisData;
			}

			[XmlRoot("getAxisStatus")]
			public class GetAxisStatus {
				[XmlElement("axis")]
				public string axis;
			}

			[XmlRoot("getAxisStatusReply")]
			public class GetAxisStatusReply {
				[XmlElement("axisStatus")]
				public AxisStatus axisStatus;
			}

			/// <summary>
			/// Shared shape for reads: the parameter is identified by paramID, and paramSize gives
			/// its width.
			/// </summary>
			[XmlRoot("readDriveParam")]
			public class ReadDriveParam {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("paramID")]
				public ulong paramID;
				[XmlElement("paramSize")]
				public int paramSize;
			}

			/// <summary>
			/// The value always comes back as a ulong, whatever paramSize was requested.
			/// </summary>
			[XmlRoot("readDriveParamReply")]
			public class ReadDriveParamReply {
				[XmlElement("paramVal")]
				public ulong paramVal;
			}

			[XmlRoot("writeDriveParam")]
			public class WriteDriveParam {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("paramID")]
				public ulong paramID;
				[XmlElement("paramSize")]
				public int paramSize;
				[XmlElement("paramVal")]
				public ulong paramVal;
			}

			[XmlRoot("writePermanentDriveParam")]
			public class WritePermanentDriveParam {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("paramID")]
				public ulong paramID;
				[XmlElement("paramSize")]
				public int paramSize;
				[XmlElement("paramVal")]
				public ulong paramVal;
			}

			[XmlRoot("storeAllDriveParams")]
			public class StoreAllDriveParams {
				[XmlElement("axis")]
				public string axis;
			}

			[XmlRoot("initializeAbsEncoder")]
			public class InitializeAbsEncoder {
				[XmlElement("axis")]
				public string axis;
			}

			[XmlRoot("resetMultiturnLimit")]
			public class ResetMultiturnLimit {
				[XmlElement("axis")]
				public string axis;
			}

			[XmlRoot("clearStoredEncoderPos")]
			public class ClearStoredEncoderPos {
				[XmlElement("axis")]
				public string axis;
			}

			/// <summary>
			/// Enable, Disable and SetZeroPos are the only requests here that use an "axes" element
			/// instead of "axis".
			/// </summary>
			[XmlRoot("enable")]
			public class Enable {
				[XmlElement("axes")]
				public string axes;
			}

			[XmlRoot("disable")]
			public class Disable {
				[XmlElement("axes")]
				public string axes;
			}

			[XmlRoot("setZeroPos")]
			public class SetZeroPos {
				[XmlElement("axes")]
				public string axes;
			}

			[XmlRoot("getUnitConversion")]
			public class GetUnitConversion {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("type")]
				public short type;
			}

			[XmlRoot("getUnitConversionReply")]
			public class GetUnitConversionReply {
				[XmlElement("settings")]
				public UnitConversion settings;
			}

			[XmlRoot("setUnitConversion")]
			public class SetUnitConversion {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("type")]
				public short type;
				[XmlElement("settings")]
				public UnitConversion settings;
			}

			[XmlRoot("getLimits")]
			public class GetLimits {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("type")]
				public short type;
			}

			[XmlRoot("getLimitsReply")]
			public class GetLimitsReply {
				[XmlElement("constraint")]
				public Constraint constraint;
			}

			[XmlRoot("setLimits")]
			public class SetLimits {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("type")]
				public short type;
				[XmlElement("constraint")]
				public Constraint constraint;
			}

			[XmlRoot("getMachineCycle")]
			public class GetMachineCycle {
				[XmlElement("axis")]
				public string axis;
			}

			[XmlRoot("getMachineCycleReply")]
			public class GetMachineCycleReply {
				[XmlElement("range")]
				public Constraint range;
			}

			[XmlRoot("setMachineCycle")]
			public class SetMachineCycle {
				[XmlElement("axis")]
				public string axis;
				[XmlElement("range")]
				public Constraint range;
			}

			/// <summary>
			/// Uses "axisName" rather than "axis". subscription carries the name built in the
			/// constructor.
			/// </summary>
			[XmlRoot("subscribeAxisDataEvent")]
			public class SubscribeAxisDataEvent {
				[XmlElement("axisName")]
				public string axisName;
				[XmlElement("subscription")]
				public string subscription;
			}

			[XmlRoot("unsubscribeAxisDataEvent")]
			public class UnsubscribeAxisDataEvent {
				[XmlElement("axisName")]
				public string axisName;
				[XmlElement("subscription")]
				public string subscription;
			}

			/// <summary>
			/// The mask is serialized as a nested AxisStatus element holding the combined flags.
			/// </summary>
			[XmlRoot("subscribeAxisStatusEvent")]
			public class SubscribeAxisStatusEvent {
				[XmlElement("axisName")]
				public string axisName;
				[XmlElement("mask")]
				public AxisStatus mask;
				[XmlElement("subscription")]
				public string subscription;
			}

			/// <summary>
			/// Same fields as the subscribe request. Only the root element name tells the remote
			/// side to remove rather than add.
			/// </summary>
			[XmlRoot("unsubscribeAxisStatusEvent")]
			public class UnsubscribeAxisStatusEvent {
				[XmlElement("axisName")]
				public string axisName;
				[XmlElement("mask")]
				public AxisStatus mask;
				[XmlElement("subscription")]
				public string subscription;
			}
		}
	}
}
