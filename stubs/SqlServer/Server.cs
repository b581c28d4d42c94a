// Stand-in for SQL Server: a small TDS 7.4 server backed by SQLite, for the program's own SqlClient calls. Not SQL Server.
// Connection handling: PRELOGIN, LOGIN7, packets, and decoding of SQL batches and RPC requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

partial class Server
{
    static Dictionary<string, string> opt = new Dictionary<string, string>();
    static readonly object dbLock = new object();
    static readonly byte[] Coll = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    Stream s;
    int packetSize = 4096;
    SqliteConnection db;
    MemoryStream o = new MemoryStream();

    static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            opt[args[i].TrimStart('-')] = args[i + 1];
        }
        Directory.CreateDirectory(opt["data"]);
        if (opt.ContainsKey("http-port"))
        {
            ServeReports();
        }
        var l = new TcpListener(IPAddress.Loopback, int.Parse(opt["port"]));
        l.Start();
        Console.WriteLine("listening");
        while (true)
        {
            var c = l.AcceptTcpClient();
            c.NoDelay = true;
            new Thread(() => new Server().Serve(c)) { IsBackground = true }.Start();
        }
    }

    void Serve(TcpClient c)
    {
        try
        {
            s = c.GetStream();
            for (byte[] m; (m = Read(out int type)) != null; Flush())
            {
                if (type == 0x12)
                {
                    Bytes(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 12, 0, 7, 0xD0, 0, 0, 2, 0, 0 });
                }
                else if (type == 0x10 && !Login(m))
                {
                    break;
                }
                else if (type == 1)
                {
                    int h = BitConverter.ToInt32(m, 0);
                    Run(Encoding.Unicode.GetString(m, h, m.Length - h), new List<SqliteParameter>(), false);
                }
                else if (type == 3)
                {
                    Rpc(m);
                }
                else if (type == 6)
                {
                    Done(0xFD, 0x20, 0, 0);
                }
            }
        }
        catch (Exception)
        {
        }
        db?.Dispose();
        c.Close();
    }

    byte[] Read(out int type)
    {
        var ms = new MemoryStream();
        while (true)
        {
            byte[] h = ReadN(8);
            type = h?[0] ?? 0;
            byte[] d = h == null ? null : ReadN((h[2] << 8 | h[3]) - 8);
            if (d == null)
            {
                return null;
            }
            ms.Write(d, 0, d.Length);
            if ((h[1] & 1) != 0)
            {
                return ms.ToArray();
            }
        }
    }

    byte[] ReadN(int n)
    {
        var b = new byte[n];
        for (int i = 0, r; i < n; i += r)
        {
            if ((r = s.Read(b, i, n - i)) <= 0)
            {
                return null;
            }
        }
        return b;
    }

    void Flush()
    {
        byte[] d = o.ToArray();
        o.SetLength(0);
        for (int p = 0, id = 1, max = packetSize - 8; p < d.Length; p += max, id++)
        {
            int n = Math.Min(max, d.Length - p);
            var k = new byte[n + 8];
            k[0] = 4;
            k[1] = (byte)(p + n == d.Length ? 1 : 0);
            k[2] = (byte)((n + 8) >> 8);
            k[3] = (byte)(n + 8);
            k[5] = 51;
            k[6] = (byte)id;
            Array.Copy(d, p, k, 8, n);
            s.Write(k, 0, k.Length);
        }
    }

    bool Login(byte[] m)
    {
        Func<int, string> str = i => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, i), BitConverter.ToUInt16(m, i + 2) * 2);
        for (int i = BitConverter.ToUInt16(m, 44), e = i + BitConverter.ToUInt16(m, 46) * 2; i < e; i++)
        {
            int b = m[i] ^ 0xA5;
            m[i] = (byte)(b << 4 | b >> 4);
        }
        string user = str(40), name = str(68);
        if (user != opt["user"] || str(44) != opt["password"])
        {
            Error(18456, 14, "Login failed for user '" + user + "'.");
            Done(0xFD, 2, 0, 0);
            Flush();
            return false;
        }
        name = name == "" ? "master" : name;
        string path = Path.Combine(opt["data"], name + ".db");
        lock (dbLock)
        {
            // A database that does not exist yet is created from the --schema script. SQL Server
            // would fail such a login instead.
            bool create = !File.Exists(path);
            db = new SqliteConnection("Data Source=" + path);
            db.Open();
            if (create)
            {
                using (var c = new SqliteCommand(File.ReadAllText(opt["schema"]), db))
                {
                    c.ExecuteNonQuery();
                }
            }
        }
        int size = BitConverter.ToInt32(m, 8);
        size = size < 512 ? 4096 : size;
        Env(1, name, "master");
        long p = Begin(0xE3);
        B(7);
        B(5);
        Bytes(Coll);
        B(0);
        End(p);
        p = Begin(0xAD);
        Bytes(new byte[] { 1, 0x74, 0, 0, 4 });
        BVar("SqlServer stand-in");
        Bytes(new byte[] { 12, 0, 7, 0xD0 });
        End(p);
        Env(4, size.ToString(), "4096");
        Done(0xFD, 0, 0, 0);
        Flush();
        packetSize = size;
        return true;
    }

    void Rpc(byte[] m)
    {
        int p = BitConverter.ToInt32(m, 0), n = BitConverter.ToUInt16(m, p);
        string name = n == 0xFFFF ? (m[p + 2] == 10 ? "sp_executesql" : "#" + m[p + 2]) : Encoding.Unicode.GetString(m, p + 2, n * 2);
        p += n == 0xFFFF ? 6 : n * 2 + 4;
        var ps = new List<SqliteParameter>();
        while (p < m.Length && m[p] < 0x80)
        {
            string pn = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
            p += m[p] * 2 + 2;
            ps.Add(new SqliteParameter(pn, Value(m, ref p) ?? DBNull.Value));
        }
        string proc = name.Split('.').Last().Trim('[', ']');
        if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            // Runs the statement with the parameters after the definition list. The definition
            // list itself is not checked against them, unlike SQL Server.
            Run((string)ps[0].Value, ps.Skip(2).ToList(), true);
        }
        else if (proc.Equals("WSP_EXPORTSKPKDMASTER", StringComparison.OrdinalIgnoreCase))
        {
            ps.RemoveAll(x => !x.ParameterName.Equals("@NMBACKUP", StringComparison.OrdinalIgnoreCase));
            File.Delete((string)ps[0].Value);
            Run("VACUUM INTO @NMBACKUP", ps, true);
        }
        else
        {
            Error(2812, 16, "Could not find stored procedure '" + name + "'.");
            Done(0xFE, 2, 0, 0);
        }
    }

    static object Value(byte[] m, ref int p)
    {
        int t = m[p++], n;
        DateTime d;
        if (t == 0xE7 || t == 0xEF || t == 0xA7 || t == 0xAF)
        {
            int max = BitConverter.ToUInt16(m, p);
            var enc = t > 0xE0 ? Encoding.Unicode : Encoding.GetEncoding(1252);
            p += 7;
            if (max != 0xFFFF)
            {
                n = BitConverter.ToUInt16(m, p);
                p += 2;
                return n == 0xFFFF ? null : enc.GetString(m, (p += n) - n, n);
            }
            bool isNull = BitConverter.ToInt64(m, p) == -1;
            var ms = new MemoryStream();
            for (p += isNull ? 8 : 12; !isNull && (n = BitConverter.ToInt32(m, p - 4)) != 0; p += n + 4)
            {
                ms.Write(m, p, n);
            }
            return isNull ? null : enc.GetString(ms.ToArray());
        }
        int scale = t == 0x6A || t == 0x6C ? m[p + 2] : t == 0x2A ? m[p] : 0;
        p += t == 0x6A || t == 0x6C ? 3 : t == 0x28 ? 0 : 1;
        n = m[p++];
        p += n;
        int q = p - n;
        if (n == 0)
        {
            return null;
        }
        switch (t)
        {
            case 0x26:
            case 0x68:
                return n == 1 ? m[q] : n == 2 ? BitConverter.ToInt16(m, q) : n == 4 ? BitConverter.ToInt32(m, q) : BitConverter.ToInt64(m, q);
            case 0x6D:
                return n == 4 ? BitConverter.ToSingle(m, q) : BitConverter.ToDouble(m, q);
            case 0x6A:
            case 0x6C:
                var b = new int[3];
                Buffer.BlockCopy(m, q + 1, b, 0, Math.Min(12, n - 1));
                // Decimal parameters reach SQLite as double, so digits beyond double precision are
                // lost, whereas SQL Server keeps the value exact.
                return (double)new decimal(b[0], b[1], b[2], m[q] == 0, (byte)scale);
            case 0x6F:
                d = new DateTime(1900, 1, 1);
                d = n == 4 ? d.AddDays(BitConverter.ToUInt16(m, q)).AddMinutes(BitConverter.ToUInt16(m, q + 2))
                    : d.AddDays(BitConverter.ToInt32(m, q)).AddTicks(BitConverter.ToUInt32(m, q + 4) * 100000L / 3);
                break;
            case 0x28:
            case 0x2A:
                long tm = 0;
                for (int i = p - 4; i >= q; i--)
                {
                    tm = tm << 8 | m[i];
                }
                for (; scale < 7; scale++)
                {
                    tm *= 10;
                }
                d = DateTime.MinValue.AddDays(m[p - 3] | m[p - 2] << 8 | m[p - 1] << 16).AddTicks(tm);
                break;
            default:
                // An unsupported parameter type ends the connection in Serve's catch without any
                // error token, where SQL Server would accept the value.
                throw new NotSupportedException("Parameter type " + t);
        }
        // Date parameters become text to the whole second, dropping the fractions that SQL Server
        // keeps.
        return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
