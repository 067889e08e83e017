/*
 * Client for the controller's AxisGroup module. Each query fills a CommTypes request, sends it
 * through the shared Connection naming the expected reply type, and throws an Exception with the
 * MessageError text when that comes back. Otherwise it copies fields of the reply into its return
 * value or out parameters. Commands that get only an acknowledgement go through SendGroupCommand.
 * Incoming SegmentEvent and AxisGroupDataEvent messages reach AxisGroupEventOccurred, which gives
 * each to its own publisher keyed by group name. Those publishers' list-not-empty and list-empty
 * events send the matching subscribe and unsubscribe requests.
 */
using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;
namespace Ixbeza.IEC61131.RMI.Modules {
	/// <summary>
	/// Client for the controller's "AxisGroup" module; every call sends one request and throws the
	/// text of a MessageError reply, as the Axis module does.
	/// </summary>
	public class AxisGroup : IAxisGroup {
		/// <summary>
		/// Used by every request and by the two event registrations made in the constructor.
		/// </summary>
		protected Connection connection_;
		/// <summary>
		/// Keyed by axis group name; the remote subscription is opened with the first local handler
		/// of a group and closed with its last.
		/// </summary>
		protected CompositePublisher<SegmentEvent,string> segmentPublisher_ = new CompositePublisher<SegmentEvent,string>();
		/// <summary>
		/// Same per-group scheme as segmentPublisher_, but for AxisGroupDataEvent. Its key comes
		/// from the event's groupName field, not from axisGroup.
		/// </summary>
		protected CompositePublisher<AxisGroupDataEvent,string> dataPublisher_ = new CompositePublisher<AxisGroupDataEvent,string>();

		public AxisGroup(Connection c) {
			connection_ = c;
			// Both event types go to one handler, which tells them apart by runtime type.
			connection_.AddEventHandler(typeof(SegmentEvent), new Connection.EventOccurred(AxisGroupEventOccurred));
			connection_.AddEventHandler(typeof(AxisGroupDataEvent), new Connection.EventOccurred(AxisGroupEventOccurred));
			// Segment subscriptions are named from the group key: group "G1" gives
			// "seG1Subscription".
			segmentPublisher_.SubscriptionListNotEmpty += delegate(object sender, CompositePublisher<SegmentEvent,string>.CompositePublisherEvent evt) {
				SendGroupCommand(new CommTypes.SubscribeSegmentEvent { axisGroup = evt.key, subscription = $"se{evt.key}Subscription" });
			};
			segmentPublisher_.SubscriptionListEmpty += delegate(object sender, CompositePublisher<SegmentEvent,string>.CompositePublisherEvent evt) {
				SendGroupCommand(new CommTypes.UnsubscribeSegmentEvent { axisGroup = evt.key, subscription = $"se{evt.key}Subscription" });
			};
			// Data subscriptions use the prefix "gd", so group "G1" gives "gdG1Subscription". A
			// group's segment and data subscriptions therefore always have different names.
			dataPublisher_.SubscriptionListNotEmpty += delegate(object sender, CompositePublisher<AxisGroupDataEvent,string>.CompositePublisherEvent evt) {
				SendGroupCommand(new CommTypes.SubscribeAxisGroupDataEvent { axisGroup = evt.key, subscription = $"gd{evt.key}Subscription" });
			};
			dataPublisher_.SubscriptionListEmpty += delegate(object sender, CompositePublisher<AxisGroupDataEvent,string>.CompositePublisherEvent evt) {
				SendGroupCommand(new CommTypes.UnsubscribeAxisGroupDataEvent { axisGroup = evt.key, subscription = $"gd{evt.key}Subscription" });
			};
		}

		/// <summary>
		/// The group string is the publisher key. Events are published under the segment event's
		/// own axisGroup value, so a handler must be added under exactly that string to receive
		/// them.
		/// </summary>
		public void AddSegmentEventHandler(Subscriber<SegmentEvent>.EventOccurred handler, string axisGroup) {
			segmentPublisher_.Subscribe(handler, axisGroup);
		}

