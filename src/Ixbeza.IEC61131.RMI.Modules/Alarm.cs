using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  /// <summary>
  /// An active alarm as the AlarmManager reports it, and the event raised when one occurs.
  /// </summary>
  [System.Xml.Serialization.XmlRoot]
  public class Alarm
  {
      [System.Xml.Serialization.XmlElement("alarmCode")]
      public UInt32 alarmCode;

      /// <summary>
      /// The axis or unit that raised the alarm, for example "AXIS1".
      /// </summary>
      [System.Xml.Serialization.XmlElement("alarmSrc")]
      public string alarmSrc;
  }

  /// <summary>
  /// Event raised when an alarm is cleared; it names the alarm that went away.
  /// </summary>
  [System.Xml.Serialization.XmlRoot]
  public class AlarmCleared : Alarm
  {
  }

  /// <summary>
  /// Event of a running log; logID is the id SetupLog returned.
  /// </summary>
  [System.Xml.Serialization.XmlRoot]
  public class LogEvent
  {
      [System.Xml.Serialization.XmlElement("logID")]
      public UInt64 logID;
  }
}
