// STAND-IN, not the product and not the controller maker's firmware: the web server half of the
// stand-in indexer (see Indexer.cs). One request per connection, answered from memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace IndexerStandIn
{
    public partial class Indexer
    {
        /// <summary>
        /// Bytes and characters map one to one, so binary uploads survive the text handling.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private void ServeHttp(TcpClient client)
        {
            try
            {
                using (client)
                {
                    var stream = client.GetStream();
                    var received = new List<byte>();
                    var buffer = new byte[8192];
                    int headerEnd;
                    while ((headerEnd = Latin1.GetString(received.ToArray()).IndexOf("\r\n\r\n", StringComparison.Ordinal)) < 0)
                    {
                        var n = stream.Read(buffer, 0, buffer.Length);
                        if (n <= 0)
                        {
                            return;
                        }
                        received.AddRange(buffer.Take(n));
                    }
                    var head = Latin1.GetString(received.ToArray(), 0, headerEnd).Split(new[] { "\r\n" }, StringSplitOptions.None);
                    var headers = head.Skip(1).Where(h => h.Contains(':')).ToDictionary(
                        h => h.Substring(0, h.IndexOf(':')).Trim(), h => h.Substring(h.IndexOf(':') + 1).Trim(), StringComparer.OrdinalIgnoreCase);
                    string value;
                    // Only a Content-Length body is read here. HTTP/1.1 requires a server to
                    // accept a chunked request body, but this stub takes one as empty.
                    var length = headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0;
                    if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    {
                        var goOn = Latin1.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                        stream.Write(goOn, 0, goOn.Length);
                    }
                    while (received.Count < headerEnd + 4 + length)
                    {
                        var n = stream.Read(buffer, 0, buffer.Length);
                        if (n <= 0)
                        {
                            return;
                        }
                        received.AddRange(buffer.Take(n));
                    }
                    var body = received.Skip(headerEnd + 4).Take(length).ToArray();
                    var requestLine = head[0].Split(' ');
                    var path = Uri.UnescapeDataString(requestLine[1].Split('?')[0]);
                    string contentType;
                    headers.TryGetValue("Content-Type", out contentType);

                    int status;
                    byte[] answer;
                    try
                    {
                        lock (_Lock)
                        {
                            answer = requestLine[0] == "POST" ? Post(path, contentType ?? "", body) : Get(path);
                        }
                        status = answer == null ? 404 : 200;
                    }
                    catch (Exception e)
                    {
                        status = 400;
                        answer = Encoding.UTF8.GetBytes(e.Message);
                    }
                    answer = answer ?? Encoding.UTF8.GetBytes("Not found: " + path);
                    var response = Latin1.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Bad Request")
                        + "\r\nContent-Type: " + (path.EndsWith(".zip") ? "application/octet-stream" : "text/xml")
                        + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(response, 0, response.Length);
                    stream.Write(answer, 0, answer.Length);
                }
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        /// <summary>
        /// Null when nothing is at that path.
        /// </summary>
        private byte[] Get(string path)
        {
            switch (path)
            {
                case "/index.xml":
                    return Xml(new XElement("webContent", new XElement("ssiEnvelope", new XElement("model", Model))));
                case "/api/axis/config":
                    var axis = AxisConfiguration;
                    return Xml(new XElement("AxisConfigList", new XElement("AxisConfig",
                        new XElement("amp", Optional("model", axis.AmpModel), Optional("ratedPower", axis.RatedPower), Optional("voltage", axis.Voltage)),
                        new XElement("encoder", Optional("resolution", axis.EncoderResolution)),
                        new XElement("motor", Optional("type", axis.MotorType)))));
                case "/ops/alarmhistory.xml":
                    return Xml(new XElement("webContent", new XElement("ssiEnvelope", _AlarmHistory.Select(record => new XElement("alarmRecord",
                        new XElement("code", record[0]), new XElement("source", record[1]), new XElement("timestamp", record[2]))))));
                case "/ops/iMCAlarms.xml":
                    return Xml(new XElement("alarms", _AlarmReference.Select(alarm => new XElement("alarm",
                        new XElement("code", alarm.Key), new XElement("description", alarm.Value)))));
            }
            byte[] file;
            var filePath = path.StartsWith("/configfiles/") ? "/flash/config/" + path.Substring("/configfiles/".Length) : UserPath(path);
            return Files.TryGetValue(filePath, out file) ? file : null;
        }

        private byte[] Post(string path, string contentType, byte[] body)
        {
            if (path == "/post/ops/alarmhistory.xml")
            {
                // A form post: method_invocation=<urlencoded webPost calls>.
                var form = Encoding.UTF8.GetString(body).Split('&').Select(pair => pair.Split('='))
                    .ToDictionary(pair => pair[0], pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "");
                string invocation;
                if (!form.TryGetValue("method_invocation", out invocation))
                {
                    throw new ArgumentException("No method_invocation in the form.");
                }
                foreach (var call in WebPosts(invocation))
                {
                    if ((string)call.Attribute("function") != "clearAlarmHistory")
                    {
                        throw new ArgumentException("Unknown function " + (string)call.Attribute("function"));
                    }
                    _AlarmHistory.Clear();
                }
                return Xml(new XElement("webContent"));
            }
            if (!path.StartsWith("/upload/"))
            {
                return null;
            }

            // A multipart form: an uploaded file and/or method_invocation calls.
            var boundary = Regex.Match(contentType, "boundary=([^;]+)").Groups[1].Value;
            if (boundary == "")
            {
                throw new ArgumentException("Not a multipart form.");
            }
            string fileName = null;
            byte[] fileContent = null;
            var calls = new List<XElement>();
            foreach (var part in Latin1.GetString(body).Split(new[] { "--" + boundary }, StringSplitOptions.None).Skip(1))
            {
                var text = part.StartsWith("\r\n") ? part.Substring(2) : part;
                var partHeaderEnd = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (text.StartsWith("--") || partHeaderEnd < 0)
                {
                    continue;
                }
                var partHeaders = text.Substring(0, partHeaderEnd);
                var content = text.Substring(partHeaderEnd + 4);
                content = content.EndsWith("\r\n") ? content.Substring(0, content.Length - 2) : content;
                var name = Regex.Match(partHeaders, "\\bname=\"([^\"]*)\"").Groups[1].Value;
                if (name == "file")
                {
                    fileName = Regex.Match(partHeaders, "filename=\"([^\"]*)\"").Groups[1].Value.Split('/', '\\').Last();
                    fileContent = Latin1.GetBytes(content);
                }
                else if (name == "method_invocation")
                {
                    calls.AddRange(WebPosts(Encoding.UTF8.GetString(Latin1.GetBytes(content))));
                }
            }

            if (path == "/upload/config/setup/config.xml" || path == "/upload/setup/archive.xml")
            {
                if (fileContent != null)
                {
                    Files["/ramdisk/upload/" + fileName] = fileContent;
                }
                foreach (var call in calls)
                {
                    RunWebPost(call);
                }
            }
            else
            {
                if (fileContent == null)
                {
                    throw new ArgumentException("No file in the upload.");
                }
                Files[UserPath(path.Substring("/upload".Length)).TrimEnd('/') + "/" + fileName] = fileContent;
            }
            return Xml(new XElement("webContent"));
        }

        /// <summary>
        /// The setup calls the web server runs on uploads, in the order they were posted; an
        /// uploaded file waits in /ramdisk/upload.
        /// </summary>
        private void RunWebPost(XElement call)
        {
            var function = (string)call.Attribute("function");
            switch (function)
            {
                case "addConfigFile":
                    var file = ((string)call.Element("file")).Trim();
                    Files["/flash/config/" + ((string)call.Element("dir")).Trim() + "/" + file] = StoredFile("/ramdisk/upload/" + file);
                    Files.TryRemove("/ramdisk/upload/" + file, out _);
                    break;
                case "cleanUserDir":
                    foreach (var dir in call.Elements("dir").Select(d => "/flash/" + d.Value.Trim() + "/"))
                    {
                        foreach (var path in Files.Keys.Where(p => p.StartsWith(dir, StringComparison.OrdinalIgnoreCase)).ToArray())
                        {
                            Files.TryRemove(path, out _);
                        }
                    }
                    break;
                case "unpackUserArchive":
                    using (var zip = new ZipArchive(new MemoryStream(StoredFile(((string)call.Element("archive")).Trim())), ZipArchiveMode.Read))
                    {
                        foreach (var entry in zip.Entries.Where(e => e.Name != ""))
                        {
                            using (var content = new MemoryStream())
                            {
                                entry.Open().CopyTo(content);
                                Files["/flash/" + entry.FullName.Replace('\\', '/')] = content.ToArray();
                            }
                        }
                    }
                    break;
                case "deleteFileUpload":
                    foreach (var name in call.Elements("filename"))
                    {
                        Files.TryRemove("/ramdisk/upload/" + name.Value.Trim(), out _);
                    }
                    break;
                default:
                    throw new ArgumentException("Unknown function " + function);
            }
        }

        private byte[] StoredFile(string path)
        {
            byte[] file;
            if (!Files.TryGetValue(path, out file))
            {
                throw new ArgumentException("No file " + path);
            }
            return file;
        }

        /// <summary>
        /// One webPost call per line: &lt;?xml ...?&gt;&lt;webPost function="..."&gt;...&lt;/webPost&gt;.
        /// </summary>
        private static IEnumerable<XElement> WebPosts(string calls)
        {
            return calls.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(line => line.Trim() != "").Select(line => XDocument.Parse(line.Trim()).Root).ToArray();
        }

        /// <summary>
        /// The web server's user directories: tempData is the ramdisk's user data, every other
        /// directory lies under /flash/user.
        /// </summary>
        private static string UserPath(string path)
        {
            path = path.TrimStart('/');
            return path == "tempData" || path.StartsWith("tempData/") ? "/ramdisk/user/data" + path.Substring("tempData".Length) : "/flash/user/" + path;
        }

        private static XElement Optional(string name, object value)
        {
            return value == null ? null : new XElement(name, value);
        }

        private static byte[] Xml(XElement root)
        {
            return Encoding.UTF8.GetBytes(new XDeclaration("1.0", "utf-8", null) + root.ToString(SaveOptions.DisableFormatting));
        }
    }
}
