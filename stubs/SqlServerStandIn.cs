// Stand-in for SQL Server, so that the site runs here without one: a TDS server on 127.0.0.1 that hands
// each statement that System.Data.SqlClient sends on to SQLite (Mono.Data.Sqlite) and returns its rows,
// counts and errors. It speaks only the part of TDS 7.4 that the client uses (no TLS), and translates only
// the T-SQL that the site and its schema use.
// Usage: mono SqlServerStandIn.exe <port> <database file> <T-SQL schema, run when the file is new>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

class SqlServerStandIn
{
    /// <summary>
    /// All clients share this one connection and Run locks it, so statements run one at a time,
    /// unlike SQL Server, which runs sessions concurrently.
    /// </summary>
    static SqliteConnection db;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    const int PacketSize = 4096;

    static void Main(string[] args)
    {
        bool fresh = !File.Exists(args[1]);
        db = new SqliteConnection("Data Source=" + args[1]);
        db.Open();
        if (fresh)
        {
            // The schema's nvarchar(n) columns refuse longer text, as SQL Server's do.
            string schema = Regex.Replace(File.ReadAllText(args[2]), @"\b(\w+)\s+nvarchar\s*\(\s*(\d+)\s*\)", "$1 nvarchar($2) check(length($1) <= $2)", RegexOptions.IgnoreCase);
            using (var cmd = new SqliteCommand(Translate(schema), db)) cmd.ExecuteNonQuery();
        }
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + args[0] + ", database " + args[1]);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    // T-SQL to SQLite: identity keys, getdate(), and "select top n ..." as "select ... limit n".
    static string Translate(string sql)
    {
        sql = Regex.Replace(sql, @"\bint\s+identity\s*\(\s*1\s*,\s*1\s*\)\s+primary\s+key", "integer primary key autoincrement", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
        // Only a top n at the very start of the whole statement is rewritten, so a top in a
        // subquery reaches SQLite unchanged.
        return Regex.Replace(sql, @"^\s*select\s+top\s+(\d+)\s+(.*?)[\s;]*$", "select $2 limit $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream net = client.GetStream())
        {
            try
            {
                int type;
                byte[] msg;
                while ((msg = ReadMessage(net, out type)) != null)
                {
                    if (type == 0x12) Send(net, PreLoginReply());
                    else if (type == 0x10) Send(net, LoginReply());
                    else if (type == 0x01) Send(net, Run(Encoding.Unicode.GetString(msg).Substring(BitConverter.ToInt32(msg, 0) / 2), new Dictionary<string, object>()));
                    else if (type == 0x03) Send(net, Rpc(msg));
                    else if (type == 0x06) { var o = new BinaryWriter(new MemoryStream()); Done(o, 0x20, 0, 0); Send(net, o); }
                }
            }
            catch (IOException) { }
        }
    }

    // A message is one or more packets: an 8-byte header (type, status with 1 on the last, big-endian length) and data.
    static byte[] ReadMessage(Stream s, out int type)
    {
        var data = new MemoryStream();
        byte[] head = new byte[8];
        type = 0;
        do
        {
            if (!ReadFull(s, head, 8)) return null;
            type = head[0];
            byte[] body = new byte[(head[2] << 8 | head[3]) - 8];
            if (!ReadFull(s, body, body.Length)) return null;
            data.Write(body, 0, body.Length);
        } while ((head[1] & 1) == 0);
        return data.ToArray();
    }

    static bool ReadFull(Stream s, byte[] buf, int count)
    {
        for (int got = 0, n; got < count; got += n)
            if ((n = s.Read(buf, got, count - got)) <= 0) return false;
        return true;
    }

    static void Send(Stream s, BinaryWriter reply)
    {
        byte[] data = ((MemoryStream)reply.BaseStream).ToArray();
        int offset = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(PacketSize - 8, data.Length - offset);
            byte[] packet = new byte[n + 8];
            packet[0] = 4;
            packet[1] = (byte)(offset + n == data.Length ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = id++;
            Array.Copy(data, offset, packet, 8, n);
            s.Write(packet, 0, packet.Length);
            offset += n;
        } while (offset < data.Length);
    }

    static BinaryWriter PreLoginReply()
    {
        var o = new BinaryWriter(new MemoryStream());
        o.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF }); // VERSION at 11, ENCRYPTION at 17
        // Always answers that encryption is not supported, so the login travels unencrypted,
        // whereas SQL Server answers with its own setting and can require TLS.
        o.Write(new byte[] { 15, 0, 0x07, 0xD0, 0, 0, 0x02 });              // 15.0.2000; encryption not supported
        return o;
    }

    static BinaryWriter LoginReply()
    {
        var o = new BinaryWriter(new MemoryStream());
        string name = "SQL Server stand-in";
        o.Write((byte)0xAD);
        o.Write((ushort)(10 + 2 * name.Length));
        o.Write((byte)1);
        o.Write(new byte[] { 0x74, 0, 0, 0x04 });
        BVarChar(o, name);
        o.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        string size = PacketSize.ToString();
        o.Write((byte)0xE3);
        o.Write((ushort)(3 + 4 * size.Length));
        o.Write((byte)4);
        BVarChar(o, size);
        BVarChar(o, size);
        o.Write((byte)0xE3);
        o.Write((ushort)(3 + Collation.Length));
        o.Write((byte)7);
        o.Write((byte)Collation.Length);
        o.Write(Collation);
        o.Write((byte)0);
        Done(o, 0, 0, 0);
        return o;
    }

