// Stand-in for SQL Server with the MES stored procedures, which these machines don't have; not the real server.
// It listens on 127.0.0.1 and speaks the part of TDS that System.Data.SqlClient uses: pre-login without
// encryption, login (any user), stored-procedure calls, sp_executesql and SQL batches.
// A procedure call stores its input parameters in the record of its station (@工位号), answers each output
// parameter with the station's stored value of that name and returns the record as it stood before the call
// as a one-row result set (none when the station had no record).
// SQL text knows `insert into T (a, ...) values (@a, ...)`, `insert into T default values` and
// `select SCOPE_IDENTITY()`; other text gets a SQL error.
// Run as a program: `dotnet run --project stubs/SqlServerStandIn -- PORT`, one line printed per request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    public class StandIn
    {
        const byte NVarChar = 0xE7, IntN = 0x26, BitN = 0x68, NumericN = 0x6C;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly TcpListener listener;
        public int Port { get; }
        readonly Dictionary<string, Dictionary<string, object>> stations = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>Rows added by SQL text, by table name.</summary>
        public Dictionary<string, List<Dictionary<string, object>>> Tables { get; } = new Dictionary<string, List<Dictionary<string, object>>>();
        /// <summary>One line per request: the procedure or text with its parameters.</summary>
        public List<string> Requests { get; } = new List<string>();
        public TextWriter Log;

        public StandIn(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Stop();

        /// <summary>A station's stored values, by parameter name without '@'.</summary>
        public Dictionary<string, object> Station(string opName)
        {
            lock (this)
            {
                if (!stations.TryGetValue(opName, out var record)) stations[opName] = record = new Dictionary<string, object>();
                return record;
            }
        }

        static void Main(string[] args)
        {
            var server = new StandIn(int.Parse(args[0])) { Log = Console.Out };
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        var message = new MemoryStream();
                        byte[] header = new byte[8];
                        do
                        {
                            stream.ReadExactly(header);
                            byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                            stream.ReadExactly(payload);
                            message.Write(payload);
                        } while ((header[1] & 0x01) == 0);
                        byte[] reply;
                        lock (this) reply = Answer(header[0], message.ToArray());
                        for (int sent = 0; sent < reply.Length; sent += 4088)
                        {
                            int size = Math.Min(4088, reply.Length - sent);
                            stream.Write(new byte[] { 0x04, (byte)(sent + size == reply.Length ? 1 : 0), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, 1, 0 });
                            stream.Write(reply, sent, size);
                        }
                    }
                }
                catch (IOException) { }
            }
        }

        byte[] Answer(byte type, byte[] message)
        {
            var w = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
            switch (type)
            {
                case 0x12: // pre-login: version, encryption not supported, instance ok, no MARS
                    w.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2, 0, 0 });
                    break;
                case 0x10: // login: collation, login ack (TDS 7.4), done
                    w.Write(new byte[] { 0xE3, 8, 0, 7, 5 });
                    w.Write(Collation);
                    w.Write((byte)0);
                    w.Write((byte)0xAD);
                    w.Write((ushort)(1 + 4 + 1 + 14 + 4));
                    w.Write(new byte[] { 1, 0x74, 0, 0, 4, 7 });
                    w.Write(Encoding.Unicode.GetBytes("StandIn"));
                    w.Write(new byte[] { 16, 0, 0, 0 });
                    Done(w, 0xFD, 0, 0);
                    break;
                case 0x01: // SQL batch
                case 0x03: // RPC
                    try
                    {
                        int pos = BitConverter.ToInt32(message, 0);
                        if (type == 0x01) RunSql(w, Encoding.Unicode.GetString(message, pos, message.Length - pos), null);
                        else Call(w, message, pos);
                    }
                    catch (Exception e)
                    {
                        w.BaseStream.SetLength(0);
                        string text = e.Message;
                        w.Write((byte)0xAA);
                        w.Write((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + 1 + 1 + 4));
                        // Every failure is reported as error 50000 with class 16, whereas SQL
                        // Server gives each error its own number and severity.
                        w.Write(50000);
                        w.Write(new byte[] { 1, 16 });
                        w.Write((ushort)text.Length);
                        w.Write(Encoding.Unicode.GetBytes(text));
                        w.Write(new byte[] { 0, 0, 1, 0, 0, 0 });
                        Done(w, 0xFD, 0x02, 0);
                    }
                    break;
                default: // attention: acknowledge
                    Done(w, 0xFD, 0x20, 0);
                    break;
            }
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        class Param
        {
            public string Name;
            public bool Output;
            public byte Type;
            public int MaxLen;
            public object Value;
        }

        void Call(BinaryWriter w, byte[] m, int pos)
        {
            int nameLen = BitConverter.ToUInt16(m, pos);
            string proc = nameLen == 0xFFFF ? "sp_executesql" : Encoding.Unicode.GetString(m, pos + 2, nameLen * 2);
            pos += 2 + (nameLen == 0xFFFF ? 2 : nameLen * 2) + 2;
            var ps = new List<Param>();
            while (pos < m.Length)
            {
                var p = new Param { Name = Encoding.Unicode.GetString(m, pos + 1, m[pos] * 2) };
                pos += 1 + m[pos] * 2;
                p.Output = (m[pos++] & 0x01) != 0;
                // Only nvarchar, int and bit parameters are read; any other type fails the call
                // below, while SQL Server accepts all declared parameter types.
                p.Type = m[pos++];
                if (p.Type == NVarChar)
                {
                    p.MaxLen = BitConverter.ToUInt16(m, pos);
                    int len = BitConverter.ToUInt16(m, pos + 7);
                    pos += 9;
                    if (len != 0xFFFF)
                    {
                        p.Value = Encoding.Unicode.GetString(m, pos, len);
                        pos += len;
                    }
                }
                else if (p.Type == IntN || p.Type == BitN)
                {
                    p.MaxLen = m[pos];
                    int len = m[pos + 1];
                    pos += 2;
                    if (len > 0 && p.Type == BitN) p.Value = m[pos] != 0;
                    else if (len > 0) p.Value = len == 1 ? m[pos] : len == 2 ? BitConverter.ToInt16(m, pos) : len == 4 ? BitConverter.ToInt32(m, pos) : BitConverter.ToInt64(m, pos);
                    pos += len;
                }
                else throw new NotSupportedException("Parameter " + p.Name + ": type 0x" + p.Type.ToString("X2") + " is not supported by the stand-in.");
                ps.Add(p);
            }
            Request(proc + " " + string.Join(", ", ps.Select(p => p.Output ? p.Name + " OUTPUT" : p.Name + "=" + p.Value)));
            if (proc == "sp_executesql")
            {
                RunSql(w, (string)ps[0].Value, ps.Skip(2).ToDictionary(p => p.Name, p => p.Value));
                return;
            }
            // Any procedure name is accepted and the record is chosen by @工位号 alone, whereas SQL
            // Server runs the named procedure and fails for a name it does not know.
            var record = Station((string)ps.FirstOrDefault(p => p.Name == "@工位号")?.Value ?? "");
            if (record.Count > 0)
            {
                var columns = record.ToList();
                ColumnMetadata(w, columns.Select(c => (c.Key, TypeOf(c.Value))).ToList());
                w.Write((byte)0xD1);
                foreach (var c in columns) Value(w, TypeOf(c.Value), c.Value);
                Done(w, 0xFF, 0x11, 1);
            }
            foreach (Param p in ps.Where(p => !p.Output)) record[p.Name.Substring(1)] = p.Value;
            for (int i = 0; i < ps.Count; i++)
            {
                if (!ps[i].Output) continue;
                record.TryGetValue(ps[i].Name.Substring(1), out object stored);
                w.Write((byte)0xAC);
                w.Write((ushort)i);
                w.Write((byte)ps[i].Name.Length);
                w.Write(Encoding.Unicode.GetBytes(ps[i].Name));
                w.Write((byte)0x01);
                w.Write(0);
                w.Write((ushort)0x01);
                TypeInfo(w, (ps[i].Type, ps[i].MaxLen));
                Value(w, (ps[i].Type, ps[i].MaxLen), ConvertTo(ps[i].Type, ps[i].MaxLen, stored));
            }
            Done(w, 0xFE, 0, 0);
        }

        void RunSql(BinaryWriter w, string sql, Dictionary<string, object> args)
        {
            if (args == null) Request(sql);
            long? identity = null;
            // Statements are cut at every ';', also one inside a quoted string, which SQL Server's
            // parser would keep within the statement.
            foreach (string statement in sql.Split(';').Where(s => s.Trim() != ""))
            {
                Match m;
                if ((m = Regex.Match(statement, @"^\s*insert\s+into\s+(\S+)\s+(?:default\s+values|\((.*)\)\s*values\s*\((.*)\))\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
                {
                    var row = new Dictionary<string, object>();
                    if (m.Groups[2].Success)
                    {
                        var values = m.Groups[3].Value.Split(',').Select(v => args[v.Trim()]).ToList();
                        foreach (var (column, value) in m.Groups[2].Value.Split(',').Select(c => c.Trim().Trim('[', ']')).Zip(values)) row[column] = value;
                    }
                    string table = m.Groups[1].Value.Trim('[', ']');
                    // A table not seen before is created by its first insert, with any columns
                    // named, where SQL Server rejects an insert into a table that does not exist.
                    if (!Tables.TryGetValue(table, out var rows)) Tables[table] = rows = new List<Dictionary<string, object>>();
                    rows.Add(row);
                    // The identity is the table's row count after the insert, so the first row
                    // gets 1 and the second 2, whereas SQL Server takes it from a declared
                    // identity column.
                    identity = rows.Count;
                    Done(w, args == null ? (byte)0xFD : (byte)0xFF, 0x11, 1);
                }
                else if (Regex.IsMatch(statement, @"^\s*select\s+SCOPE_IDENTITY\(\)\s*$", RegexOptions.IgnoreCase))
                {
                    ColumnMetadata(w, new List<(string, (byte, int))> { ("", (NumericN, 17)) });
                    w.Write((byte)0xD1);
                    Value(w, (NumericN, 17), identity);
                    Done(w, 0xFD, 0x11, 1);
                }
                else throw new InvalidOperationException("Incorrect syntax near '" + statement.Trim() + "'.");
            }
            Done(w, args == null ? (byte)0xFD : (byte)0xFE, 0, 0);
        }

        void Request(string line)
        {
            Requests.Add(line);
            Log?.WriteLine(line);
        }

        static (byte, int) TypeOf(object v) => v is bool ? (BitN, 1) : v is string || v == null ? (NVarChar, 8000) : (IntN, 8);

        /// <summary>A stored value converted to a declared type, as SQL Server would; empty when nothing is stored.</summary>
        static object ConvertTo(byte type, int maxLen, object v)
        {
            if (type == NVarChar)
            {
                string s = v is bool b ? (b ? "1" : "0") : Convert.ToString(v, CultureInfo.InvariantCulture) ?? "";
                return s.Length > maxLen / 2 ? s.Substring(0, maxLen / 2) : s;
            }
            if (v is string text) v = text.Trim() == "" ? 0 : long.Parse(text, CultureInfo.InvariantCulture);
            return type == BitN ? (object)Convert.ToBoolean(v ?? false) : Convert.ToInt64(v ?? 0);
        }

        static void ColumnMetadata(BinaryWriter w, List<(string Name, (byte, int) Type)> columns)
        {
            w.Write((byte)0x81);
            w.Write((ushort)columns.Count);
            foreach (var c in columns)
            {
                w.Write(0);
                w.Write((ushort)0x01);
                TypeInfo(w, c.Type);
                w.Write((byte)c.Name.Length);
                w.Write(Encoding.Unicode.GetBytes(c.Name));
            }
        }

        static void TypeInfo(BinaryWriter w, (byte Type, int MaxLen) t)
        {
            w.Write(t.Type);
            if (t.Type == NVarChar)
            {
                w.Write((ushort)t.MaxLen);
                w.Write(Collation);
            }
            else if (t.Type == NumericN) w.Write(new byte[] { 17, 38, 0 });
            else w.Write((byte)t.MaxLen);
        }

        static void Value(BinaryWriter w, (byte Type, int MaxLen) t, object v)
        {
            if (t.Type == NVarChar)
            {
                byte[] bytes = v == null ? null : Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                w.Write((ushort)(bytes?.Length ?? 0xFFFF));
                if (bytes != null) w.Write(bytes);
            }
            else if (v == null) w.Write((byte)0);
            else if (t.Type == BitN) w.Write(new byte[] { 1, (bool)v ? (byte)1 : (byte)0 });
            else if (t.Type == NumericN)
            {
                w.Write(new byte[] { 17, 1 });
                w.Write(Convert.ToInt64(v));
                w.Write(0L);
            }
            else
            {
                w.Write((byte)t.MaxLen);
                w.Write(BitConverter.GetBytes(Convert.ToInt64(v)), 0, t.MaxLen);
            }
        }

        static void Done(BinaryWriter w, byte token, ushort status, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(count);
        }
    }
}
