// STAND-IN, not the product and not the controller maker's firmware: a small indexer controller
// on the loopback interface that answers the HTTP requests of Ixbeza.IEC61131.RMI.HttpUtil and
// the Ethernet driver and the RMI requests of Ixbeza.IEC61131.RMI.Modules. Everything it answers
// is what it was started with (address, ports, model string, axis configuration), its own build
// version (getVersion) or what was written, uploaded, set or raised since; nothing else.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Ixbeza.IEC61131.RMI.Util;

namespace IndexerStandIn
{
    /// <summary>
    /// What /api/axis/config reports; a value left null is not reported.
    /// </summary>
    public class AxisConfiguration
    {
        public string AmpModel;
        public int? RatedPower;
        public int? Voltage;
        public long? EncoderResolution;
        /// <summary>
        /// "rotary" or "linear".
        /// </summary>
        public string MotorType;
        /// <summary>
        /// The controller's axes; each also answers as an axis group of its own.
        /// </summary>
        public string[] Axes = { "AXIS1", "AXIS21" };
    }

    /// <summary>
    /// Motion state of one axis as the status requests report it; it changes only when set in-process.
    /// </summary>
    public class AxisState
    {
        public bool Enabled;
        public double Position;
        public double Velocity;
        public double Torque;
    }

    public partial class Indexer
    {
        /// <summary>
        /// Variables of the controller program for the sequence table handshake.
        /// </summary>
        public const string ReadSeqTable = "@GV.IW_ReadSeqTable";
        public const string ReadSeqTableBusy = "@GV.IW_ReadSeqTableBusy";
        public const string ReadSeqTableDone = "@GV.IW_ReadSeqTableDone";
        public const string ReadSeqTableError = "@GV.IW_ReadSeqTableError";
        public const string SequenceTablePath = "/flash/user/data/SeqTbl.csv";

        /// <summary>
        /// The controller's variable type names (as in readBool, writeSINT16, ...) by value type.
        /// </summary>
        private static readonly Dictionary<Type, string> VariableTypes = new Dictionary<Type, string>
        {
            { typeof(bool), "Bool" }, { typeof(short), "SINT16" }, { typeof(ushort), "UINT16" }, { typeof(ulong), "UINT32" },
            { typeof(long), "SINT32" }, { typeof(float), "Float" }, { typeof(double), "Double" }, { typeof(string), "String" },
        };

        private readonly object _Lock = new object();
        private readonly Dictionary<string, KeyValuePair<string, string>> _Variables = new Dictionary<string, KeyValuePair<string, string>>();
        private readonly Dictionary<string, string> _IpSettings = new Dictionary<string, string>();
        private readonly List<KeyValuePair<uint, string>> _ActiveAlarms = new List<KeyValuePair<uint, string>>();
        private readonly List<string[]> _AlarmHistory = new List<string[]>();
        private readonly Dictionary<string, string> _AlarmReference = new Dictionary<string, string>();
        private readonly Dictionary<string, byte[]> _DriveParameters = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly List<RmiClient> _Clients = new List<RmiClient>();
        private TcpListener _RmiListener;
        private TcpListener _HttpListener;

        public string Model { get; private set; }
        public AxisConfiguration AxisConfiguration { get; private set; }

        /// <summary>
        /// The controller's files by full path ("/flash/user/data/SeqTbl.csv",
        /// "/ramdisk/user/data/...", "/flash/config/startup/axis.xml"); names ignore case as on the
        /// controller.
        /// </summary>
        public ConcurrentDictionary<string, byte[]> Files { get; } = new ConcurrentDictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, AxisState> Axes { get; } = new Dictionary<string, AxisState>();

        public int RebootCount { get; private set; }

        /// <summary>
        /// Listens for HTTP and RMI on a loopback address; any other address is refused.
        /// </summary>
        public void Start(string address, int httpPort, int rmiPort, string model, AxisConfiguration axisConfiguration)
        {
            var ipAddress = IPAddress.Parse(address);
            if (!IPAddress.IsLoopback(ipAddress))
            {
                throw new ArgumentException("The stand-in listens on a loopback address only: " + address);
            }
            Model = model;
            AxisConfiguration = axisConfiguration;
            foreach (var axis in axisConfiguration.Axes)
            {
                Axes[axis] = new AxisState();
            }
            _IpSettings["ipAddr0.0"] = address;
            _RmiListener = StartListener(ipAddress, rmiPort, client => new RmiClient(this, client).Run());
            _HttpListener = StartListener(ipAddress, httpPort, ServeHttp);
        }

