// Stand-in for SQL Server: the TDS tokens of a reply (result sets, DONE, ERROR, ENVCHANGE, RETURNSTATUS).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    public enum ColumnKind { TinyInt, SmallInt, Int, BigInt, Bit, Float, Decimal, DateTime, NVarChar, VarBinary }

    public class Column
    {
        public string Name;
        public ColumnKind Kind;
        public byte Precision = 18, Scale;
        public Column(string name, ColumnKind kind) { Name = name; Kind = kind; }
    }

    public class ResultSet
    {
        public List<Column> Columns = new List<Column>();
        public List<object[]> Rows = new List<object[]>();
    }

    public class TokenWriter
    {
        public const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        private static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        private readonly MemoryStream buffer = new MemoryStream();
        private readonly BinaryWriter w;

        public TokenWriter() { w = new BinaryWriter(buffer, Encoding.Unicode); }

        public byte[] ToArray() { w.Flush(); return buffer.ToArray(); }
        public void Bytes(params byte[] b) { w.Write(b); }
        public void UInt16(ushort v) { w.Write(v); }

        private void BVarChar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            w.Write(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        public void Collation()
        {
            w.Write((byte)0xE3);
            w.Write((ushort)8);
            w.Write((byte)7);
            w.Write((byte)5);
            w.Write(collation);
            w.Write((byte)0);
        }

        public void Error(int number, byte severity, string message)
        {
            string server = Environment.MachineName;
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
            w.Write(number);
            w.Write((byte)1);
            w.Write(severity);
            w.Write((ushort)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            BVarChar(server);
            BVarChar("");
            // The line number is always 1 and the procedure name empty here, whereas SQL Server
            // reports the line of the failing statement and the procedure it ran in.
            w.Write(1);
        }

        public void Done(byte token, ushort status, ushort command, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        public void ReturnStatus(int value) { w.Write((byte)0x79); w.Write(value); }

        public void Result(ResultSet result)
        {
            w.Write((byte)0x81);
            w.Write((ushort)result.Columns.Count);
            foreach (Column c in result.Columns)
            {
                w.Write(0);
                // Every column is sent with user type 0 and only the nullable flag, while SQL
                // Server reports each column's own flags, such as identity or updateable.
                w.Write((ushort)0x0001);
                switch (c.Kind)
                {
                    case ColumnKind.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                    case ColumnKind.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                    case ColumnKind.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                    // Decimal columns always claim 17 bytes in this stub, whereas SQL Server sizes
                    // them by precision as 5, 9, 13 or 17.
                    case ColumnKind.Decimal: w.Write((byte)0x6A); w.Write((byte)17); w.Write(c.Precision); w.Write(c.Scale); break;
                    // Text and binary columns are always announced as max types here, while SQL
                    // Server reports their declared length.
                    case ColumnKind.NVarChar: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(collation); break;
                    case ColumnKind.VarBinary: w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
                    default: w.Write((byte)0x26); w.Write((byte)IntSize(c.Kind)); break;
                }
                BVarChar(c.Name);
            }
            foreach (object[] row in result.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++) Value(result.Columns[i], row[i]);
            }
        }

        private static int IntSize(ColumnKind kind)
        {
            return kind == ColumnKind.TinyInt ? 1 : kind == ColumnKind.SmallInt ? 2 : kind == ColumnKind.Int ? 4 : 8;
        }

        private void Value(Column c, object v)
        {
            bool isNull = v == null || v is DBNull;
            if (c.Kind == ColumnKind.NVarChar || c.Kind == ColumnKind.VarBinary)
            {
                if (isNull) { w.Write(ulong.MaxValue); return; }
                byte[] data = v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                w.Write((ulong)data.Length);
                if (data.Length > 0) { w.Write((uint)data.Length); w.Write(data); }
                w.Write(0u);
                return;
            }
            if (isNull) { w.Write((byte)0); return; }
            switch (c.Kind)
            {
                case ColumnKind.Bit: w.Write((byte)1); w.Write((byte)(Convert.ToInt64(v) != 0 ? 1 : 0)); break;
                case ColumnKind.Float: w.Write((byte)8); w.Write(Convert.ToDouble(v)); break;
                case ColumnKind.DateTime:
                    DateTime d = Values.ToDateTime(v);
                    w.Write((byte)8);
                    w.Write((d.Date - new DateTime(1900, 1, 1)).Days);
                    w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                case ColumnKind.Decimal:
                    decimal m = Math.Round(Convert.ToDecimal(v), c.Scale);
                    int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(m) * (decimal)Math.Pow(10, c.Scale)));
                    w.Write((byte)17);
                    w.Write((byte)(m < 0 ? 0 : 1));
                    w.Write(bits[0]); w.Write(bits[1]); w.Write(bits[2]); w.Write(0);
                    break;
                default:
                    long n = Convert.ToInt64(v);
                    int size = IntSize(c.Kind);
                    w.Write((byte)size);
                    w.Write(BitConverter.GetBytes(n), 0, size);
                    break;
            }
        }
    }
}