		public void RemoveSegmentEventHandler(Subscriber<SegmentEvent>.EventOccurred handler, string axisGroup) {
			segmentPublisher_.Unsubscribe(handler, axisGroup);
		}

		/// <summary>
		/// The key here is matched against the data event's groupName field.
		/// </summary>
		public void AddAxisGroupDataEventHandler(Subscriber<AxisGroupDataEvent>.EventOccurred handler, string axisGroup) {
			dataPublisher_.Subscribe(handler, axisGroup);
		}

		public void RemoveAxisGroupDataEventHandler(Subscriber<AxisGroupDataEvent>.EventOccurred handler, string axisGroup) {
			dataPublisher_.Unsubscribe(handler, axisGroup);
		}

		/// <summary>
		/// Checked in order, and an event of neither type is ignored. Segment events are keyed by
		/// axisGroup, data events by groupName.
		/// </summary>
		protected void AxisGroupEventOccurred(object sender, Connection.RemoteEvent evt) {
			if(evt.evt is SegmentEvent) {
				SegmentEvent eSegmentEvent = (SegmentEvent)evt.evt;
				segmentPublisher_.Publish(eSegmentEvent, eSegmentEvent.axisGroup);
			} else
			if(evt.evt is AxisGroupDataEvent) {
				AxisGroupDataEvent eDataEvent = (AxisGroupDataEvent)evt.evt;
				dataPublisher_.Publish(eDataEvent, eDataEvent.groupName);
			}
		}

		/// <summary>
		/// Sends the group as groupName and passes the reply's axisName array out as it is.
		/// </summary>
		public virtual void GetAxesInGroup(string groupName, out string[] axisName) {
			CommTypes.GetAxesInGroup request = new CommTypes.GetAxesInGroup();
			request.groupName = groupName;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetAxesInGroupReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			axisName = ((CommTypes.GetAxesInGroupReply)response).axisName;
		}

		/// <summary>
		/// Passes out the reply's frame array unchanged.
		/// </summary>
		public virtual void GetFrameInfo(string groupName, out AxisGroupFrameInfo[] frame) {
			CommTypes.GetFrameInfo request = new CommTypes.GetFrameInfo();
			request.groupName = groupName;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetFrameInfoReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			frame = ((CommTypes.GetFrameInfoReply)response).frame;
		}

		/// <summary>
		/// This request names the group in an axisGroup element, not groupName, and the reply's
		/// data array is passed out unchanged.
		/// </summary>
		public virtual void GetFeedbackData(string axisGroup, out AxisGroupData[] data) {
			CommTypes.GetFeedbackData request = new CommTypes.GetFeedbackData();
			request.axisGroup = axisGroup;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetFeedbackDataReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			data = ((CommTypes.GetFeedbackDataReply)response).data;
		}

		/// <summary>
		/// Abort, Hold, Pause and Resume each send one request naming only the group and wait for
		/// an acknowledgement. Their effect on motion is up to the controller.
		/// </summary>
		public virtual void Abort(string axisGroup) {
			SendGroupCommand(new CommTypes.Abort { axisGroup = axisGroup });
		}

		public virtual void Hold(string axisGroup) {
			SendGroupCommand(new CommTypes.Hold { axisGroup = axisGroup });
		}

		public virtual void Pause(string axisGroup) {
			SendGroupCommand(new CommTypes.Pause { axisGroup = axisGroup });
		}

		public virtual void Resume(string axisGroup) {
			SendGroupCommand(new CommTypes.Resume { axisGroup = axisGroup });
		}

		/// <summary>
		/// n is sent as given, with no range check here. For example, n = 3 puts an n element of 3
		/// into the playMoves request.
		/// </summary>
		public virtual void PlayMoves(string axisGroup, int n) {
			SendGroupCommand(new CommTypes.PlayMoves { axisGroup = axisGroup, n = n });
		}