        public void Stop()
        {
            _RmiListener?.Stop();
            _HttpListener?.Stop();
            RmiClient[] clients;
            lock (_Lock) clients = _Clients.ToArray();
            foreach (var client in clients)
            {
                client.Close();
            }
        }

        /// <summary>
        /// Raises an alarm as the drive would: it becomes active, enters the history with the
        /// current time, its code and description enter the alarm reference, and subscribed
        /// connections get an Alarm event.
        /// </summary>
        public void RaiseAlarm(uint code, string source, string description)
        {
            lock (_Lock)
            {
                _ActiveAlarms.Add(new KeyValuePair<uint, string>(code, source));
                _AlarmHistory.Add(new[] { code.ToString("X8"), source, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) });
                _AlarmReference[code.ToString("X8")] = description;
            }
            Notify("alarmSub", AlarmElement("Alarm", code, source));
        }

        /// <summary>
        /// Sets a controller variable as the controller program would; the value's type gives the
        /// variable's type (bool, short, ushort, ulong, long, float, double, string).
        /// </summary>
        public void SetVariable(string name, object value)
        {
            var text = value is bool ? XmlConvert.ToString((bool)value) : value is double ? XmlConvert.ToString((double)value) : Convert.ToString(value, CultureInfo.InvariantCulture);
            lock (_Lock) _Variables[name] = new KeyValuePair<string, string>(VariableTypes[value.GetType()], text);
        }

