// Stand-in for SQL Server, which can't be had here: a small TDS server on 127.0.0.1:1433 for
// RemoteLib.NorthManager. It answers PRELOGIN (no encryption) and LOGIN7 (the Kerberos blob is
// not checked), and a batch "Select col,... From Table" with those columns of Database/Table.tsv in
// the folder named on the command line (tab-separated, a header line, an empty field is NULL).
// As SQL Server does, a login to a database with no folder gives error 4060, and a table with no
// file gives error 208 "Invalid object name".
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

string folder = args.Length > 0 ? args[0] : ".";
var listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
Console.WriteLine($"SQL Server stand-in on 127.0.0.1:1433, tables from {Path.GetFullPath(folder)}");
while (true)
{
    TcpClient client = listener.AcceptTcpClient();
    _ = Task.Run(() => Serve(client));
}

void Serve(TcpClient client)
{
    using NetworkStream stream = client.GetStream();
    string tables = folder;
    try
    {
        while (true)
        {
            var (type, payload) = Receive(stream);
            if (type == 0x12)
                Send(stream, [0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 16, 0, 0, 0, 0, 0, 0x02]);
            else if (type == 0x10)
            {
                // LOGIN7: the database name's offset and length in characters are at bytes 68 and 70.
                string database = Encoding.Unicode.GetString(payload, BitConverter.ToUInt16(payload, 68), BitConverter.ToUInt16(payload, 70) * 2);
                tables = Path.Combine(folder, database);
                if (Directory.Exists(tables))
                    Send(stream, Tokens(w => { LoginAck(w); Done(w, 0, 0); }));
                else
                {
                    Send(stream, Tokens(w => Error(w, 4060, $"Cannot open database \"{database}\" requested by the login. The login failed.")));
                    return;
                }
            }
            else if (type == 0x01)
            {
                int headers = BitConverter.ToInt32(payload);
                Send(stream, Tokens(w => Query(w, tables, Encoding.Unicode.GetString(payload, headers, payload.Length - headers))));
            }
        }
    }
    catch (IOException) { }
}

// One message: packets of an 8-byte header (type, status, big-endian length, ...) up to end of message.
(byte, byte[]) Receive(Stream stream)
{
    var message = new MemoryStream();
    byte[] header = new byte[8];
    do
    {
        stream.ReadExactly(header);
        byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
        stream.ReadExactly(body);
        message.Write(body);
    } while ((header[1] & 1) == 0);
    return (header[0], message.ToArray());
}

void Send(Stream stream, byte[] data)
{
    const int size = 4088;
    for (int at = 0; at == 0 || at < data.Length; at += size)
    {
        int length = Math.Min(size, data.Length - at);
        byte last = (byte)(at + size >= data.Length ? 1 : 0);
        stream.Write([0x04, last, (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, 1, 0]);
        stream.Write(data, at, length);
    }
}

byte[] Tokens(Action<BinaryWriter> write)
{
    var memory = new MemoryStream();
    write(new BinaryWriter(memory, Encoding.Unicode));
    return memory.ToArray();
}

void Query(BinaryWriter w, string tables, string sql)
{
    Match select = Regex.Match(sql, @"^\s*select\s+(.+?)\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    string table = select.Groups[2].Value, file = Path.Combine(tables, table + ".tsv");
    if (!select.Success)
        Error(w, 102, $"Incorrect syntax near '{sql.Trim()}'.");
    else if (!File.Exists(file))
        Error(w, 208, $"Invalid object name '{table}'.");
    else
    {
        string[][] rows = File.ReadAllLines(file).Where(line => line.Length > 0).Select(line => line.Split('\t')).ToArray();
        string[] names = select.Groups[1].Value.Split(',').Select(name => name.Trim()).ToArray();
        int[] columns = names.Select(name => Array.FindIndex(rows[0], h => h.Equals(name, StringComparison.OrdinalIgnoreCase))).ToArray();
        if (columns.Contains(-1))
        {
            Error(w, 207, $"Invalid column name '{names[Array.IndexOf(columns, -1)]}'.");
            return;
        }
        w.Write((byte)0x81);
        w.Write((short)columns.Length);
        foreach (int column in columns)
        {
            w.Write(0);
            w.Write((short)1);
            w.Write((byte)0xE7);
            w.Write((short)8000);
            w.Write([0x09, 0x04, 0xD0, 0x00, 0x34]);
            ByteText(w, rows[0][column]);
        }
        foreach (string[] row in rows.Skip(1))
        {
            w.Write((byte)0xD1);
            foreach (int column in columns)
            {
                string field = column < row.Length ? row[column] : "";
                w.Write((ushort)(field.Length == 0 ? 0xFFFF : field.Length * 2));
                w.Write(field.ToCharArray());
            }
        }
        Done(w, 0x10, rows.Length - 1);
    }
}

void LoginAck(BinaryWriter w)
{
    const string name = "SQL Server stand-in";
    w.Write((byte)0xAD);
    w.Write((short)(10 + name.Length * 2));
    w.Write((byte)1);
    w.Write([0x74, 0x00, 0x00, 0x04]);
    ByteText(w, name);
    w.Write([16, 0, 0, 0]);
}

void Error(BinaryWriter w, int number, string message)
{
    const string server = "localhost";
    w.Write((byte)0xAA);
    w.Write((short)(14 + message.Length * 2 + server.Length * 2));
    w.Write(number);
    w.Write((byte)1);
    w.Write((byte)16);
    w.Write((short)message.Length);
    w.Write(message.ToCharArray());
    ByteText(w, server);
    ByteText(w, "");
    w.Write(1);
    Done(w, 0x02, 0);
}

void Done(BinaryWriter w, short status, long count)
{
    w.Write((byte)0xFD);
    w.Write(status);
    w.Write((short)0xC1);
    w.Write(count);
}

void ByteText(BinaryWriter w, string text)
{
    w.Write((byte)text.Length);
    w.Write(text.ToCharArray());
}
