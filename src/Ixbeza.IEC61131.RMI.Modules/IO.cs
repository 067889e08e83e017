/*
 * Plain data records that XmlSerializer maps to XML, with each public field written as the element
 * named in its attribute.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <summary>
    /// A bare XmlRoot uses the class name as the root element. Of these classes, only AlarmRecord
    /// sets its own root name.
    /// </summary>
    [XmlRoot]
    public class IODescriptor
    {
        [XmlElement("id")]
        public ulong id;
        [XmlElement("type")]
        public ushort type;
        [XmlElement("mask")]
        public ulong mask;
    }

    [XmlRoot]
    public class AnalogInputEvent
    {
        [XmlElement("id")]
        public ulong id;
        [XmlElement("val")]
        public Double val;
    }

    [XmlRoot("alarmRecord")]
    public class AlarmRecord
    {
        [XmlElement("code")]
        public string alarmCode;
        [XmlElement("source")]
        public string alarmSrc;
        /// <summary>
        /// The timestamp is held as a string, so serialization does not parse or format it as a
        /// date.
        /// </summary>
        [XmlElement("timestamp")]
        public string timestamp;
    }

    [XmlRoot]
    public class InputEvent
    {
        [XmlElement("id")]
        public ulong id;
        [XmlElement("val")]
        public ulong val;
        [XmlElement("mask")]
        public ulong mask;
    }

}