        private TcpListener StartListener(IPAddress address, int port, Action<TcpClient> serve)
        {
            var listener = new TcpListener(address, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        new Thread(() => serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true, Name = "Stand-in listener " + port }.Start();
            return listener;
        }

        #region RMI

        /// <summary>
        /// One RMI connection, framed as Connection frames it: requests &lt;call module id&gt;,
        /// answers &lt;reply id&gt;, pushed events &lt;event&gt;.
        /// </summary>
        private class RmiClient
        {
            private readonly Indexer _Indexer;
            private readonly TcpClient _Client;
            private readonly Stream _Stream;
            public readonly HashSet<string> Subscriptions = new HashSet<string>();

            public RmiClient(Indexer indexer, TcpClient client)
            {
                _Indexer = indexer;
                _Client = client;
                _Stream = client.GetStream();
            }

            public void Run()
            {
                lock (_Indexer._Lock) _Indexer._Clients.Add(this);
                try
                {
                    string frame;
                    while ((frame = Connection.ReadFrame(_Stream)) != null)
                    {
                        var call = XElement.Parse(frame);
                        var request = call.Elements().First();
                        XElement reply;
                        try
                        {
                            reply = _Indexer.Handle(this, (string)call.Attribute("module"), request);
                        }
                        catch (Exception e)
                        {
                            reply = Error(e.Message);
                        }
                        Write(new XElement("reply", new XAttribute("id", (string)call.Attribute("id")), reply));
                    }
                }
                catch (Exception)
                {
                    // The connection broke or was closed.
                }
                lock (_Indexer._Lock) _Indexer._Clients.Remove(this);
                _Client.Close();
            }

            public void Close()
            {
                _Client.Close();
            }

            public void Write(XElement message)
            {
                lock (this) Connection.WriteFrame(_Stream, message.ToString(SaveOptions.DisableFormatting));
            }
        }

        private static XElement Ack()
        {
            return new XElement("AckReply");
        }

        private static XElement Error(string message)
        {
            return new XElement("MessageError", new XElement("returned", message));
        }

        private static XElement AlarmElement(string name, uint code, string source)
        {
            return new XElement(name, new XElement("alarmCode", code), new XElement("alarmSrc", source));
        }

        private void Notify(string subscription, XElement evt)
        {
            RmiClient[] clients;
            lock (_Lock) clients = _Clients.Where(c => c.Subscriptions.Contains(subscription)).ToArray();
            foreach (var client in clients)
            {
                try
                {
                    client.Write(new XElement("event", evt));
                }
                catch (Exception)
                {
                    // That connection is going away.
                }
            }
        }

        private XElement Handle(RmiClient client, string module, XElement request)
        {
            var name = request.Name.LocalName;
            Func<string, string> field = element => (string)request.Element(element);
            lock (_Lock)
            {
                switch (module + "." + name)
                {
                    case "SystemManager.getVersion":
                        return new XElement("getVersionReply", new XElement("version", typeof(Indexer).Assembly.GetName().Version));
                    case "SystemManager.reboot":
                        Reboot();
                        return Ack();
                    case "AlarmManager.getAlarms":
                        return new XElement("getAlarmsReply", _ActiveAlarms.Select(a => AlarmElement("alarms", a.Key, a.Value)));
                    case "AlarmManager.clearAllAlarms":
                        var cleared = _ActiveAlarms.ToArray();
                        _ActiveAlarms.Clear();
                        foreach (var alarm in cleared)
                        {
                            Notify("alarmClearedSub", AlarmElement("AlarmCleared", alarm.Key, alarm.Value));
                        }
                        return Ack();
                    case "AlarmManager.subscribeAlarm":
                    case "AlarmManager.subscribeAlarmCleared":
                        client.Subscriptions.Add(field("subscription") ?? field("clrSubscription"));
                        return Ack();
                    case "AlarmManager.unsubscribeAlarm":
                    case "AlarmManager.unsubscribeAlarmCleared":
                        client.Subscriptions.Remove(field("subscription") ?? field("clrSubscription"));
                        return Ack();
                    case "DriveParam.applyParamFiles":
                        return ApplyParamFiles(request);
                    case "DriveParam.createCurrentParamFiles":
                        return CreateCurrentParamFiles(request);
                    case "Axis.getAxisStatus":
                        return new XElement("getAxisStatusReply", new XElement("axisStatus", new XElement("enabled", XmlConvert.ToString(GetAxis(field("axis")).Enabled))));
                    case "AxisGroup.getGroupStatus":
                        return new XElement("getGroupStatusReply", new XElement("status",
                            new XElement("active", XmlConvert.ToString(GetAxis(field("groupName")).Enabled))));
                    case "AxisGroup.getFeedbackData":
                        var state = GetAxis(field("axisGroup"));
                        return new XElement("getFeedbackDataReply", new XElement("data",
                            new XElement("axis", new XElement("index", 0), new XElement("pos", state.Position), new XElement("vel", state.Velocity),
                                new XElement("trq", state.Torque))));
                    case "AxisGroup.getCommandState":
                    case "AxisGroup.getFeedbackState":
                        state = GetAxis(field("groupName"));
                        return new XElement(name + "Reply", new XElement("pos", state.Position), new XElement("vel", state.Velocity), new XElement("trq", state.Torque));
                }
                if (module == "ProgramDebug" && (name.StartsWith("read") || name.StartsWith("write")))
                {
                    return ReadWriteVariable(name, field("name"), request.Element("value"));
                }
                if (module == "IPSettings" || module == "IPUnitSettings")
                {
                    return IpSetting(name, module == "IPSettings" ? "0" : field("unit"), field("target"), request);
                }
            }
            return Error("The controller has no request " + module + "." + name);
        }

        private AxisState GetAxis(string axis)
        {
            AxisState state;
            if (axis == null || !Axes.TryGetValue(axis, out state))
            {
                throw new ArgumentException("No axis or axis group " + axis);
            }
            return state;
        }

        /// <summary>
        /// A variable is read only as the type it was written with; a name never written or read
        /// as another type answers success false.
        /// </summary>
        private XElement ReadWriteVariable(string request, string name, XElement value)
        {
            if (request.StartsWith("read"))
            {
                KeyValuePair<string, string> variable;
                var found = name != null && _Variables.TryGetValue(name, out variable) && variable.Key == request.Substring(4);
                return new XElement(request + "Reply", new XElement("success", XmlConvert.ToString(found)),
                    found ? new XElement("value", _Variables[name].Value) : null);
            }
            KeyValuePair<string, string> previous;
            var wasSet = _Variables.TryGetValue(name, out previous) && previous.Value == "true";
            _Variables[name] = new KeyValuePair<string, string>(request.Substring(5), value == null ? "" : value.Value);
            if (name == ReadSeqTable && _Variables[name].Value == "true" && !wasSet)
            {
                LoadSequenceTable();
            }
            return new XElement(request + "Reply", new XElement("success", "true"));
        }

        /// <summary>
        /// The controller program's answer to the sequence table request: it reads the uploaded
        /// SeqTbl.csv and sets the done flag when every line holds a step number from 1 to 200
        /// followed by numbers (or empty fields), else the error flag; then it clears the request.
        /// </summary>
        private void LoadSequenceTable()
        {
            SetVariable(ReadSeqTableBusy, true);
            SetVariable(ReadSeqTableDone, false);
            SetVariable(ReadSeqTableError, false);
            byte[] file;
            var valid = Files.TryGetValue(SequenceTablePath, out file);
            if (valid)
            {
                var lines = Encoding.UTF8.GetString(file).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                int step;
                double number;
                valid = lines.Length > 0 && lines.Length <= 200 && lines.All(line =>
                {
                    var values = line.Split(',');
                    return int.TryParse(values[0], out step) && step >= 1 && step <= 200
                        && values.Skip(1).All(v => v.Trim() == "" || double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out number));
                });
            }
            SetVariable(valid ? ReadSeqTableDone : ReadSeqTableError, true);
            SetVariable(ReadSeqTableBusy, false);
            SetVariable(ReadSeqTable, false);
        }

