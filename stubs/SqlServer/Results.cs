// Stand-in for SQL Server: a small TDS 7.4 server backed by SQLite, for the program's own SqlClient calls. Not SQL Server.
// Running SQL on SQLite and writing the TDS tokens of its results.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

partial class Server
{
    void Run(string sql, List<SqliteParameter> ps, bool rpc)
    {
        int tok = rpc ? 0xFF : 0xFD;
        lock (dbLock)
        {
            try
            {
                using (var c = new SqliteCommand(sql, db))
                {
                    ps.ForEach(x => c.Parameters.Add(x));
                    using (var r = c.ExecuteReader())
                    {
                        int done = 0;
                        do
                        {
                            if (r.RecordsAffected > done)
                            {
                                Done(tok, 0x11, 0, r.RecordsAffected - done);
                                done = r.RecordsAffected;
                            }
                            if (r.FieldCount > 0)
                            {
                                Rows(r, tok);
                            }
                        }
                        while (r.NextResult());
                        Done(tok, rpc ? 0x11 : 0x10, 0, Math.Max(0, r.RecordsAffected - done));
                    }
                }
                if (rpc)
                {
                    // The return status is always 0 here, whereas SQL Server returns the value set
                    // by the procedure.
                    B(0x79);
                    I32(0);
                    Done(0xFE, 0, 0, 0);
                }
            }
            catch (Exception e)
            {
                // Every SQLite failure is reported as error number 50000 at severity 16 with
                // SQLite's message. SQL Server instead gives each error its own number.
                Error(50000, 16, e.Message);
                Done(rpc ? 0xFE : 0xFD, 2, 0, 0);
            }
        }
    }

    void Rows(SqliteDataReader r, int tok)
    {
        int n = r.FieldCount;
        bool any = r.Read();
        var k = new char[n];
        var sc = new int[n];
        B(0x81);
        U16(n);
        for (int i = 0; i < n; i++)
        {
            // Column types come from the SQLite declared type name, or from the first row's value
            // when the name matches nothing. They are not taken from a SQL Server catalog, and
            // decimal columns always carry the scale parsed here.
            k[i] = Kind(r.GetDataTypeName(i).ToUpperInvariant(), any ? r.GetValue(i) : null, out sc[i]);
            I32(0);
            U16(1);
            Bytes(k[i] == 'i' ? new byte[] { 0x26, 4 } : k[i] == 'l' ? new byte[] { 0x26, 8 } : k[i] == 'f' ? new byte[] { 0x6D, 8 }
                : k[i] == 'b' ? new byte[] { 0x68, 1 } : k[i] == 'd' ? new byte[] { 0x6F, 8 } : k[i] == 'm' ? new byte[] { 0x6A, 17, 38, (byte)sc[i] }
                : new byte[] { 0xE7, 0xFF, 0xFF }.Concat(Coll).ToArray());
            BVar(r.GetName(i));
        }
        long rows = 0;
        for (; any; any = r.Read(), rows++)
        {
            B(0xD1);
            for (int i = 0; i < n; i++)
            {
                Write(k[i], sc[i], r.GetValue(i));
            }
        }
        Done(tok, 0x11, 0xC1, rows);
    }

    static char Kind(string t, object v, out int sc)
    {
        Func<string[], bool> has = w => w.Any(t.Contains);
        int c = t.IndexOf(',');
        sc = c > 0 ? int.Parse(new string(t.Substring(c + 1).Where(char.IsDigit).ToArray())) : 2;
        return has(new[] { "INT" }) ? (t.Contains("BIGINT") ? 'l' : 'i')
            : has(new[] { "CHAR", "TEXT", "CLOB" }) ? 's'
            : has(new[] { "REAL", "FLOA", "DOUB" }) ? 'f'
            : has(new[] { "DEC", "NUMERIC", "MONEY" }) ? 'm'
            : has(new[] { "DATE", "TIME" }) ? 'd'
            : has(new[] { "BIT", "BOOL" }) ? 'b'
            : v is long ? 'l' : v is double ? 'f' : 's';
    }

    void Write(char k, int sc, object v)
    {
        var inv = CultureInfo.InvariantCulture;
        if (v == null || v is DBNull)
        {
            if (k == 's')
            {
                I64(-1);
            }
            else
            {
                B(0);
            }
        }
        else if (k == 'i')
        {
            B(4);
            I32(Convert.ToInt32(v));
        }
        else if (k == 'l')
        {
            B(8);
            I64(Convert.ToInt64(v));
        }
        else if (k == 'f')
        {
            B(8);
            I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v, inv)));
        }
        else if (k == 'b')
        {
            B(1);
            B(Convert.ToBoolean(v) ? 1 : 0);
        }
        else if (k == 'd')
        {
            var d = v is DateTime ? (DateTime)v : DateTime.Parse(v.ToString(), inv);
            B(8);
            I32((d.Date - new DateTime(1900, 1, 1)).Days);
            I32((int)(d.TimeOfDay.Ticks * 3 / 100000));
        }
        else if (k == 'm')
        {
            decimal x = Math.Round(Convert.ToDecimal(v, inv), sc);
            for (int i = 0; i < sc; i++)
            {
                x *= 10;
            }
            int[] b = decimal.GetBits(decimal.Truncate(x));
            B(17);
            B(x < 0 ? 0 : 1);
            I32(b[0]);
            I32(b[1]);
            I32(b[2]);
            I32(0);
        }
        else
        {
            byte[] b = Encoding.Unicode.GetBytes(Convert.ToString(v, inv));
            I64(b.Length);
            if (b.Length > 0)
            {
                I32(b.Length);
                Bytes(b);
            }
            I32(0);
        }
    }

    void Error(int number, int cls, string msg)
    {
        long p = Begin(0xAA);
        I32(number);
        B(1);
        B(cls);
        U16(msg.Length);
        Bytes(Encoding.Unicode.GetBytes(msg));
        BVar("SqlServer");
        BVar("");
        I32(1);
        End(p);
    }

    void Env(int type, string now, string old)
    {
        long p = Begin(0xE3);
        B(type);
        BVar(now);
        BVar(old);
        End(p);
    }

    void Done(int tok, int status, int cmd, long count)
    {
        B(tok);
        U16(status);
        U16(cmd);
        I64(count);
    }

    long Begin(int tok)
    {
        B(tok);
        U16(0);
        return o.Position;
    }

    void End(long p)
    {
        int n = (int)(o.Position - p);
        o.GetBuffer()[p - 2] = (byte)n;
        o.GetBuffer()[p - 1] = (byte)(n >> 8);
    }

    void BVar(string t)
    {
        B(t.Length);
        Bytes(Encoding.Unicode.GetBytes(t));
    }

    void B(int v) => o.WriteByte((byte)v);

    void U16(int v)
    {
        B(v);
        B(v >> 8);
    }

    void I32(int v)
    {
        U16(v);
        U16(v >> 16);
    }

    void I64(long v)
    {
        I32((int)v);
        I32((int)(v >> 32));
    }

    void Bytes(byte[] b) => o.Write(b, 0, b.Length);
}
