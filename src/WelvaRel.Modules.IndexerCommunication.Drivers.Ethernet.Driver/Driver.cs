using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Xml;
using GaltaLix.Logging;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using AxisInfo = WelvaRel.ProjectInfo.AxisInfo;
using StepInfo = WelvaRel.ProjectInfo.StepInfo;
using Ixbeza.IEC61131.RMI.HttpUtil;
using Ixbeza.IEC61131.RMI.Modules;
using GaltaLix.Events;
using WelvaRel.Modules.IndexerCommunication.Engine;

namespace WelvaRel.Modules.IndexerCommunication.Drivers.Ethernet.Driver
{
    /// <summary>
    /// Driver for the indexer over Ethernet; most calls go through IndexerConnection, which is null
    /// until Connect succeeds and again after Disconnect or Reboot.
    /// </summary>
    public class Driver : NotifyPropertyChanged, IDriver
    {
        #region | Fields |

        /// <summary>
        /// Filled by CheckProductType and copied into the returned configuration; left at the prior
        /// value when the XML text does not parse as an integer, since TryParse writes 0.
        /// </summary>
        public int driveratedpower;
        public int driveratedvoltage;
        public int MotorResolution;

        private Controller _IndexerConnection;
        private UserFileUtility _IndexerFileUtility;
        private Ping _PingUtility;


        #endregion

        #region | Properties |

        /// <summary>
        /// Target selectors passed to the IP settings calls: reads use the current settings, writes
        /// use the ones applied at the next reboot.
        /// </summary>
        private static readonly Int16 CurrentTarget = Convert.ToInt16(Target.current);
        private static readonly Int16 RebootTarget = Convert.ToInt16(Target.after_reboot);

        public Controller IndexerConnection
        {
            get { return _IndexerConnection; }
            protected set { SetProperty(ref _IndexerConnection, value); }
        }

        public UserFileUtility IndexerFileUtility
        {
            get { return _IndexerFileUtility; }
            private set { SetProperty(ref _IndexerFileUtility, value); }
        }

        public Ping PingUtility
        {
            get { return _PingUtility; }
            private set { SetProperty(ref _PingUtility, value); }
        }

        #endregion

        #region | Constructor |

        /// <summary>
        /// File transfers and pings need no open connection, so their helpers are built here rather
        /// than in Connect.
        /// </summary>
        public Driver()
        {
            IndexerFileUtility = new UserFileUtility();
            PingUtility = new Ping();
        }

        #endregion

        #region | Interface Memebers |
        /// <summary>
        /// True only when the indexer answers a version request; a null IndexerConnection throws
        /// here and is logged as a disconnect.
        /// </summary>
        public bool CheckConnection()
        {
            try
            {
                //  Attempt to retrieve the version information of the indexer.
                if (IndexerConnection.SystemManager.GetVersion() != null)
                {
                    //  Return true if the version data was non-null.
                    return true;
                }
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error while retrieving version information. Indexer is likely disconnected: {0}", e);
            }

            return false;
        }

        /// <summary>
        /// Expects a dotted IPv4 string of exactly four parts; any other shape returns false
        /// without touching IndexerConnection.
        /// </summary>
        public bool Connect(string ipAddress)
        {
            EventLog.LogTrace("Connecting to indexer at {0}", ipAddress);
            var ipBytes = ipAddress.Split('.');
            var bytes = new byte[4];
            if (ipBytes.Length == 4)
            {
                for (var i = 0; i < 4; i++)
                {
                    byte b;
                    // An octet that fails to parse fails the connect, as any other invalid address.
                    if (Byte.TryParse(ipBytes[i], out b))
                    {
                        bytes[i] = b;
                    }
                    else
                    {
                        EventLog.LogWarn("Indexer connection failed. Invalid IP Address: {0}", ipAddress);
                        return false;
                    }
                }
                try
                {
                    // A new Controller is created on each attempt and cleared on any failure, so
                    // callers can test IndexerConnection for null.
                    IndexerConnection = new Controller();
                    IndexerConnection.Connect(new IPAddress(bytes));
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    EventLog.LogWarn("Socket exception occurred when trying to connect: {0}", e);
                    IndexerConnection = null;
                    return false;
                }
                catch (Exception e)
                {
                    EventLog.LogWarn("Exception occurred when trying to connect: {0}", e);
                    IndexerConnection = null;
                    return false;
                }
                return true;
            }
            else
            {
                EventLog.LogWarn("Indexer connection failed. Invalid IP Address: {0}", ipAddress);
                return false;
            }
        }

