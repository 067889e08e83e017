/*
 * Builds the client-side entry point for a remote controller. Controller creates one Connection,
 * registers MessageError as its error reply type, and hands that same connection to every module
 * object, exposing each module only through its interface. Connect, Disconnect and
 * DefaultCommTimeout forward to the shared connection, so all modules connect, disconnect and
 * share a timeout together. AlarmManager also registers with the connection for Alarm and
 * AlarmCleared events and relays them through two Publisher instances. It sends a remote subscribe
 * request when a publisher reports a non-empty handler list and an unsubscribe request when it
 * reports an empty one.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using System.Net.Sockets;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
	/// <summary>
	/// Summary description for RMIController.
	/// </summary>
	public class Controller
	{
		// Default communications port
		//
		protected const int defaultPort = 4040;
		
		/// <summary>
		/// Order matters here. MessageError is registered before any module exists, and
		/// AlarmManager's constructor hooks its event handlers onto the connection, so those
		/// handlers are in place once the Controller is built.
		/// </summary>
		public Controller() 
		{
			connection_ = new Connection();
			// Every module method tests replies against MessageError, so this type is registered
			// before the modules are created.
			connection_.AddErrorType(typeof(MessageError));

            alarmManager_ = new AlarmManager(connection_);
			// AlarmUtility receives the AlarmManager instance, so alarmManager_ must be built on
			// the line above. Swapping the two lines would pass null.
			alarmUtility_ = new AlarmUtility(connection_, alarmManager_);
			analogInput_ = new AnalogInput(connection_);
			analogOutput_ = new AnalogOutput(connection_);
			archiveUtility_ = new ArchiveUtility(connection_);
			axis_ = new Axis(connection_);
			axisGroup_ = new AxisGroup(connection_);
			axisManager_ = new AxisManager(connection_);
			configManager_ = new ConfigManager(connection_);
			configUtility_ = new ConfigUtility(connection_);
			driveParam_ = new DriveParam(connection_);
			diagnostics_ = new Diagnostics(connection_);
			ioManager_ = new IOManager(connection_);
			ipSettings_ = new IPSettings(connection_);
			ipUnitSettings_ = new IPUnitSettings(connection_);
			linearMove_ = new LinearMove(connection_);
			logger_ = new Logger(connection_);
			logicalInput_ = new LogicalInput(connection_);
			logicalOutput_ = new LogicalOutput(connection_);
			motionManager_ = new MotionManager(connection_);
			plcManager_ = new PLCManager(connection_);
			rotaryMove_ = new RotaryMove(connection_);
			systemManager_ = new SystemManager(connection_);
			systemUtility_ = new SystemUtility(connection_);
			timeOfDayClock_ = new TimeOfDayClock(connection_);
			torqueMove_ = new TorqueMove(connection_);
			velocityMove_ = new VelocityMove(connection_);
			programDebug_ = new ProgramDebug(connection_);
		}
		
		/// <summary>
		/// Forwards to the shared connection; because every module uses that one link, a single
		/// call connects them all.
		/// </summary>
		public void Connect(IPAddress ipAddress)
		{
			connection_.Connect(ipAddress);
		}
		
		/// <summary>
		/// Also acts on the shared connection, so after this every module's requests go through a
		/// disconnected link.
		/// </summary>
		public void Disconnect()
		{
			connection_.Disconnect();
		}
		
		/// <summary>
		/// Reads and writes the shared connection's TimeOut, so a change applies to every module at
		/// once. AlarmManager.ResetServoNet(int) passes its own timeout to Send and leaves this
		/// value untouched.
		/// </summary>
		public int DefaultCommTimeout
		{
			get { return connection_.TimeOut; }
			set { connection_.TimeOut = value; }
		}

		//	
		// Actuation Functions
		//
		public IAlarmManager AlarmManager { get { return alarmManager_; } }
		/// <summary>
		/// Each property returns the instance built in the constructor, typed as its interface.
		/// Callers get the same object on every read and cannot replace it.
		/// </summary>
		public IAlarmUtility AlarmUtility { get { return alarmUtility_; } }

		public IAnalogInput  AnalogInput { get { return analogInput_; } }
		public IAnalogOutput AnalogOutput { get { return analogOutput_; } }
		public IArchiveUtility ArchiveUtility { get { return archiveUtility_; } }
		public IAxis Axis { get { return axis_; } }
		public IAxisGroup AxisGroup { get { return axisGroup_; } }
		public IAxisManager AxisManager { get { return axisManager_; } }
		public IConfigManager ConfigManager { get { return configManager_; } }
		public IConfigUtility ConfigUtility { get { return configUtility_; } }
		public IDiagnostics Diagnostics { get { return diagnostics_; } }
		public IDriveParam DriveParam { get { return driveParam_; } }
		public IIOManager IOManager { get { return ioManager_; } }
		public IIPSettings IPSettings { get { return ipSettings_; } }
		public IIPUnitSettings IPUnitSettings { get { return ipUnitSettings_; } }
		public ILinearMove LinearMove { get { return linearMove_; } }
		public ILogger Logger { get { return logger_; } }
		public ILogicalInput LogicalInput { get { return logicalInput_; } }
		public ILogicalOutput LogicalOutput { get { return logicalOutput_; } }
		public IMotionManager MotionManager { get { return motionManager_; } }
		public IPLCManager PLCManager { get { return plcManager_; } }
		public IRotaryMove RotaryMove { get { return rotaryMove_; } }
		public ISystemManager SystemManager { get { return systemManager_; } }
		public ISystemUtility SystemUtility { get { return systemUtility_; } }
		public ITimeOfDayClock TimeOfDayClock { get { return timeOfDayClock_; } }
		public ITorqueMove TorqueMove { get { return torqueMove_; } }
		public IVelocityMove VelocityMove { get { return velocityMove_; } }
		public IProgramDebug ProgramDebug { get { return programDebug_; } }

		// members
		//
		protected Connection connection_;
		/// <summary>
		/// One instance per module, all created in the constructor around connection_. The concrete
		/// types are kept here, while the properties expose only interfaces.
		/// </summary>
		protected AlarmManager alarmManager_;
		protected AlarmUtility alarmUtility_;
		protected AnalogInput analogInput_;
		protected AnalogOutput analogOutput_;
		protected ArchiveUtility archiveUtility_;
		protected Axis axis_;
		protected AxisGroup axisGroup_;
		protected AxisManager axisManager_;
		protected ConfigManager configManager_;
		protected ConfigUtility configUtility_;
		protected Diagnostics diagnostics_;
		protected DriveParam driveParam_;
		protected IOManager ioManager_;
		protected IPSettings ipSettings_;
		protected IPUnitSettings ipUnitSettings_;
		protected LinearMove linearMove_;
		protected Logger logger_;
		protected LogicalInput logicalInput_;
		protected LogicalOutput logicalOutput_;
		protected MotionManager motionManager_;
		protected PLCManager plcManager_;
		protected RotaryMove rotaryMove_;
		protected SystemManager systemManager_;
		protected SystemUtility systemUtility_;
		protected TimeOfDayClock timeOfDayClock_;
		protected TorqueMove torqueMove_;
		protected VelocityMove velocityMove_;
		protected ProgramDebug programDebug_;
	}

	/// <summary>
	/// Summary description for RMIAlarmManager
	/// </summary>
	//
	public class AlarmManager : IAlarmManager
	{
		/// <summary>
		/// Used both for request and reply calls and as the source of remote Alarm and AlarmCleared
		/// events.
		/// </summary>
		protected Connection connection_;

		/// <summary>
		/// Fans Alarm events out to handlers added with AddAlarmHandler. Its subscription-list
		/// events drive the remote SubscribeAlarm and UnsubscribeAlarm calls.
		/// </summary>
		protected Publisher<Alarm> alarmPublisher_ = new Publisher<Alarm>();
		/// <summary>
		/// Does the same for AlarmCleared events, driving the remote cleared-subscription calls.
		/// </summary>
		protected Publisher<AlarmCleared> alarmClearedPublisher_ = new Publisher<AlarmCleared>();

		public AlarmManager( Connection c )
		{
			connection_ = c;
			// Both event types go to the same method, which sorts them by runtime type.
			connection_.AddEventHandler(typeof(Alarm), new Connection.EventOccurred(RemoteEventOccurred));
			connection_.AddEventHandler(typeof(AlarmCleared), new Connection.EventOccurred(RemoteEventOccurred));

			// listen for subscription changes
			alarmPublisher_.SubscriptionListNotEmpty += delegate(object sender, EventArgs empty) { SubscribeAlarm("alarmSub"); };
			// The fixed names alarmSub and alarmClearedSub are sent by both halves of each
			// subscribe and unsubscribe pair. A failed remote request throws from inside this
			// event handler.
			alarmPublisher_.SubscriptionListEmpty += delegate(object sender, EventArgs empty) { UnsubscribeAlarm("alarmSub"); };
			alarmClearedPublisher_.SubscriptionListNotEmpty += delegate(object sender, EventArgs empty) { SubscribeAlarmCleared("alarmClearedSub"); };
			alarmClearedPublisher_.SubscriptionListEmpty += delegate(object sender, EventArgs empty) { UnsubscribeAlarmCleared("alarmClearedSub"); };

		}


		public void AddAlarmHandler(Subscriber<Alarm>.EventOccurred handler)
		{
			alarmPublisher_.Subscribe(handler);
		}

		public void RemoveAlarmHandler(Subscriber<Alarm>.EventOccurred handler)
		{
			alarmPublisher_.Unsubscribe(handler);
		}

		public void AddAlarmClearedHandler(Subscriber<AlarmCleared>.EventOccurred handler)
		{
			alarmClearedPublisher_.Subscribe(handler);
		}

		public void RemoveAlarmClearedHandler(Subscriber<AlarmCleared>.EventOccurred handler)
		{
			alarmClearedPublisher_.Unsubscribe(handler);
		}

		/// <summary>
		/// Dispatches on the runtime type of evt.evt. AlarmCleared is tested first, so an object
		/// that is both types reaches only the cleared handlers, and any other type is dropped.
		/// </summary>
		protected void RemoteEventOccurred(object sender, Connection.RemoteEvent evt) 
		{
			if(evt.evt is AlarmCleared) 
			{
				alarmClearedPublisher_.Publish((AlarmCleared)evt.evt);
			}
			else if (evt.evt is Alarm) 
			{
				alarmPublisher_.Publish((Alarm)evt.evt);
			}
		}

        /// <summary>
        /// ResetServoNet overload so a caller can pass a timeout.
        /// </summary>
        /// <param name="timeout"></param>
        public void ResetServoNet ( int timeout )
        {
            // Sends the same request as ResetServoNet(); the only difference is the four-argument
            // Send carrying the caller's timeout.
            CommTypes.ResetServoNet req = new CommTypes.ResetServoNet();
            object reply = connection_.Send("AlarmManager", req, typeof(AckReply), timeout);
            if (reply is MessageError)
            {
                throw new Exception(((MessageError)reply).returned);
            }
        }

        /// <summary>
        /// Sends an empty clearAllAlarms element; any reply other than MessageError counts as
        /// success.
        /// </summary>
        public virtual void ClearAllAlarms()
		{
			CommTypes.ClearAllAlarms req = new CommTypes.ClearAllAlarms();
			object reply = connection_.Send("AlarmManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
			
		}
		/// <summary>
		/// Returns the reply's array directly, without copying or filtering it.
		/// </summary>
		public virtual Alarm [] GetAlarms()
		{
			CommTypes.GetAlarms req = new CommTypes.GetAlarms();
			object reply = connection_.Send("AlarmManager", req, typeof( CommTypes.GetAlarmsReply ));
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}

			CommTypes.GetAlarmsReply rep = (CommTypes.GetAlarmsReply)reply ;
			return rep.alarms;
		}
		/// <summary>
		/// Uses the three-argument Send, so it runs under the connection's shared timeout, unlike
		/// the overload above.
		/// </summary>
		public virtual void ResetServoNet()
		{
			CommTypes.ResetServoNet req = new CommTypes.ResetServoNet();
			object reply = connection_.Send("AlarmManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
			
		}
		/// <summary>
		/// The node number is sent as a UInt64 element with no range check on this side.
		/// </summary>
		public virtual void ResetServoNode( UInt64 node )
		{
			CommTypes.ResetServoNode req = new CommTypes.ResetServoNode();
			req.node = node;
			object reply = connection_.Send("AlarmManager", req, typeof(AckReply) );
			if( reply is MessageError )
			{
				throw new Exception(((MessageError)reply).returned);
			}
			
		}
		
		/// <summary>
		/// Called only from the publisher event handlers wired in the constructor, always with the
		/// name alarmSub.
		/// </summary>
		protected void SubscribeAlarm( String subscription )
		{
			CommTypes.SubscribeAlarm req = new CommTypes.SubscribeAlarm();
			req.subscription = subscription;
			object reply = connection_.Send( "AlarmManager", req, typeof(AckReply) );
			if ( reply is MessageError )
			{
				throw new Exception( ((MessageError)reply).returned );
			}
		}
		
		/// <summary>
		/// Sends the same fixed name used when subscribing, so the controller can match the two
		/// requests.
		/// </summary>
		protected void UnsubscribeAlarm( String subscription )
		{
			CommTypes.UnsubscribeAlarm req = new CommTypes.UnsubscribeAlarm();
			req.subscription = subscription;
			object reply = connection_.Send( "AlarmManager", req, typeof(AckReply) );
			if ( reply is MessageError )
			{
				throw new Exception( ((MessageError)reply).returned );
			}
		}
		
		/// <summary>
		/// Same as SubscribeAlarm, but the name goes in a clrSubscription element under
		/// subscribeAlarmCleared.
		/// </summary>
		protected void SubscribeAlarmCleared( String clrSubscription )
		{
			CommTypes.SubscribeAlarmCleared req = new CommTypes.SubscribeAlarmCleared();
			req.clrSubscription = clrSubscription;
			object reply = connection_.Send( "AlarmManager", req, typeof(AckReply) );
			if ( reply is MessageError )
			{
				throw new Exception( ((MessageError)reply).returned );
			}
		}
		
		protected void UnsubscribeAlarmCleared( String clrSubscription )
		{
			CommTypes.UnsubscribeAlarmCleared req = new CommTypes.UnsubscribeAlarmCleared();
			req.clrSubscription = clrSubscription;
			object reply = connection_.Send( "AlarmManager", req, typeof(AckReply) );
			if ( reply is MessageError )
			{
				throw new Exception( ((MessageError)reply).returned );
			}
		}

		// Comm Types
		//
		public class CommTypes
		{
			// Clear All Alarms
			//
			[XmlRootAttribute("clearAllAlarms")]
			public class ClearAllAlarms
			{
			}
			
			// Get Alarms
			//
			[XmlRootAttribute("getAlarms")]
			public class GetAlarms
			{
			}
			/// <summary>
			/// Since XmlElement sits on an array, each Alarm appears as a sibling alarms element
			/// with no wrapper element.
			/// </summary>
			[XmlRootAttribute("getAlarmsReply")]
			public class GetAlarmsReply
			{
				[XmlElementAttribute("alarms")]
				public Alarm [] alarms;
			}
			
			// Reset SERVONET Device List
			//
			[XmlRootAttribute("resetServoNet")]
			public class ResetServoNet
			{
			}

			// Reset SERVONET Node
			//
			[XmlRootAttribute("resetServoNode")]
			public class ResetServoNode
			{
				[XmlElementAttribute("node")]
				public UInt64 node;
			}
			
			// Subscribe Alarm
			//
			[XmlRootAttribute("subscribeAlarm")]
			public class SubscribeAlarm
			{
				[XmlElementAttribute("subscription")]
				public string subscription;
			}
			
			// Unsubscribe Alarm
			//
			[XmlRootAttribute("unsubscribeAlarm")]
			public class UnsubscribeAlarm
			{
				[XmlElementAttribute("subscription")]
				public string subscription;
			}
			
			// Subscribe Alarm Cleared
			//
			[XmlRootAttribute("subscribeAlarmCleared")]
			public class SubscribeAlarmCleared
			{
				[XmlElementAttribute("clrSubscription")]
				public string clrSubscription;
			}
			
			// Unsubscribe Alarm Cleared
			//
			[XmlRootAttribute("unsubscribeAlarmCleared")]
			public class UnsubscribeAlarmCleared
			{
				[XmlElementAttribute("clrSubscription")]
				public string clrSubscription;
			}
		}
	}

}