		/// <summary>
		/// Asks for one segment by segID. The reply shape is shared with GetCurrentSegmentInfo.
		/// </summary>
		public virtual void GetSegmentInfo(string axisGroup, ulong segID, out SegmentInfo segInfo) {
			CommTypes.GetSegmentInfo request = new CommTypes.GetSegmentInfo();
			request.axisGroup = axisGroup;
			request.segID = segID;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetSegmentInfoReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			segInfo = ((CommTypes.GetSegmentInfoReply)response).segInfo;
		}

		/// <summary>
		/// Uses the same getSegmentInfoReply as GetSegmentInfo, but no segID is sent, so the
		/// controller chooses which segment to report.
		/// </summary>
		public virtual void GetCurrentSegmentInfo(string axisGroup, out SegmentInfo segInfo) {
			CommTypes.GetCurrentSegmentInfo request = new CommTypes.GetCurrentSegmentInfo();
			request.axisGroup = axisGroup;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetSegmentInfoReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			segInfo = ((CommTypes.GetSegmentInfoReply)response).segInfo;
		}

		/// <summary>
		/// Returns the reply's whole segInfo array.
		/// </summary>
		public virtual void GetAllSegmentInfo(string axisGroup, out SegmentInfo[] segInfo) {
			CommTypes.GetAllSegmentInfo request = new CommTypes.GetAllSegmentInfo();
			request.axisGroup = axisGroup;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetAllSegmentInfoReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			segInfo = ((CommTypes.GetAllSegmentInfoReply)response).segInfo;
		}

		/// <summary>
		/// Returns the reply's size field unchanged.
		/// </summary>
		public virtual int GetQueueSize(string axisGroup) {
			CommTypes.GetQueueSize request = new CommTypes.GetQueueSize();
			request.axisGroup = axisGroup;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetQueueSizeReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			return ((CommTypes.GetQueueSizeReply)response).size;
		}

		/// <summary>
		/// One entry per axis of the group in each array, in the group's axis order.
		/// </summary>
		public virtual void GetCommandState(string groupName, out double[] pos, out double[] vel, out double[] trq) {
			CommTypes.GetCommandState request = new CommTypes.GetCommandState();
			request.groupName = groupName;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetCommandStateReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			// The three arrays come from one reply, so they describe the same moment on the
			// controller.
			CommTypes.GetCommandStateReply reply = (CommTypes.GetCommandStateReply)response;
			pos = reply.pos;
			vel = reply.vel;
			trq = reply.trq;
		}

		/// <summary>
		/// Same shape as GetCommandState, but it asks for feedback values through its own request
		/// and reply types.
		/// </summary>
		public virtual void GetFeedbackState(string groupName, out double[] pos, out double[] vel, out double[] trq) {
			CommTypes.GetFeedbackState request = new CommTypes.GetFeedbackState();
			request.groupName = groupName;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetFeedbackStateReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			CommTypes.GetFeedbackStateReply reply = (CommTypes.GetFeedbackStateReply)response;
			pos = reply.pos;
			vel = reply.vel;
			trq = reply.trq;
		}

		/// <summary>
		/// Returns the status object deserialized from the reply.
		/// </summary>
		public virtual GroupStatus GetGroupStatus(string groupName) {
			CommTypes.GetGroupStatus request = new CommTypes.GetGroupStatus();
			request.groupName = groupName;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetGroupStatusReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			return ((CommTypes.GetGroupStatusReply)response).status;
		}

		/// <summary>
		/// The value is sent as given, with no range check here. GetFeedOverride reads it back from
		/// the same over_ride element name.
		/// </summary>
		public virtual void SetFeedOverride(string groupName, double over_ride) {
			SendGroupCommand(new CommTypes.SetFeedOverride { groupName = groupName, over_ride = over_ride });
		}

