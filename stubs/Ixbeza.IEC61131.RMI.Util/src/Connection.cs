// STAND-IN, not the controller maker's library: a small working replacement for its RMI
// connection, written from the calls the client modules (Ixbeza.IEC61131.RMI.Modules) make.
// Wire format (this stand-in's own): each frame is a 4-byte big-endian length followed by UTF-8
// XML. A request is <call module="..." id="n">request</call>, its answer <reply id="n">reply</reply>,
// and an event pushed by the controller <event>event</event>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Util
{
    /// <summary>
    /// One TCP connection to the controller's RMI port. Send blocks until the reply with the same id
    /// arrives or the timeout passes; events are handed to the registered handlers in arrival order
    /// on a worker thread, so a handler may itself call Send.
    /// </summary>
    public class Connection
    {
        public class RemoteEvent : EventArgs
        {
            public object evt;
        }

        public delegate void EventOccurred(object sender, RemoteEvent evt);

        private const int Port = 4040;

        private readonly object _Lock = new object();
        private readonly List<Type> _ErrorTypes = new List<Type>();
        private readonly Dictionary<string, KeyValuePair<Type, List<EventOccurred>>> _EventHandlers = new Dictionary<string, KeyValuePair<Type, List<EventOccurred>>>();
        private readonly Dictionary<int, TaskCompletionSource<XmlElement>> _Pending = new Dictionary<int, TaskCompletionSource<XmlElement>>();
        private TcpClient _Client;
        private NetworkStream _Stream;
        private int _NextId;
        private Task _EventChain = Task.FromResult(0);

        /// <summary>
        /// Default wait for a reply, in milliseconds.
        /// </summary>
        public int TimeOut { get; set; } = 5000;

        public IPAddress IpAddress { get; private set; }

        public void AddErrorType(Type errorType)
        {
            lock (_Lock) _ErrorTypes.Add(errorType);
        }

        public void AddEventHandler(Type eventType, EventOccurred handler)
        {
            lock (_Lock)
            {
                var name = RootName(eventType);
                KeyValuePair<Type, List<EventOccurred>> entry;
                if (!_EventHandlers.TryGetValue(name, out entry))
                {
                    entry = new KeyValuePair<Type, List<EventOccurred>>(eventType, new List<EventOccurred>());
                    _EventHandlers[name] = entry;
                }
                entry.Value.Add(handler);
            }
        }

        /// <summary>
        /// Opens the TCP connection; a refused or unreachable port throws SocketException.
        /// </summary>
        public void Connect(IPAddress ipAddress)
        {
            Disconnect();
            var client = new TcpClient(ipAddress.AddressFamily);
            try
            {
                client.Connect(ipAddress, Port);
            }
            catch (Exception)
            {
                client.Close();
                throw;
            }
            lock (_Lock)
            {
                _Client = client;
                _Stream = client.GetStream();
                IpAddress = ipAddress;
            }
            var reader = new Thread(() => ReadLoop(client)) { IsBackground = true, Name = "RMI connection reader" };
            reader.Start();
        }

        public void Disconnect()
        {
            TcpClient client;
            lock (_Lock)
            {
                client = _Client;
                _Client = null;
                _Stream = null;
            }
            if (client != null)
            {
                client.Close();
            }
        }

        public object Send(string module, object request, Type replyType)
        {
            return Send(module, request, replyType, TimeOut);
        }

        /// <summary>
        /// Returns the reply deserialized as replyType, or as a registered error type when the
        /// controller answers with one. Throws when not connected, when the connection drops and
        /// when no reply comes within timeout milliseconds.
        /// </summary>
        public object Send(string module, object request, Type replyType, int timeout)
        {
            var serializer = new XmlSerializer(request.GetType());
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            var body = new StringBuilder();
            using (var writer = XmlWriter.Create(body, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                serializer.Serialize(writer, request, namespaces);
            }

            var completion = new TaskCompletionSource<XmlElement>();
            int id;
            lock (_Lock)
            {
                if (_Stream == null)
                {
                    throw new InvalidOperationException("Not connected to the controller.");
                }
                id = ++_NextId;
                _Pending[id] = completion;
                try
                {
                    WriteFrame(_Stream, "<call module=\"" + SecurityElement.Escape(module) + "\" id=\"" + id + "\">" + body + "</call>");
                }
                catch (Exception)
                {
                    _Pending.Remove(id);
                    throw;
                }
            }

            try
            {
                if (!completion.Task.Wait(timeout))
                {
                    throw new TimeoutException("No reply from the controller to " + module + " within " + timeout + " ms.");
                }
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
            finally
            {
                lock (_Lock) _Pending.Remove(id);
            }

            var reply = completion.Task.Result;
            Type resultType = replyType;
            lock (_Lock)
            {
                foreach (var errorType in _ErrorTypes)
                {
                    if (RootName(errorType) == reply.Name)
                    {
                        resultType = errorType;
                    }
                }
            }
            return new XmlSerializer(resultType).Deserialize(new XmlNodeReader(reply));
        }

        /// <summary>
        /// Runs until the connection closes; then every waiting Send fails.
        /// </summary>
        private void ReadLoop(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                string frame;
                while ((frame = ReadFrame(stream)) != null)
                {
                    var document = new XmlDocument();
                    document.LoadXml(frame);
                    var root = document.DocumentElement;
                    var content = FirstElement(root);
                    if (root.Name == "reply")
                    {
                        TaskCompletionSource<XmlElement> completion;
                        lock (_Lock) _Pending.TryGetValue(int.Parse(root.GetAttribute("id")), out completion);
                        // A reply that comes after its Send timed out finds no waiter and is dropped.
                        completion?.TrySetResult(content);
                    }
                    else if (root.Name == "event" && content != null)
                    {
                        DispatchEvent(content);
                    }
                }
            }
            catch (Exception)
            {
                // A closed or broken socket ends the loop like an orderly close.
            }
            lock (_Lock)
            {
                if (_Client == client)
                {
                    _Client = null;
                    _Stream = null;
                }
                foreach (var completion in _Pending.Values)
                {
                    completion.TrySetException(new IOException("The connection to the controller was closed."));
                }
            }
            client.Close();
        }

        private void DispatchEvent(XmlElement content)
        {
            KeyValuePair<Type, List<EventOccurred>> entry;
            EventOccurred[] handlers;
            lock (_Lock)
            {
                if (!_EventHandlers.TryGetValue(content.Name, out entry))
                {
                    return;
                }
                handlers = entry.Value.ToArray();
            }
            var remoteEvent = new RemoteEvent { evt = new XmlSerializer(entry.Key).Deserialize(new XmlNodeReader(content)) };
            lock (_Lock)
            {
                _EventChain = _EventChain.ContinueWith(previous =>
                {
                    foreach (var handler in handlers)
                    {
                        handler(this, remoteEvent);
                    }
                });
            }
        }

        private static XmlElement FirstElement(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlElement)
                {
                    return (XmlElement)child;
                }
            }
            return null;
        }

        /// <summary>
        /// The XML root name of a message type: its XmlRoot name, else the class name.
        /// </summary>
        private static string RootName(Type type)
        {
            var root = (XmlRootAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRootAttribute));
            return root != null && !string.IsNullOrEmpty(root.ElementName) ? root.ElementName : type.Name;
        }

        /// <summary>
        /// Writes one frame of the wire format above; the stand-in indexer frames its side with it too.
        /// </summary>
        public static void WriteFrame(Stream stream, string text)
        {
            var body = Encoding.UTF8.GetBytes(text);
            var frame = new byte[body.Length + 4];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            stream.Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// Reads one frame; null at the end of the stream.
        /// </summary>
        public static string ReadFrame(Stream stream)
        {
            var header = ReadExactly(stream, 4);
            if (header == null)
            {
                return null;
            }
            var length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
            var body = ReadExactly(stream, length);
            return body == null ? null : Encoding.UTF8.GetString(body);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }
    }
}