    // An RPC to sp_executesql: the statement, its declarations, then the named parameters.
    static BinaryWriter Rpc(byte[] msg)
    {
        var r = new BinaryReader(new MemoryStream(msg));
        r.BaseStream.Position = r.ReadInt32();
        // Only a call by procedure id is served, and the id itself is not checked; any call by
        // name throws, where SQL Server runs any procedure.
        if (r.ReadUInt16() == 0xFFFF) r.ReadUInt16(); else throw new IOException("only sp_executesql is served");
        r.ReadUInt16();
        var values = new List<KeyValuePair<string, object>>();
        while (r.BaseStream.Position < msg.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(2 * r.ReadByte()));
            r.ReadByte();
            values.Add(new KeyValuePair<string, object>(name, ReadValue(r)));
        }
        var parameters = new Dictionary<string, object>();
        for (int i = 2; i < values.Count; i++) parameters[values[i].Key] = values[i].Value;
        return Run((string)values[0].Value, parameters);
    }

    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        if (type == 0x26)
        {
            r.ReadByte();
            int len = r.ReadByte();
            return len == 0 ? null : len == 8 ? r.ReadInt64() : len == 4 ? r.ReadInt32() : len == 2 ? r.ReadInt16() : (object)r.ReadByte();
        }
        // Only integer (INTN) and NVARCHAR parameters are read; SQL Server accepts every data
        // type.
        if (type != 0xE7) throw new IOException("parameter type 0x" + type.ToString("X2") + " is not served");
        ushort max = r.ReadUInt16();
        r.ReadBytes(5);
        if (max != 0xFFFF)
        {
            ushort len = r.ReadUInt16();
            return len == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(len));
        }
        if (r.ReadUInt64() == ulong.MaxValue) return null;
        var text = new MemoryStream();
        for (int chunk; (chunk = r.ReadInt32()) != 0; ) text.Write(r.ReadBytes(chunk), 0, chunk);
        return Encoding.Unicode.GetString(text.ToArray());
    }

    static BinaryWriter Run(string sql, Dictionary<string, object> parameters)
    {
        var o = new BinaryWriter(new MemoryStream());
        try
        {
            lock (db)
                using (var cmd = new SqliteCommand(Translate(sql), db))
                {
                    foreach (var p in parameters) cmd.Parameters.AddWithValue(p.Key, p.Value);
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.FieldCount == 0)
                        {
                            reader.Close();
                            Done(o, 0x10, 0xC3, reader.RecordsAffected);
                        }
                        else Rows(o, reader);
                    }
                }
        }
        catch (SqliteException e)
        {
            string text = e.Message;
            o.Write((byte)0xAA);
            o.Write((ushort)(4 + 1 + 1 + 2 + 2 * text.Length + 1 + 1 + 4));
            // Every SQLite error goes out as error 50000, state 1, severity 16, carrying SQLite's
            // message, where SQL Server sends each error's own number.
            o.Write(50000);
            o.Write((byte)1);
            o.Write((byte)16);
            o.Write((ushort)text.Length);
            o.Write(Encoding.Unicode.GetBytes(text));
            o.Write((ushort)0);
            o.Write(1);
            Done(o, 0x02, 0, 0);
        }
        return o;
    }

    // Columns go out as INT when every value is an integer, DATETIME when declared as a date, else NVARCHAR(max).
    static void Rows(BinaryWriter o, SqliteDataReader reader)
    {
        int n = reader.FieldCount;
        var rows = new List<object[]>();
        bool[] date = new bool[n], integer = new bool[n];
        for (int i = 0; i < n; i++) { date[i] = reader.GetDataTypeName(i).ToLower().Contains("date"); integer[i] = !date[i]; }
        while (reader.Read())
        {
            object[] row = new object[n];
            for (int i = 0; i < n; i++)
            {
                if (reader.IsDBNull(i)) continue;
                row[i] = date[i] ? DateTime.Parse(reader.GetString(i), CultureInfo.InvariantCulture) : reader.GetValue(i);
                if (!(row[i] is long || row[i] is int)) integer[i] = false;
            }
            rows.Add(row);
        }
        o.Write((byte)0x81);
        o.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            o.Write(0);
            o.Write((ushort)1);
            // Integer columns go out as 4-byte INT and other non-date columns as NVARCHAR(max),
            // whatever their declared type, where SQL Server reports each column's own type.
            if (integer[i]) o.Write(new byte[] { 0x26, 4 });
            else if (date[i]) o.Write(new byte[] { 0x6F, 8 });
            else { o.Write((byte)0xE7); o.Write((ushort)0xFFFF); o.Write(Collation); }
            BVarChar(o, reader.GetName(i));
        }
        foreach (object[] row in rows)
        {
            o.Write((byte)0xD1);
            for (int i = 0; i < n; i++)
            {
                object v = row[i];
                if (integer[i] || date[i])
                {
                    if (v == null) { o.Write((byte)0); continue; }
                    if (integer[i]) { o.Write((byte)4); o.Write(Convert.ToInt32(v)); continue; }
                    DateTime d = (DateTime)v;
                    o.Write((byte)8);
                    o.Write((d.Date - new DateTime(1900, 1, 1)).Days);
                    o.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                    continue;
                }
                if (v == null) { o.Write(ulong.MaxValue); continue; }
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                o.Write((ulong)text.Length);
                if (text.Length > 0) { o.Write(text.Length); o.Write(text); }
                o.Write(0);
            }
        }
        Done(o, 0x10, 0xC1, rows.Count);
    }

    static void Done(BinaryWriter o, ushort status, ushort command, long count)
    {
        o.Write((byte)0xFD);
        o.Write(status);
        o.Write(command);
        o.Write(count);
    }

    static void BVarChar(BinaryWriter o, string s)
    {
        o.Write((byte)s.Length);
        o.Write(Encoding.Unicode.GetBytes(s));
    }
}
