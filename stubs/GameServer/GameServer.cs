// A plain stand-in for the game's servers, written for this project (not the game's code): the version config over HTTP and the game server over TCP, answering from the one test account's data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// HTTP: GET /download/config/{ver}/config.json gives the data file's "config" with aos_version = ver,
/// naming this server as the game server. TCP: each frame is read with the game's CPacket and answered
/// with the reply types that the data file's "replies" lists for the request type (none listed: the
/// request's own type; an empty list: no answer), carrying the request's sequence number; then the
/// types that "pushes" lists for it are sent unasked with sequence 0. It holds no game rules: a reply's
/// payload is the request's own fields overlaid by the data file's "data" entry for the reply type,
/// with result 0 unless the entry gives one; an entry named "Type/field=value" is overlaid on that
/// when the request's field has that value (one reply type, several products). A string "$name" in
/// an entry stands for the request's field "name" (left out when the request lacks it), "#name" for
/// it as a number (true 1, false 0); "$host" and "$tcpPort" stand for this server's address. The data
/// file's "after" gives, per request type, the fields of data entries that the request changes for the
/// rest of the run (the account's state after it, spelled out in the data file).
/// </summary>
public class GameServer : IDisposable
{
	const int MaxFrame = 786420;	// CPacket's buffer size
	readonly JObject _data;
	readonly List<string> _received = new List<string>();
	readonly List<TcpClient> _clients = new List<TcpClient>();
	TcpListener _http, _tcp;
	string _host;
	volatile bool _stopped;

	/// <param name="dataFile">The account data file (JSON; // comments allowed).</param>
	public GameServer(string dataFile)
	{
		using (var reader = new JsonTextReader(File.OpenText(dataFile)) { DateParseHandling = DateParseHandling.None })
			_data = JObject.Load(reader);
	}

	public int HttpPort { get; private set; }
	public int TcpPort { get; private set; }

	/// <summary>The request type names received so far, in arrival order (the ping is not counted).</summary>
	public List<string> Received { get { lock (_received) return new List<string>(_received); } }

	/// <summary>The connections open now (HTTP and TCP; the PvP arena opens a second TCP one).</summary>
	public int Connections { get { lock (_clients) return _clients.Count; } }

	/// <summary>Listens on host; a port of 0 takes a free one (see HttpPort, TcpPort).</summary>
	public void Start(string host = "127.0.0.1", int httpPort = 0, int tcpPort = 0)
	{
		_host = host;
		IPAddress ip = IPAddress.Parse(host);
		_http = new TcpListener(ip, httpPort);
		_http.Start();
		_tcp = new TcpListener(ip, tcpPort);
		_tcp.Start();
		HttpPort = ((IPEndPoint)_http.LocalEndpoint).Port;
		TcpPort = ((IPEndPoint)_tcp.LocalEndpoint).Port;
		Accept(_http, ServeHttp);
		Accept(_tcp, ServeGame);
	}

	public void Dispose()
	{
		_stopped = true;
		_http?.Stop();
		_tcp?.Stop();
		lock (_clients)
		{
			foreach (TcpClient c in _clients)
				c.Close();
			_clients.Clear();
		}
	}