        /// <summary>
        /// Settings are kept per kind, unit and target; a set for target 1 (after reboot) becomes
        /// the current one (target 0) when the controller reboots. Units 0 and 1 exist.
        /// </summary>
        private XElement IpSetting(string request, string unit, string target, XElement element)
        {
            var kind = request.Substring(3);
            var valueName = kind == "IPAddress" ? "ipAddr" : kind == "SubnetMask" ? "subnetMask" : kind == "Gateway" ? "gateway" : null;
            if (valueName == null || !(request.StartsWith("get") || request.StartsWith("set")))
            {
                return Error("The controller has no IP request " + request);
            }
            if (kind == "Gateway")
            {
                unit = "0";
            }
            if (unit != "0" && unit != "1")
            {
                return Error("No IP unit " + unit);
            }
            var key = valueName + unit + "." + target;
            if (request.StartsWith("set"))
            {
                _IpSettings[key] = (string)element.Element(valueName);
                return Ack();
            }
            string value;
            _IpSettings.TryGetValue(key, out value);
            return new XElement(request + "Reply", new XElement(valueName, value ?? ""));
        }

        private void Reboot()
        {
            RebootCount++;
            foreach (var setting in _IpSettings.Where(s => s.Key.EndsWith(".1")).ToArray())
            {
                _IpSettings[setting.Key.Substring(0, setting.Key.Length - 1) + "0"] = setting.Value;
            }
        }

        /// <summary>
        /// Each axis takes the parameter file named for it; the axis's current parameters are the
        /// last file applied.
        /// </summary>
        private XElement ApplyParamFiles(XElement request)
        {
            var axes = request.Elements("axis").Select(a => a.Value).ToArray();
            var paths = request.Elements("paramFileName").Select(p => p.Value).ToArray();
            for (var i = 0; i < axes.Length; i++)
            {
                byte[] file;
                if (i >= paths.Length || !Files.TryGetValue(paths[i], out file))
                {
                    return Error("No parameter file for " + axes[i]);
                }
                GetAxis(axes[i]);
                _DriveParameters[axes[i]] = file;
            }
            return Ack();
        }

        private XElement CreateCurrentParamFiles(XElement request)
        {
            var axes = request.Elements("axis").Select(a => a.Value).ToArray();
            var paths = request.Elements("paramFileName").Select(p => p.Value).ToArray();
            for (var i = 0; i < axes.Length; i++)
            {
                byte[] parameters;
                if (i >= paths.Length || !_DriveParameters.TryGetValue(axes[i], out parameters))
                {
                    return Error("No parameters have been applied to " + axes[i]);
                }
                Files[paths[i]] = parameters;
            }
            return Ack();
        }

        #endregion
    }
}