        /// <summary>
        /// The address is read for the log only, so a link that has dropped still disconnects and
        /// clears the connection.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                EventLog.LogTrace("Disconnecting from indexer at {0}", IndexerConnection.IPSettings.GetIPAddress(CurrentTarget));
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Indexer address could not be read before disconnecting: {0}", e.Message);
            }
            try
            {
                IndexerConnection.Disconnect();
            }
            catch(Exception e)
            {
                EventLog.LogWarn("Exception occurred when trying to disconnect: {0}", e);
            }
            IndexerConnection = null;
        }

        /// <summary>
        /// The reboot is requested before disconnecting; if it throws, the disconnect is skipped
        /// but the reference is still cleared.
        /// </summary>
        public void Reboot()
        {
            EventLog.LogTrace("Rebooting indexer");
            try
            {
                IndexerConnection.SystemManager.Reboot();
                IndexerConnection.Disconnect();
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Exception occurred when trying to disconnect: {0}", e);
            }
            IndexerConnection = null;
        }

        /// <summary>
        /// A reply only counts if it succeeded and came back within the timeout in milliseconds;
        /// send errors are logged and give false.
        /// </summary>
        public bool Ping(string ipAddress, int timeout)
        {
            try
            {
                var pingReply = PingUtility.Send(ipAddress, timeout);
                if (pingReply != null && pingReply.Status == IPStatus.Success
                    && pingReply.RoundtripTime <= timeout)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Exception thrown while attempting ping. IP: {0}. Exception: {1}", ipAddress, e);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Reads the drive model from index.xml and the axis details from /api/axis/config;
        /// ConfigFound is false when a model or motor type is not recognised. Any load or parse
        /// error gives a default configuration with ConfigFound false.
        /// </summary>
        public HardwareConfiguration CheckProductType(string ipAddress)
        {

           try
           {
                HardwareConfiguration hardwareConfiguration = new HardwareConfiguration(false);
                var error = false;
                //SGDV-------------------------------------------------
                XmlDocument xmdlFieldBus = new XmlDocument();
                string strPath = "http://" + ipAddress + "/index.xml";
                xmdlFieldBus.Load(strPath);
                if(xmdlFieldBus.DocumentElement != null)
                {
                    var model = xmdlFieldBus.SelectSingleNode("//ssiEnvelope/model");

                    if (model != null)
                    {
                        string text = model.InnerText;
                        // SGDV model strings are checked by the ninth character and their suffix;
                        // a string shorter than nine characters throws here and ends in the catch
                        // block.
                        if (text.StartsWith("SGDV") && text.Substring(8, 1).Equals("E"))
                        {
                            if (text.EndsWith("000000300"))
                            {
                                hardwareConfiguration.Controller = ControllerTypes.Sigma5;
                                hardwareConfiguration.CommunicationAgnostic = true;
                            }
                            else if (text.EndsWith("000000B00"))
                            {
                                hardwareConfiguration.Controller = ControllerTypes.Sigma5;
                                hardwareConfiguration.Communication = CommunicationTypes.PN;
                            }
                            else
                            {
                                error = true;
                            }
                        }
                        else if (text.StartsWith("SGD7S"))
                        {
                            // SGD7S strings are matched at fixed offsets, E0 at index 9 and R0, Q0
                            // or M0 at index 10; too short a string throws and ends in the catch
                            // block.
                            if (text.Substring(9, 2).Equals("E0") && text.EndsWith("300"))
                            {
                                hardwareConfiguration.Controller = ControllerTypes.Sigma7;
                                hardwareConfiguration.CommunicationAgnostic = true;
                            }
                            else if (text.Substring(10, 2).Equals("R0"))
                            {
                                hardwareConfiguration.Controller = ControllerTypes.Sigma7;
                                hardwareConfiguration.Communication = CommunicationTypes.EtherNetIp;
                                hardwareConfiguration.CommunicationAgnostic = false;
                            }
                            else if (text.Substring(10, 2).Equals("Q0"))
                            {
                                hardwareConfiguration.Controller = ControllerTypes.Sigma7;
                                hardwareConfiguration.Communication = CommunicationTypes.PN;
                                hardwareConfiguration.CommunicationAgnostic = false;
                            }
                            else if (text.Substring(10, 2).Equals("M0"))
                            {
                                hardwareConfiguration.Controller = ControllerTypes.Sigma7;
                                hardwareConfiguration.CommunicationAgnostic = true;
                            }
                            else
                            {
                                error = true;
                            }
                        }
                        else
                        {
                            error = true;
                        }
                    }
                }
                //-----------------------------------------------------

                //-------Update Servo Information ----------------------------------------
                XmlDocument xmdlLoadAxis = new XmlDocument();

                string strPathAxis = "http://" + ipAddress + "/api/axis/config";
                xmdlLoadAxis.Load(strPathAxis);
                var ratedPower = xmdlLoadAxis.SelectSingleNode("//AxisConfigList/AxisConfig/amp/ratedPower");
                if (ratedPower != null)
                {
                    int.TryParse(ratedPower.InnerText, out driveratedpower);
                    hardwareConfiguration.drivepower = driveratedpower;
                }

                var ampModel = xmdlLoadAxis.SelectSingleNode("//AxisConfigList/AxisConfig/amp/model");
                if (ampModel != null)
                {
                    // Any amp model not ending in F82 counts as High specification.
                    if (ampModel.InnerText.EndsWith("F82"))
                    {
                        hardwareConfiguration.Specification = AxisInfo.SpecificationTypes.STD;
                    }
                    else
                    {
                        hardwareConfiguration.Specification = AxisInfo.SpecificationTypes.High;
                    }
                }

                var voltage = xmdlLoadAxis.SelectSingleNode("//AxisConfigList/AxisConfig/amp/voltage");
                if (voltage != null)
                {
                    int.TryParse(voltage.InnerText, out driveratedvoltage);
                    hardwareConfiguration.voltage = driveratedvoltage;
                }

                var resolution = xmdlLoadAxis.SelectSingleNode("//AxisConfigList/AxisConfig/encoder/resolution");
                if (resolution != null)
                {
                    int.TryParse(resolution.InnerText, out MotorResolution);
                    hardwareConfiguration.EncoderResolution = MotorResolution;
                }

                // Only the motor type check can set error in this block; missing power, voltage or
                // resolution nodes are skipped silently.
                if (xmdlLoadAxis.DocumentElement != null)
                {
                    var motorType = xmdlLoadAxis.SelectSingleNode("//AxisConfigList/AxisConfig/motor/type");
                    if (motorType != null)
                    {
                        var type = motorType.InnerText;
                        switch (type)
                        {
                            case "linear":
                                hardwareConfiguration.Motion = AxisInfo.LoadTypes.Linear;
                                break;

                            case "rotary":
                                hardwareConfiguration.Motion = AxisInfo.LoadTypes.Rotary;
                                break;
                            default:
                                error = true;
                                break;
                        }
                    }
                }
                hardwareConfiguration.ConfigFound = !error;
                return hardwareConfiguration;

            }
           catch (Exception e)
           {
               EventLog.LogWarn("Error getting indexer alarm reference: {0}", e);
           }
            return new HardwareConfiguration(false);



        }

        /// <summary>
        /// Returns true only when the transfer utility returns 0; a file type not handled here also
        /// leaves result at 0 and so returns true without sending anything.
        /// </summary>
        public bool SendFile(string ipAddress, FileTypes type, string localPath, string targetDirectory)
        {
            var result = 0;
            var error = string.Empty;
            switch (type)
            {
                case FileTypes.HardwareConfiguration:
                    result = IndexerFileUtility.SendConfigurationFile(ipAddress, localPath, targetDirectory, out error);
                    break;
                case FileTypes.UserConfiguration:
                    result = IndexerFileUtility.SendFileToUserDirectory(ipAddress, localPath, targetDirectory, out error);
                    break;

            }
            
            if (result == 0)
            {
                return true;
            }
            else
            {
                EventLog.LogWarn("Error writing file from {0}: {1}", localPath, error);
                return false;
            }
        }

        /// <summary>
        /// fileText stays empty unless the utility fills it; the same log line is used for an
        /// exception and for a non-zero result.
        /// </summary>
        public bool ReadFile(string ipAddress, FileTypes type, string fileName, string indexerDirectory, out string fileText)
        {
            fileText = string.Empty;
            var error = string.Empty;
            var result = 0;
            try
            {
                switch (type)
                {
                    case FileTypes.HardwareConfiguration:
                        result = IndexerFileUtility.ReadConfigurationFile(ipAddress, fileName, indexerDirectory, out fileText, out error);
                        break;
                    case FileTypes.UserConfiguration:
                        result = IndexerFileUtility.ReadFileFromUserDirectory(ipAddress, fileName, indexerDirectory, out fileText, out error);
                        break;

                }
            }
            catch (Exception)
            {
                EventLog.LogWarn("Error reading {0} from {1}: Contents: {2}, Error: {3}", fileName, indexerDirectory, fileText, error);
                return false;
            }

            if (result == 0)
            {
                return true;
            }
            else
            {
                EventLog.LogWarn("Error reading {0} from {1}: Contents: {2}, Error: {3}", fileName, indexerDirectory, fileText, error);
                return false;
            }

        }

        /// <summary>
        /// Returns an empty string on error, so callers cannot tell a failed read from an empty
        /// version.
        /// </summary>
        public string GetIndexerVersion()
        {
            var version = string.Empty;
            try
            {
                version = IndexerConnection.SystemManager.GetVersion();
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error getting indexer version: {0}", e);
            }
            return version;
        }

        /// <summary>
        /// Flags live in three bit-mask tags: 1-32 in Flags1_32 (bit = n-1), 33-64 in Flags33_64
        /// (bit = n-33) and 65-90 in Flags65_90 (bit = n-65). Flag 40 tests bit 7 of Flags33_64.
        /// Returns false when the tag is missing or has not been read yet.
        /// </summary>
        public bool ReadFlag(IFlag flag, ICollection<ITag> tagList)
        {
            ITag tag = tagList.FirstOrDefault(t => t.Id == Tags.Flags1_32);
            int intTemp = flag.Number;
            if (flag.Number <= 32)
            {
                intTemp = flag.Number - 1;
                tag = tagList.FirstOrDefault(t => t.Id == Tags.Flags1_32);

            }
            else if (flag.Number <= 64)
            {
                intTemp = flag.Number - 33;
                tag = tagList.FirstOrDefault(t => t.Id == Tags.Flags33_64);
            }
            else if (flag.Number <= 90)
            {
                intTemp = flag.Number - 65;
                tag = tagList.FirstOrDefault(t => t.Id == Tags.Flags65_90);
            }
            if (tag != null && tag.ReadValue != null)
            {
                //non 0 values in the array are considered true
                if ((1L << intTemp & (long)(ulong)tag.ReadValue) != 0)
                {
                    // The state toggles between the two pairs, so a flag that stays set alternates
                    // between Triggered and NotTriggeredFailed on each read; the clear branch
                    // below does the same.
                    if (flag.State == StepInfo.FlagStates.NotTriggeredFailed)
                    {
                        flag.State = StepInfo.FlagStates.Triggered;
                        return true;
                    }
                    flag.State = StepInfo.FlagStates.NotTriggeredFailed;
                    return true;
                }
                if (flag.State == StepInfo.FlagStates.NotTriggered)
                {
                    flag.State = StepInfo.FlagStates.TriggeredFailed;
                    return true;
                }
                flag.State = StepInfo.FlagStates.NotTriggered;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The new values target the reboot settings and only apply after the unit restarts.
        /// Returns true once the setting was written, false on an error.
        /// </summary>
        public bool SetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPort, string ipAddress)
        {
            try
            {
                switch (ipType)
                {
                    case IpSettingTypes.IpAddress:
                        // Only PortA and PortB map to units 0 and 1; other ports give unit 0xFF.
                        IndexerConnection.IPUnitSettings.SetIPAddress(GetIpUnit(ipPort), ipAddress, RebootTarget);
                        break;
                    case IpSettingTypes.SubnetMask:
                        IndexerConnection.IPUnitSettings.SetSubnetMask(GetIpUnit(ipPort), ipAddress, RebootTarget);
                        break;
                    case IpSettingTypes.DefaultGateway:
                        IndexerConnection.IPUnitSettings.SetGateway(ipAddress, RebootTarget);
                        break;
                }
                return true;
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error setting IP settings: {0}", e);
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string on error or for an unhandled setting type.
        /// </summary>
        public string GetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPorts)
        {
            try
            {
                switch (ipType)
                {
                    case IpSettingTypes.IpAddress:
                        return IndexerConnection.IPUnitSettings.GetIPAddress(GetIpUnit(ipPorts), CurrentTarget);
                    case IpSettingTypes.SubnetMask:
                        return IndexerConnection.IPUnitSettings.GetSubnetMask(GetIpUnit(ipPorts), CurrentTarget);
                    case IpSettingTypes.DefaultGateway:
                        return IndexerConnection.IPUnitSettings.GetGateway(CurrentTarget);
                }
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error reading IP settings: {0}", e);
            }
            return "";
        }

        /// <summary>
        /// Clears the alarm history over plain HTTP by posting an encoded clearAlarmHistory call to
        /// the web interface, without the RMI connection. Returns true once the response body has
        /// been read.
        /// </summary>
        public bool ResetIndexerAlarmHistory(string ipAddress)
        {
            try
            {

                var httpWebRequest =
                    (System.Net.HttpWebRequest)
                        System.Net.HttpWebRequest.Create("http://" + ipAddress + "/post/ops/alarmhistory.xml");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                HttpUtility.UpdateBoundary();
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                var arrMethodName = new string[1];
                var arrParameters = new string[1];
                arrMethodName[0] = "clearAlarmHistory";
                arrParameters[0] = "";
                HttpUtility.CreateFilePostDataString("/post/ops/alarmhistory.xml", "utf-8");
                HttpUtility.CreateMethodPostDataString(arrMethodName, arrParameters);
                var strPostdingData =
                    "method_invocation=%3C%3Fxml+version%3D%221.0%22+encoding%3D%22utf-8%22%3F%3E%3CwebPost+function%3D%22clearAlarmHistory%22%3E%3C%2FwebPost%3E%0D%0A";
                var stream = httpWebRequest.GetRequestStream();
                stream.Flush();
                // The length is the string length, which equals the byte count only because the
                // encoded body is all ASCII.
                stream.Write(System.Text.Encoding.UTF8.GetBytes(strPostdingData), 0, strPostdingData.Length);
                stream.Close();
                // The response and its reader are closed on an error too.
                using (var response = httpWebRequest.GetResponse())
                using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    reader.ReadToEnd();
                }
                return true;

            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error clearing current indexer alarms: {0}", e);
            }
            return false;
        }

        public bool ResetActiveIndexerAlarms()
        {
            try
            {

                IndexerConnection.AlarmManager.ClearAllAlarms();
                return true;

            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error clearing currnet indexer alarms: {0}", e);
            }
            return false;
        }

        /// <summary>
        /// Codes are formatted as eight hex digits, for example 0x1A2B gives "00001A2B", and the
        /// timestamp is the local time of this read. A null result or an error gives an empty
        /// array.
        /// </summary>
        public IIndexerAlarm[] GetActiveIndexerAlarms()
        {
            try
            {
                var alarms = IndexerConnection.AlarmManager.GetAlarms();
                if (alarms != null)
                {
                    var retList = new IIndexerAlarm[alarms.Length];
                    for (var i = 0; i < alarms.Length; i++)
                    {
                        retList[i] = new IndexerAlarm(alarms[i].alarmCode.ToString("X8"), alarms[i].alarmSrc);
                    }
                    return retList;
                }
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error getting indexer alarm history: {0}", e);
            }
            return new IIndexerAlarm[0];
        }

        public IIndexerAlarm[] GetIndexerAlarmHistory()
        {
            try
            {
                var alarmHistory = IndexerConnection.AlarmUtility.GetAlarmHistory();
                var retList =
                    new IIndexerAlarm[alarmHistory.Length];
                for (var i = 0; i < alarmHistory.Length; i++)
                {
                    retList[i] = (new IndexerAlarm(alarmHistory[i].alarmCode, alarmHistory[i].alarmSrc,
                        alarmHistory[i].timestamp));
                }
                return retList;
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error getting indexer alarm history: {0}", e);
            }
            return new IIndexerAlarm[0];

        }

        /// <summary>
        /// Loads the alarm reference XML; only "alarm" children of the root are read, and unknown
        /// child names are ignored. On a load error the entries read so far are still returned.
        /// </summary>
        public List<IIndexerAlarmReference> GetIndexerAlarmReference(string connectionUri)
        {
            var retList = new List<IIndexerAlarmReference>();
            try
            {
                var alarmReference = new XmlDocument();
                var strPath = "http://" + connectionUri + "/ops/iMCAlarms.xml";
                alarmReference.Load(strPath);
                if (alarmReference.DocumentElement != null)
                    foreach (
                        XmlNode alarmNode in
                            alarmReference.DocumentElement.ChildNodes.Cast<XmlNode>().Where(node => node.Name == "alarm"))
                    {

                        var alarmItems = alarmNode.ChildNodes;
                        var alarm = new IndexeralarmReference();
                        foreach (var alarmItem in alarmItems)
                        {
                            var textItem = alarmItem as XmlNode;
                            var alarmText = textItem.InnerText;
                            switch (textItem.Name)
                            {
                                case "code":
                                    alarm.Code = alarmText;
                                    break;
                                case "severity":
                                    alarm.Severity = alarmText;
                                    break;
                                case "class":
                                    alarm.Class = alarmText;
                                    break;
                                case "subclass":
                                    alarm.Subclass = alarmText;
                                    break;
                                case "description":
                                    alarm.Description = alarmText;
                                    break;
                                case "long-description":
                                    alarm.LongDescription = alarmText;
                                    break;
                            }


                        }
                        retList.Add(alarm);
                    }
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error getting indexer alarm reference: {0}", e);
            }
            return retList;
        }

        /// <summary>
        /// Stores the value with the boxed type of each read, which ReadFlag depends on for DWord
        /// tags. Returns false on a failed or unsupported read.
        /// </summary>
        public bool ReadTag(ITag tag)
        {
            try
            {

                switch (tag.Type)
                {
                    case TagTypes.Boolean:
                        bool bRead;
                        if (IndexerConnection.ProgramDebug.ReadBool(tag.Name, out bRead))
                        {
                            tag.ReadValue = bRead;
                            return true;
                        }
                        break;
                    case TagTypes.Int16:
                        Int16 iRead;
                        if (IndexerConnection.ProgramDebug.ReadSINT16(tag.Name, out iRead))
                        {
                            tag.ReadValue = iRead;
                            return true;
                        }
                        break;
                    case TagTypes.UInt:
                        UInt16 uiRead;
                        if (IndexerConnection.ProgramDebug.ReadUINT16(tag.Name, out uiRead))
                        {
                            tag.ReadValue = uiRead;
                            return true;
                        }
                        break;
                    case TagTypes.UInt64:
                        UInt64 dwordRead;
                        if (IndexerConnection.ProgramDebug.ReadUINT32(tag.Name, out dwordRead))
                        {
                            tag.ReadValue = dwordRead;
                            return true;
                        }
                        break;
                    case TagTypes.Double:
                        var realRead = 0.0;
                        if (IndexerConnection.ProgramDebug.ReadDouble(tag.Name, out realRead))
                        {
                            tag.ReadValue = realRead;
                            return true;
                        }
                        break;
                    case TagTypes.String:
                        var stringRead = string.Empty;
                        if (IndexerConnection.ProgramDebug.ReadString(tag.Name, out stringRead))
                        {
                            tag.ReadValue = stringRead;
                            return true;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error reading tag {0}: {1}", tag.Name, e);
            }
            return false;
        }

        /// <summary>
        /// WriteValue must already be boxed as the exact type for the tag type or the unbox throws
        /// and returns false; UInt and String types are not written.
        /// </summary>
        public bool WriteTag(ITag tag)
        {
            try
            {

                switch (tag.Type)
                {
                    case TagTypes.Boolean:
                        if (IndexerConnection.ProgramDebug.WriteBool(tag.Name, (bool)tag.WriteValue))
                        {
                            return true;
                        }
                        break;
                    case TagTypes.Int16:
                        if (IndexerConnection.ProgramDebug.WriteSINT16(tag.Name, (Int16)tag.WriteValue))
                        {
                            return true;
                        }
                        break;
                    case TagTypes.UInt64:
                        if (IndexerConnection.ProgramDebug.WriteUINT32(tag.Name, (UInt64)tag.WriteValue))
                        {
                            return true;
                        }
                        break;
                    case TagTypes.Double:
                        if (IndexerConnection.ProgramDebug.WriteDouble(tag.Name, (double)tag.WriteValue))
                        {
                            return true;
                        }
                        break;
                }
            }

            catch (Exception e)
            {
                EventLog.LogWarn("Error writing tag {0}: {1}", tag.Name, e);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Builds the current drive parameter file for AXIS1 on the ramdisk; errors go to the
        /// console, not the event log.
        /// </summary>
        public bool CreateCurrentParam()
        {
            try
            {
                var arrAxis = new string[1];
                arrAxis[0] = "AXIS1";
                var arrPath = new string[1];
                arrPath[0] = "/ramdisk/user/data/Axis1DrivePn.xml";
                IndexerConnection.DriveParam.CreateCurrentParamFiles(arrAxis, arrPath);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return false;

        }

        /// <summary>
        /// Applies the flash parameter file to AXIS1 with the reboot flag set.
        /// </summary>
        public bool WriteCurrentParam()
        {
            try
            {
                var arrAxis = new string[1];
                arrAxis[0] = "AXIS1";
                var arrPath = new string[1];
                arrPath[0] = "/flash/user/driveParam/Axis1DrivePn.xml";
                var reboot = true;

                IndexerConnection.DriveParam.ApplyParamFiles(arrAxis, arrPath, reboot);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return false;
        }

        /// <summary>
        /// Only element 0 of each returned array is used; position is copied only for the ExternalEncoder
        /// axis. Any exception, including an empty array, gives false.
        /// </summary>
        public bool GetAxisData(IAxisStatusData axisStatusData)
        {
            try
            {
                //Get status of each axis
                IndexerConnection.AxisGroup.GetGroupStatus( GetAxisName( axisStatusData.Type) );

                //Get some command/feedback data from each axis group
                double[] d_pos, d_cmd_vel, d_cmd_trq;
                double[] d_fb_pos, d_fb_vel, d_fb_trq;
                AxisGroupData[] group_data;

                IndexerConnection.AxisGroup.GetFeedbackData(GetAxisName(axisStatusData.Type), out group_data);
                IndexerConnection.AxisGroup.GetCommandState(GetAxisName(axisStatusData.Type), out d_pos, out d_cmd_vel, out d_cmd_trq);
                IndexerConnection.AxisGroup.GetFeedbackState(GetAxisName(axisStatusData.Type), out d_fb_pos, out d_fb_vel, out d_fb_trq);
                
                axisStatusData.CommandedVelocity = d_cmd_vel[0];
                axisStatusData.CommandedTorque = d_cmd_trq[0];
                axisStatusData.Velocity = d_fb_vel[0];
                axisStatusData.Torque = d_fb_trq[0];

                if (axisStatusData.Type == AxisTypes.ExternalEncoder)
                {
                    axisStatusData.Position = d_fb_pos[0];
                }
                var singleAxis = IndexerConnection.Axis.GetAxisStatus(GetAxisName(axisStatusData.Type));

                if (singleAxis != null)
                {
                    axisStatusData.IsEnabled = singleAxis.enabled;
                }
                else
                {
                    return false;
                }
                
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// CleanInstall and AddReplace use different install calls; any other type returns true
        /// without installing.
        /// </summary>
        public bool InstallArchive(string archivePath, ArchiveInstallationTypes installationType)
        {
            try
            {
                switch (installationType)
                {
                    case ArchiveInstallationTypes.CleanInstall:
                        IndexerConnection.ArchiveUtility.InstallArchive(archivePath);
                        break;
                    case ArchiveInstallationTypes.AddReplace:
                        IndexerConnection.ArchiveUtility.InstallArchiveAddReplace(archivePath);
                        break;
                }
                return true;
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error installing archive: {0}", e);
            }
            return false;
        }

        /// <summary>
        /// Maps a port to its IP unit number; 0xFF marks a port with no mapping.
        /// </summary>
        private ushort GetIpUnit(IpSettingPorts ipPort)
        {
            ushort ipUnit = 0xFF;
            if (ipPort == IpSettingPorts.PortA)
            {
                ipUnit = 0x00;
            }
            else if (ipPort == IpSettingPorts.PortB)
            {
                ipUnit = 0x01;
            }
            return ipUnit;
        }

        /// <summary>
        /// Servo is AXIS1 and ExternalEncoder is AXIS21; any other type gives an empty name.
        /// </summary>
        private string GetAxisName(AxisTypes axisType)
        {
            switch (axisType)
            {
                case AxisTypes.Servo:
                    return "AXIS1";
                case AxisTypes.ExternalEncoder:
                    return "AXIS21";
            }
            return "";
        }
    }
}