	void Accept(TcpListener listener, Action<NetworkStream> serve)
	{
		var thread = new Thread(() =>
		{
			while (!_stopped)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				lock (_clients) _clients.Add(client);
				new Thread(() =>
				{
					try { serve(client.GetStream()); }
					catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
					catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); }	// e.g. a data file entry the client's types cannot take
					finally
					{
						client.Close();
						lock (_clients) _clients.Remove(client);
					}
				}) { IsBackground = true }.Start();
			}
		}) { IsBackground = true };
		thread.Start();
	}

	void ServeHttp(NetworkStream stream)
	{
		var reader = new StreamReader(stream, Encoding.ASCII);
		string[] request = (reader.ReadLine() ?? "").Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine())) { }
		Match m = Regex.Match(request.Length > 1 ? request[1] : "", @"^/download/config/(\d+)/config\.json$");
		string status = "404 Not Found", body = "";
		if (request[0] == "GET" && m.Success)
		{
			var config = (JObject)(_data["config"] ?? new JObject()).DeepClone();
			config["aos_version"] = config["ios_version"] = int.Parse(m.Groups[1].Value);
			config["server_ip"] = _host;
			config["server_port"] = TcpPort;
			status = "200 OK";
			body = config.ToString(Formatting.None);
		}
		byte[] content = Encoding.UTF8.GetBytes(body);
		byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: "
			+ content.Length + "\r\nConnection: close\r\n\r\n");
		stream.Write(head, 0, head.Length);
		stream.Write(content, 0, content.Length);
	}

	// Frames as ClientSocket writes them: int size (whole frame), int sequence, flag|length word,
	// encrypted BSON payload, a type byte, the lower-case type name.
	void ServeGame(NetworkStream stream)
	{
		byte[] buf = new byte[MaxFrame];
		while (ReadFull(stream, buf, 0, 4))
		{
			int size = BitConverter.ToInt32(buf, 0);
			if (size < 12 || size > MaxFrame || !ReadFull(stream, buf, 4, size - 4))
				return;
			CPacket request = new CPacket();
			request.SetBuffer(buf, 0, size);
			string type = request.getType().ToString();
			if (request.getType() != PacketType.Ping)
				lock (_received) _received.Add(type);
			JObject fields = request.GetBsonPacketCrypt<JObject>() ?? new JObject();
			Change(type, fields);
			foreach (string reply in Names("replies", type, true))
				Send(stream, reply, fields, request._sequenceNumber);
			foreach (string push in Names("pushes", type, false))
				Send(stream, push, fields, 0);
		}
	}

	// the account's state after a request: each entry that "after" lists for the request type
	// overlays the data entry of that name, field by field, from then on
	void Change(string type, JObject request)
	{
		if (!(_data["after"]?[type] is JObject after))
			return;
		lock (_data)
			foreach (JProperty p in after.Properties())
			{
				JObject entry = _data["data"][p.Name] as JObject ?? new JObject();
				foreach (JProperty q in ((JObject)Resolve(p.Value, request)).Properties())
					entry[q.Name] = q.Value;
				_data["data"][p.Name] = entry;
			}
	}

	IEnumerable<string> Names(string table, string type, bool ownByDefault)
	{
		JArray names = _data[table]?[type] as JArray;
		if (names == null)
			return ownByDefault ? new[] { type } : new string[0];
		return names.ToObject<string[]>();
	}

	void Send(NetworkStream stream, string type, JObject request, int sequence)
	{
		JObject payload = (JObject)request.DeepClone();
		lock (_data)
			foreach (JObject entry in Entries(type, request))
				foreach (JProperty p in entry.Properties())
					if (Resolve(p.Value, request) is JToken value)
						payload[p.Name] = value;
		if (payload["result"] == null)
			payload["result"] = 0;
		CPacket reply = new CPacket();
		reply.AddBsonPacket(payload, (PacketType)Enum.Parse(typeof(PacketType), type, true));
		reply.SetSequenceNumber(sequence);
		lock (stream)
			stream.Write(reply.GetBuffer(), 0, reply.Size);
	}

	// the type's entry, then each entry "Type/field=value" whose value the request's field has
	IEnumerable<JObject> Entries(string type, JObject request)
	{
		var data = _data["data"] as JObject;
		if (data?[type] is JObject entry)
			yield return entry;
		foreach (JProperty p in data?.Properties() ?? new JProperty[0])
		{
			Match m = Regex.Match(p.Name, "^" + Regex.Escape(type) + "/(\\w+)=(.*)$");
			if (m.Success && p.Value is JObject variant && (string)request[m.Groups[1].Value] == m.Groups[2].Value)
				yield return variant;
		}
	}

	JToken Resolve(JToken value, JObject request)
	{
		if (value is JObject o)
		{
			var copy = new JObject();
			foreach (JProperty p in o.Properties())
				if (Resolve(p.Value, request) is JToken t)
					copy[p.Name] = t;
			return copy;
		}
		if (value is JArray a)
		{
			var copy = new JArray();
			foreach (JToken t in a)
				if (Resolve(t, request) is JToken r)
					copy.Add(r);
			return copy;
		}
		string s = value.Type == JTokenType.String ? (string)value : null;
		if (s == null || !(s.StartsWith("$") || s.StartsWith("#")))
			return value.DeepClone();
		if (s == "$host")
			return _host;
		if (s == "$tcpPort")
			return TcpPort;
		JToken field = request[s.Substring(1)];	// a field the request lacks is left out
		if (s[0] == '#' && field != null && field.Type == JTokenType.Boolean)
			return (bool)field ? 1 : 0;
		return field?.DeepClone();
	}

	static bool ReadFull(Stream stream, byte[] buf, int offset, int count)
	{
		while (count > 0)
		{
			int n = stream.Read(buf, offset, count);
			if (n <= 0)
				return false;
			offset += n;
			count -= n;
		}
		return true;
	}
}
