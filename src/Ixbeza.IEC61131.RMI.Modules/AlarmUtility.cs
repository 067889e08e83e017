/*
 * Reads a controller's alarms from two places: an XML history page fetched over HTTP from the
 * controller's IP address, and the live list held by an AlarmManager. History nodes are picked out
 * by an XPath and turned into AlarmRecord objects with XmlSerializer, either all of them or only
 * those whose source matches an axis. Live alarms are filtered by source and copied into new Alarm
 * objects. Each method starts from an empty array and returns it when nothing is found.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
	using System;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;
	using System.Collections;

	/// <summary>
	/// Summary description for AlarmUtility.
	/// </summary>
	public class AlarmUtility : IAlarmUtility
	{

		#region Member Variables
		/// <summary>
		/// Path appended to the controller's IP address to form the history URL.
		/// </summary>
		protected const string ALARM_HISTORY_XML_PATH_ = "ops/alarmhistory.xml";
		/// <summary>
		/// The leading // matches alarmRecord elements under a webContent/ssiEnvelope chain
		/// anywhere in the document, not only at the root.
		/// </summary>
		protected const string ALARM_RECORD_XPATH_ = "//webContent/ssiEnvelope/alarmRecord";

		protected Ixbeza.IEC61131.RMI.Util.Connection connection_ = null;
		protected AlarmManager alarmManager_ = null;
		#endregion

		#region Constructor
		public AlarmUtility(Ixbeza.IEC61131.RMI.Util.Connection c, AlarmManager m) 
		{
			this.connection_ = c;
			this.alarmManager_ = m;
		}
		#endregion

		#region Comm Methods
		/// <summary>
		/// Get alarm history from controller with web service
		/// </summary>
		protected XmlNodeList GetControllerAlarmHistory()
		{
			string uri = string.Format("http://{0}/{1}", connection_.IpAddress, ALARM_HISTORY_XML_PATH_);
			XmlDocument doc = new XmlDocument();
			// With no resolver on the document and DTDs ignored by the reader, a DOCTYPE in the
			// page is skipped rather than processed.
			doc.XmlResolver = null;
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Ignore;
			using (XmlReader reader = XmlReader.Create(uri, settings))
			{
				doc.Load(reader);
			}

			// SelectNodes yields an empty list, not null, when no record matches, so callers then
			// build an empty array.
			return doc.SelectNodes(ALARM_RECORD_XPATH_);

		}

		/// <summary>
		/// Deserialize alarm record node
		/// </summary>
		protected AlarmRecord DeserializeAlarmRecord(XmlNode alarmRecord)
		{
			// Reads only this node's subtree, and a new serializer is built for every record.
			System.Xml.XmlNodeReader reader = new System.Xml.XmlNodeReader(alarmRecord);
			System.Xml.Serialization.XmlSerializer serializer =
				new System.Xml.Serialization.XmlSerializer(typeof(AlarmRecord));

			return (AlarmRecord)serializer.Deserialize(reader);

		}

		/// <summary>
		/// Check if alarm history element item is matches specific axis for group
		/// </summary>
		protected bool IsAxisHistoryRecord(XmlNode alarmRecord, string axis)
		{
			if(alarmRecord != null)
			{
				// Only direct children are inspected: a child named source whose text equals axis
				// exactly, case included, returns true, and a null node returns false.
				foreach(XmlNode item in alarmRecord)
				{
					if(item.Name == "source" && item.InnerText == axis)
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion

		#region Interface Methods
		public AlarmRecord[] GetAlarmHistory()
		{
			AlarmRecord[] records = new AlarmRecord[0];
			
			// get controller list
			XmlNodeList nodeList = GetControllerAlarmHistory();
			if(nodeList != null)
			{
				int index = 0;
				// Sized to the node count; records keep the order they have in the history page.
				records = new AlarmRecord[nodeList.Count];

				foreach(XmlNode node in nodeList)
				{
					AlarmRecord alarmRecord = this.DeserializeAlarmRecord(node);					
					records[index]= new AlarmRecord();
					records[index++] = alarmRecord;
				}
			}

			return records;

		}

		public AlarmRecord[] GetAlarmHistory(string axis)
		{
			AlarmRecord[] records = new AlarmRecord[0];
			

			// get controller list
			XmlNodeList nodeList = GetControllerAlarmHistory();
			if(nodeList != null)
			{
				int index = 0;
				AlarmRecord alarmRecord;
				int recordCount = 0;

				// first pass to determine subset count
				foreach(XmlNode node in nodeList)
				{
					// Counting uses the raw source element so the array can be sized before any
					// record is deserialized.
					if(IsAxisHistoryRecord(node, axis))
					{
						recordCount++;
					}
				}
				records = new AlarmRecord[recordCount];

				foreach(XmlNode node in nodeList)
				{
					alarmRecord = this.DeserializeAlarmRecord(node);
					// This second pass filters on the deserialized alarmSrc field instead of the
					// raw element.
					if(alarmRecord != null && alarmRecord.alarmSrc == axis)
					{
						records[index]= new AlarmRecord();
						records[index++] = alarmRecord;
					}
				}
			}

			return records;
		}


		public Alarm[] GetAxisAlarms(string axis)
		{
			Alarm[] alarms = new Alarm[0];

			// get raw list from controller
			Alarm[] list = alarmManager_.GetAlarms();
			if(list != null)
			{
				int index;
				int internalIndex;
				ArrayList indexList = new ArrayList();
 
				// create array of indexes along specific axis
				for(index = 0; index < list.Length; index++)
				{
					if(list[index].alarmSrc == axis)
					{
						// Indexes are boxed into the ArrayList and unboxed with Convert.ToInt32
						// below.
						indexList.Add(index);
					}
				}

				// created list along axis
				if(indexList.Count > 0)
				{
					alarms = new Alarm[indexList.Count];
					for(index = 0; index < indexList.Count; index++)
					{
						internalIndex = System.Convert.ToInt32(indexList[index]);
						// Only alarmCode and alarmSrc go into a fresh Alarm, so the result holds
						// new objects, not the manager's.
						alarms[index] = new Alarm();
						alarms[index].alarmCode = list[internalIndex].alarmCode;
						alarms[index].alarmSrc = list[internalIndex].alarmSrc;
					}
				}
			}

			return alarms;
		}
		#endregion
	}
}