		public virtual double GetFeedOverride(string groupName) {
			CommTypes.GetFeedOverride request = new CommTypes.GetFeedOverride();
			request.groupName = groupName;

			object response = connection_.Send("AxisGroup", request, typeof(CommTypes.GetFeedOverrideReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);

			return ((CommTypes.GetFeedOverrideReply)response).over_ride;
		}

		/// <summary>
		/// Enable and disable are separate requests with no state kept on this side. Calling either
		/// twice just sends it twice.
		/// </summary>
		public virtual void EnableSingleStepMode(string groupName) {
			SendGroupCommand(new CommTypes.EnableSingleStepMode { groupName = groupName });
		}

		public virtual void DisableSingleStepMode(string groupName) {
			SendGroupCommand(new CommTypes.DisableSingleStepMode { groupName = groupName });
		}

		/// <summary>
		/// Commands and event subscriptions that only get an acknowledgement back.
		/// </summary>
		protected void SendGroupCommand(object request) {
			// Only a MessageError is acted on: its text becomes the Exception message, and any
			// other reply is accepted without being examined.
			object response = connection_.Send("AxisGroup", request, typeof(AckReply));
			if(response is MessageError)
				throw new Exception(((MessageError)response).returned);
		}

		/// <summary>
		/// Request and reply shapes for XmlSerializer; the attribute strings are the element names
		/// on the wire.
		/// </summary>
		public class CommTypes {

			/// <summary>
			/// Query requests name the group in a groupName or axisGroup element depending on the
			/// request. Each pairs with the reply type that its caller passes to Send.
			/// </summary>
			[XmlRoot("getAxesInGroup")]
			public class GetAxesInGroup {
				[XmlElement("groupName")]
				public string groupName;
			}

			[XmlRoot("getAxesInGroupReply")]
			public class GetAxesInGroupReply {
				[XmlElement("axisName")]
				public string[] axisName;
			}

			[XmlRoot("getFrameInfo")]
			public class GetFrameInfo {
				[XmlElement("groupName")]
				public string groupName;
			}

			[XmlRoot("getFrameInfoReply")]
			public class GetFrameInfoReply {
				[XmlElement("frame")]
				public AxisGroupFrameInfo[] frame;
			}

			[XmlRoot("getFeedbackData")]
			public class GetFeedbackData {
				[XmlElement("axisGroup")]
				public string axisGroup;
			}

			[XmlRoot("getFeedbackDataReply")]
			public class GetFeedbackDataReply {
				[XmlElement("data")]
				public AxisGroupData[] data;
			}

			[XmlRoot("abort")]
			public class Abort {
				[XmlElement("axisGroup")]
				public string axisGroup;
			}

			[XmlRoot("hold")]
			public class Hold {
				[XmlElement("axisGroup")]
				public string axisGroup;
			}

			[XmlRoot("pause")]
			public class Pause {
				[XmlElement("axisGroup")]
				public string axisGroup;
			}

			[XmlRoot("resume")]
			public class Resume {
				[XmlElement("axisGroup")]
				public string axisGroup;
			}

			/// <summary>
			/// The only command carrying a number besides the group.
			/// </summary>
			[XmlRoot("playMoves")]
			public class PlayMoves {
				[XmlElement("axisGroup")]
				public string axisGroup;
				[XmlElement("n")]
				public int n;
			}

			[XmlRoot("getSegmentInfo")]
			public class GetSegmentInfo {
				[XmlElement("axisGroup")]
				public string axisGroup;
				[XmlElement("segID")]
				public ulong segID;
			}

			[XmlRoot("getCurrentSegmentInfo")]
			public class GetCurrentSegmentInfo {
				[XmlElement("axisGroup")]
				public string axisGroup;
			}

			/// <summary>
			/// Reply for both getSegmentInfo and getCurrentSegmentInfo.
			/// </summary>
			[XmlRoot("getSegmentInfoReply")]
			public class GetSegmentInfoReply {
				[XmlElement("segInfo")]
				public SegmentInfo segInfo;
			}

			[XmlRoot("getAllSegmentInfo")]
			public class GetAllSegmentInfo {
				[XmlElement("axisGroup")]
				public string axisGroup;
			}

			[XmlRoot("getAllSegmentInfoReply")]
			public class GetAllSegmentInfoReply {
				[XmlElement("segInfo")]
				public SegmentInfo[] segInfo;
			}

			[XmlRoot("getQueueSize")]
			public class GetQueueSize {
				[XmlElement("axisGroup")]
				public string axisGroup;
			}

			[XmlRoot("getQueueSizeReply")]
			public class GetQueueSizeReply {
				[XmlElement("size")]
				public int size;
			}

			[XmlRoot("getCommandState")]
			public class GetCommandState {
				[XmlElement("groupName")]
				public string groupName;
			}

			/// <summary>
			/// XmlElement on an array writes each item as its own repeated element with no wrapper.
			/// For example, three positions give three pos elements.
			/// </summary>
			[XmlRoot("getCommandStateReply")]
			public class GetCommandStateReply {
				[XmlElement("pos")]
				public double[] pos;
				[XmlElement("vel")]
				public double[] vel;
				[XmlElement("trq")]
				public double[] trq;
			}

			[XmlRoot("getFeedbackState")]
			public class GetFeedbackState {
				[XmlElement("groupName")]
				public string groupName;
			}

			[XmlRoot("getFeedbackStateReply")]
			public class GetFeedbackStateReply {
				[XmlElement("pos")]
				public double[] pos;
				[XmlElement("vel")]
				public double[] vel;
				[XmlElement("trq")]
				public double[] trq;
			}

			[XmlRoot("getGroupStatus")]
			public class GetGroupStatus {
				[XmlElement("groupName")]
				public string groupName;
			}

			[XmlRoot("getGroupStatusReply")]
			public class GetGroupStatusReply {
				[XmlElement("status")]
				public GroupStatus status;
			}

			/// <summary>
			/// The field and element are both named over_ride. Renaming either changes what goes on
			/// the wire.
			/// </summary>
			[XmlRoot("setFeedOverride")]
			public class SetFeedOverride {
				[XmlElement("groupName")]
				public string groupName;
				[XmlElement("over_ride")]
				public double over_ride;
			}

			[XmlRoot("getFeedOverride")]
			public class GetFeedOverride {
				[XmlElement("groupName")]
				public string groupName;
			}

			[XmlRoot("getFeedOverrideReply")]
			public class GetFeedOverrideReply {
				[XmlElement("over_ride")]
				public double over_ride;
			}

			[XmlRoot("enableSingleStepMode")]
			public class EnableSingleStepMode {
				[XmlElement("groupName")]
				public string groupName;
			}

			[XmlRoot("disableSingleStepMode")]
			public class DisableSingleStepMode {
				[XmlElement("groupName")]
				public string groupName;
			}

			/// <summary>
			/// Subscription requests carry the generated name built in the constructor along with
			/// the group.
			/// </summary>
			[XmlRoot("subscribeSegmentEvent")]
			public class SubscribeSegmentEvent {
				[XmlElement("axisGroup")]
				public string axisGroup;
				[XmlElement("subscription")]
				public string subscription;
			}

			[XmlRoot("unsubscribeSegmentEvent")]
			public class UnsubscribeSegmentEvent {
				[XmlElement("axisGroup")]
				public string axisGroup;
				[XmlElement("subscription")]
				public string subscription;
			}

			/// <summary>
			/// Same fields as the segment subscription, under a different root name.
			/// </summary>
			[XmlRoot("subscribeAxisGroupDataEvent")]
			public class SubscribeAxisGroupDataEvent {
				[XmlElement("axisGroup")]
				public string axisGroup;
				[XmlElement("subscription")]
				public string subscription;
			}

			[XmlRoot("unsubscribeAxisGroupDataEvent")]
			public class UnsubscribeAxisGroupDataEvent {
				[XmlElement("axisGroup")]
				public string axisGroup;
				[XmlElement("subscription")]
				public string subscription;
			}
		}
	}
}
