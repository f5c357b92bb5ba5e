// Stand-in for SQL Server: conversions between SQL Server values and what SQLite stores.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public static class Values
    {
        public static string ToText(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        public static DateTime ToDateTime(object value)
        {
            return value is DateTime ? (DateTime)value : DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        public static object ToSqlite(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is DateTime) return ToText((DateTime)value);
            if (value is decimal) return (double)(decimal)value;
            if (value is bool) return (bool)value ? 1 : 0;
            if (value is Guid) return value.ToString();
            return value;
        }

        /// <summary>DATEDIFF: the boundaries of the datepart crossed from the first date to the second.</summary>
        public static long? DateDiff(string part, object from, object to)
        {
            if (from == null || from is DBNull || to == null || to is DBNull) return null;
            DateTime a = ToDateTime(from), b = ToDateTime(to);
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return b.Year - a.Year;
                case "quarter": case "qq": case "q": return (b.Year * 4 + (b.Month - 1) / 3) - (a.Year * 4 + (a.Month - 1) / 3);
                case "month": case "mm": case "m": return (b.Year * 12 + b.Month) - (a.Year * 12 + a.Month);
                case "week": case "wk": case "ww": return (b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).Days / 7;
                case "hour": case "hh": return b.Ticks / TimeSpan.TicksPerHour - a.Ticks / TimeSpan.TicksPerHour;
                case "minute": case "mi": case "n": return b.Ticks / TimeSpan.TicksPerMinute - a.Ticks / TimeSpan.TicksPerMinute;
                case "second": case "ss": case "s": return b.Ticks / TimeSpan.TicksPerSecond - a.Ticks / TimeSpan.TicksPerSecond;
                case "millisecond": case "ms": return b.Ticks / TimeSpan.TicksPerMillisecond - a.Ticks / TimeSpan.TicksPerMillisecond;
                // Any other datepart falls through to whole days, including microsecond and
                // nanosecond. SQL Server counts those units and rejects a datepart it does not
                // know.
                default: return (b.Date - a.Date).Days;
            }
        }

        /// <summary>A result column's SQL Server type, from the declared type or else from its values.</summary>
        public static Column ColumnOf(string name, string declared, IEnumerable<object> values)
        {
            string d = (declared ?? "").ToLowerInvariant();
            Match args = Regex.Match(d, @"\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)");
            Column c = new Column(name, ColumnKind.NVarChar);
            List<object> present = values.Where(v => v != null && !(v is DBNull)).ToList();
            if (d.StartsWith("bigint")) c.Kind = ColumnKind.BigInt;
            else if (d.StartsWith("smallint")) c.Kind = ColumnKind.SmallInt;
            else if (d.StartsWith("tinyint")) c.Kind = ColumnKind.TinyInt;
            else if (d == "int") c.Kind = ColumnKind.Int;
            else if (d.StartsWith("bit")) c.Kind = ColumnKind.Bit;
            else if (d.StartsWith("decimal") || d.StartsWith("numeric") || d.Contains("money"))
            {
                c.Kind = ColumnKind.Decimal;
                c.Precision = (byte)(args.Success ? int.Parse(args.Groups[1].Value) : d.Contains("money") ? 19 : 18);
                c.Scale = (byte)(args.Groups[2].Success ? int.Parse(args.Groups[2].Value) : d.Contains("money") ? 4 : 0);
            }
            else if (d.StartsWith("float") || d == "real" || d.StartsWith("double")) c.Kind = ColumnKind.Float;
            else if (d.Contains("date")) c.Kind = ColumnKind.DateTime;
            else if (d.Contains("bin") || d == "image") c.Kind = ColumnKind.VarBinary;
            else if (d.Contains("char") || d.Contains("text")) c.Kind = ColumnKind.NVarChar;
            else if (present.Count > 0 && present.All(v => v is long))
                c.Kind = present.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? ColumnKind.Int : ColumnKind.BigInt;
            else if (present.Count > 0 && present.All(v => v is long || v is double)) c.Kind = ColumnKind.Float;
            else if (present.Count > 0 && present.All(v => v is byte[])) c.Kind = ColumnKind.VarBinary;
            return c;
        }

        /// <summary>The SqlDbType number of a T-SQL type name.</summary>
        public static int ManagedType(string type)
        {
            string[] names = { "bigint", "binary", "bit", "char", "datetime", "decimal", "float", "image", "int", "money", "nchar", "ntext",
                "nvarchar", "real", "uniqueidentifier", "smalldatetime", "smallint", "smallmoney", "text", "timestamp", "tinyint", "varbinary", "varchar" };
            int index = Array.IndexOf(names, type);
            if (type == "numeric") return 5;
            if (type == "date") return 31;
            if (type == "datetime2") return 33;
            // A name not listed, such as time or xml, gives 12 (NVarChar) here, while SqlDbType
            // has members of its own for those.
            return index < 0 ? 12 : index;
        }
    }
}
