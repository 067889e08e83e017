/*
 * Plain XML-serializable descriptors: LogItem pairs a source with a format string, and LogInfo
 * holds a period, record count, circular flag and start and end trigger strings, each mapped to
 * the element named in its attribute.
 */
namespace Ixbeza.IEC61131.RMI.Modules 
{
	using System;
	using System.Xml.Serialization;

	#region LogItem
	/// <summary>
	/// Log item descriptor
	/// </summary>
	[XmlRoot]
	public class LogItem 
	{
		[XmlElement("source")]
		public string source;

		[XmlElement("format")]
		public string format;
	}
	#endregion

	#region LogInfo
	[XmlRoot]
	public class LogInfo 
	{
		[XmlElement("period")]
		public double period;

		[XmlElement("nRecords")]
		public UInt64 nRecords;

		[XmlElement("circular")]
		public Boolean circular;

		[XmlElement("startTrigger")]
		public string startTrigger;

		[XmlElement("endTrigger")]
		public string endTrigger;
	}
	#endregion

}
