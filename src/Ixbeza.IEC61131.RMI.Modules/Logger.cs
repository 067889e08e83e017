/*
 * Client for the controller's Logger module. SetupLog sends the log description and its items and
 * returns the logID the controller assigns. StartLogging, StopLogging, SaveLog and DeleteLog take
 * that id and expect only an acknowledgement. LogEvent messages from the connection are published
 * under their logID to the handlers added for that id. The per-id publisher sends subscribe and
 * unsubscribe requests through its list events. Any MessageError reply becomes an Exception
 * carrying its text.
 */
using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// All calls go to the "Logger" module with the same send-then-throw-on-MessageError pattern as
/// the other modules.
/// </summary>
public class Logger : ILogger
{
   public class CommTypes
   {
    /// <summary>
    /// logItem is an array under XmlElement, so each item is written as its own logItem element
    /// beside logInfo.
    /// </summary>
    [XmlRoot("setupLog")]
    public class SetupLog
    {
       [XmlElement("logInfo")]
       public LogInfo logInfo;
       [XmlElement("logItem")]
       public LogItem[] logItem;
    }

    /// <summary>
    /// Carries the id that every other Logger request and the event key use.
    /// </summary>
    [XmlRoot("setupLogReply")]
    public class SetupLogReply
    {
       [XmlElement("logID")]
       public UInt64 logID;
    }

    [XmlRoot("startLogging")]
    public class StartLogging
    {
       [XmlElement("logID")]
       public UInt64 logID;
    }

    [XmlRoot("stopLogging")]
    public class StopLogging
    {
       [XmlElement("logID")]
       public UInt64 logID;
    }

    /// <summary>
    /// logFile is sent as given. Where the file is written is up to the controller.
    /// </summary>
    [XmlRoot("saveLog")]
    public class SaveLog
    {
       [XmlElement("logID")]
       public UInt64 logID;
       [XmlElement("logFile")]
       public String logFile;
    }

    [XmlRoot("deleteLog")]
    public class DeleteLog
    {
       [XmlElement("logID")]
       public UInt64 logID;
    }

    [XmlRoot("subscribeLogEvent")]
    public class SubscribeLogEvent
    {
       [XmlElement("logID")]
       public UInt64 logID;
       [XmlElement("subscription")]
       public String subscription;
    }

    [XmlRoot("unsubscribeLogEvent")]
    public class UnsubscribeLogEvent
    {
       [XmlElement("logID")]
       public UInt64 logID;
       [XmlElement("subscription")]
       public String subscription;
    }
   }

   protected Connection connection_;
   /// <summary>
   /// Keyed by logID, so handlers should be added under the id SetupLog returned.
   /// </summary>
   protected CompositePublisher<LogEvent, UInt64> logPublisher_ = new CompositePublisher<LogEvent, UInt64>();

   public Logger(Connection c)
   {
      connection_ = c;
      connection_.AddEventHandler(typeof(LogEvent), new Connection.EventOccurred(RemoteEventOccurred));
      // One controller subscription per log, opened with its first local handler and closed with
      // its last; log 3 gives "log3Subscription".
      logPublisher_.SubscriptionListNotEmpty += delegate(object sender, CompositePublisher<LogEvent, UInt64>.CompositePublisherEvent evt)
      {
         SendLogCommand(new CommTypes.SubscribeLogEvent { logID = evt.key, subscription = "log" + evt.key + "Subscription" });
      };
      logPublisher_.SubscriptionListEmpty += delegate(object sender, CompositePublisher<LogEvent, UInt64>.CompositePublisherEvent evt)
      {
         SendLogCommand(new CommTypes.UnsubscribeLogEvent { logID = evt.key, subscription = "log" + evt.key + "Subscription" });
      };
   }

   /// <summary>
   /// The only Logger call whose reply carries data beyond an acknowledgement.
   /// </summary>
   public virtual UInt64 SetupLog(LogInfo logInfo, LogItem[] logItem)
   {
      CommTypes.SetupLog c = new CommTypes.SetupLog();
      c.logInfo = logInfo;
      c.logItem = logItem;

      Object r = connection_.Send("Logger", c, typeof(CommTypes.SetupLogReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

      return ((CommTypes.SetupLogReply)r).logID;
   }

   /// <summary>
   /// The id is not checked here. Any MessageError the controller sends back is thrown by
   /// SendLogCommand.
   /// </summary>
   public virtual void StartLogging(UInt64 logID)
   {
      SendLogCommand(new CommTypes.StartLogging { logID = logID });
   }

   public virtual void StopLogging(UInt64 logID)
   {
      SendLogCommand(new CommTypes.StopLogging { logID = logID });
   }

   public virtual void SaveLog(UInt64 logID, String logFile)
   {
      SendLogCommand(new CommTypes.SaveLog { logID = logID, logFile = logFile });
   }

   public virtual void DeleteLog(UInt64 logID)
   {
      SendLogCommand(new CommTypes.DeleteLog { logID = logID });
   }

   /// <summary>
   /// A handler added under an id receives only events whose logID equals that id.
   /// </summary>
   public void AddLogEventHandler(Subscriber<LogEvent>.EventOccurred handler, UInt64 logID)
   {
      logPublisher_.Subscribe(handler, logID);
   }

   public void RemoveLogEventHandler(Subscriber<LogEvent>.EventOccurred handler, UInt64 logID)
   {
      logPublisher_.Unsubscribe(handler, logID);
   }

   /// <summary>
   /// Events of any other runtime type are ignored. The event's own logID selects the handlers.
   /// </summary>
   protected void RemoteEventOccurred(object sender, Connection.RemoteEvent evt)
   {
      if(evt.evt is LogEvent) logPublisher_.Publish((LogEvent)evt.evt, ((LogEvent)evt.evt).logID);
   }

   /// <summary>
   /// Sends a request whose only answer is an AckReply.
   /// </summary>
   protected void SendLogCommand(Object c)
   {
      // Also runs inside the publisher's list events, so a MessageError there is thrown to
      // whatever code raised that event.
      Object r = connection_.Send("Logger", c, typeof(AckReply));

      if(r is MessageError) throw new Exception( ((MessageError)r).returned );
   }
}
}
