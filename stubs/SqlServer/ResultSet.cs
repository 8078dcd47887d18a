// Part of the stand-in for Microsoft SQL Server (see Program.cs).
// Reads one SQLite result set and writes it as TDS COLMETADATA and ROW tokens.
// A column's SQL Server type comes from its declared type in the schema (INT, BIGINT, SMALLINT, TINYINT, BIT,
// FLOAT, DECIMAL, DATETIME, NVARCHAR, ...); a computed column takes the type of its values
// (whole numbers: int, or bigint when one does not fit; real numbers: float; text: nvarchar).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class SqlConversionException : Exception
    {
        public SqlConversionException(string message) : base(message) { }
    }

    public class ResultSet
    {
        enum ColumnType { TinyInt, SmallInt, Int, BigInt, Bit, Float, Decimal, DateTime, NVarChar, VarBinary }

        static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

        readonly string[] names;
        readonly string[] declaredTypes;
        readonly ColumnType[] types;
        readonly int[] scales;
        readonly List<object[]> rows = new List<object[]>();

        public int RowCount { get { return rows.Count; } }

        public ResultSet(SqliteDataReader reader)
        {
            int count = reader.FieldCount;
            names = new string[count];
            declaredTypes = new string[count];
            types = new ColumnType[count];
            scales = new int[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = reader.GetName(i);
            }
            bool first = true;
            while (reader.Read())
            {
                if (first)
                {
                    for (int i = 0; i < count; i++)
                    {
                        declaredTypes[i] = DeclaredType(reader, i);
                    }
                    first = false;
                }
                object[] row = new object[count];
                reader.GetValues(row);
                rows.Add(row);
            }
            if (first)
            {
                for (int i = 0; i < count; i++)
                {
                    declaredTypes[i] = DeclaredType(reader, i);
                }
            }
            for (int i = 0; i < count; i++)
            {
                types[i] = ChooseType(i);
            }
        }

        static string DeclaredType(SqliteDataReader reader, int ordinal)
        {
            try
            {
                string name = reader.GetDataTypeName(ordinal).ToUpperInvariant();
                // SQLite's own storage class names mean the column has no declared type (an expression).
                return name == "INTEGER" || name == "REAL" || name == "TEXT" || name == "BLOB" ? null : name;
            }
            catch (Exception)
            {
                return null;
            }
        }

        ColumnType ChooseType(int column)
        {
            switch (declaredTypes[column])
            {
                case "INT": return ColumnType.Int;
                case "BIGINT": return ColumnType.BigInt;
                case "SMALLINT": return ColumnType.SmallInt;
                case "TINYINT": return ColumnType.TinyInt;
                case "BIT": return ColumnType.Bit;
                case "FLOAT":
                case "DOUBLE": return ColumnType.Float;
                case "DECIMAL":
                case "NUMERIC":
                case "MONEY":
                    scales[column] = DecimalScale(column);
                    return ColumnType.Decimal;
                case "DATETIME":
                case "DATETIME2":
                case "SMALLDATETIME":
                case "DATE": return ColumnType.DateTime;
                case "NVARCHAR":
                case "VARCHAR":
                case "NCHAR":
                case "CHAR":
                case "NTEXT": return ColumnType.NVarChar;
                case "VARBINARY":
                case "BINARY":
                case "IMAGE": return ColumnType.VarBinary;
            }
            // A column with no declared type takes its type from the values in this result set.
            // For example, 1 and 3000000000 give bigint, 1 and 2.5 give float, and no rows or only
            // nulls give nvarchar. SQL Server instead types an expression by its operands,
            // whatever the rows hold.
            bool any = false, wide = false, real = false, text = false, blob = false;
            foreach (object[] row in rows)
            {
                object value = row[column];
                if (value is long)
                {
                    long number = (long)value;
                    wide |= number < int.MinValue || number > int.MaxValue;
                    any = true;
                }
                else if (value is double)
                {
                    real = true;
                }
                else if (value is string)
                {
                    text = true;
                }
                else if (value is byte[])
                {
                    blob = true;
                }
            }
            if (text)
            {
                return ColumnType.NVarChar;
            }
            if (blob)
            {
                return ColumnType.VarBinary;
            }
            if (real)
            {
                return ColumnType.Float;
            }
            if (any)
            {
                return wide ? ColumnType.BigInt : ColumnType.Int;
            }
            return ColumnType.NVarChar;
        }

        int DecimalScale(int column)
        {
            int scale = 0;
            foreach (object[] row in rows)
            {
                if (row[column] is DBNull)
                {
                    continue;
                }
                string text = ToDecimal(row[column]).ToString(CultureInfo.InvariantCulture);
                int dot = text.IndexOf('.');
                if (dot >= 0)
                {
                    scale = Math.Max(scale, text.Length - dot - 1);
                }
            }
            return Math.Min(scale, 10);
        }

        public void WriteMetadata(TdsWriter w)
        {
            w.Byte(TdsWriter.TokenColMetadata);
            w.UShort(names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                w.UInt(0);          // user type
                // Every column is marked nullable, whereas SQL Server reports the nullability that
                // each column was declared with.
                w.UShort(0x0001);   // nullable
                switch (types[i])
                {
                    case ColumnType.TinyInt: w.Byte(0x26); w.Byte(1); break;
                    case ColumnType.SmallInt: w.Byte(0x26); w.Byte(2); break;
                    case ColumnType.Int: w.Byte(0x26); w.Byte(4); break;
                    case ColumnType.BigInt: w.Byte(0x26); w.Byte(8); break;
                    case ColumnType.Bit: w.Byte(0x68); w.Byte(1); break;
                    case ColumnType.Float: w.Byte(0x6D); w.Byte(8); break;
                    // Decimal, numeric and money columns all go out as decimal with precision 38
                    // and the widest scale found in the data, capped at 10. SQL Server sends the
                    // declared precision and scale, and it sends money as its own money type.
                    case ColumnType.Decimal: w.Byte(0x6A); w.Byte(17); w.Byte(38); w.Byte(scales[i]); break;
                    // Date, datetime2 and smalldatetime columns all go out as an 8-byte datetime,
                    // whereas SQL Server sends each as its own type. A date therefore reaches the
                    // client with a midnight time, and datetime2 loses anything finer than the
                    // 1/300 second tick.
                    case ColumnType.DateTime: w.Byte(0x6F); w.Byte(8); break;
                    // Every character column, varchar and char included, is sent as nvarchar(max)
                    // in UTF-16 with a partially length-prefixed value. SQL Server reports each
                    // column's declared type and length and sends varchar in a single-byte code
                    // page.
                    case ColumnType.NVarChar: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(TdsWriter.Collation); break;
                    // Binary and image columns likewise go out as varbinary(max), whatever their
                    // declared type.
                    case ColumnType.VarBinary: w.Byte(0xA5); w.UShort(0xFFFF); break;
                }
                w.BVarchar(names[i]);
            }
        }

        public void WriteRows(TdsWriter w)
        {
            foreach (object[] row in rows)
            {
                w.Byte(TdsWriter.TokenRow);
                for (int i = 0; i < row.Length; i++)
                {
                    WriteValue(w, i, row[i]);
                }
            }
        }

        void WriteValue(TdsWriter w, int column, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (types[column])
            {
                case ColumnType.TinyInt:
                case ColumnType.SmallInt:
                case ColumnType.Int:
                case ColumnType.BigInt:
                    if (isNull)
                    {
                        w.Byte(0);
                        break;
                    }
                    long number = ToLong(column, value);
                    switch (types[column])
                    {
                        case ColumnType.TinyInt: w.Byte(1); w.Byte((byte)number); break;
                        case ColumnType.SmallInt: w.Byte(2); w.UShort((ushort)(short)number); break;
                        case ColumnType.Int: w.Byte(4); w.Int((int)number); break;
                        default: w.Byte(8); w.Long(number); break;
                    }
                    break;
                case ColumnType.Bit:
                    if (isNull)
                    {
                        w.Byte(0);
                        break;
                    }
                    w.Byte(1);
                    w.Byte(ToLong(column, value) != 0 ? 1 : 0);
                    break;
                case ColumnType.Float:
                    if (isNull)
                    {
                        w.Byte(0);
                        break;
                    }
                    w.Byte(8);
                    w.Bytes(BitConverter.GetBytes(ToDouble(column, value)));
                    break;
                case ColumnType.Decimal:
                    if (isNull)
                    {
                        w.Byte(0);
                        break;
                    }
                    WriteDecimal(w, ToDecimal(value), scales[column]);
                    break;
                case ColumnType.DateTime:
                    if (isNull)
                    {
                        w.Byte(0);
                        break;
                    }
                    WriteDateTime(w, ToDateTime(value));
                    break;
                case ColumnType.NVarChar:
                    WritePlp(w, isNull ? null : Encoding.Unicode.GetBytes(ToText(value)));
                    break;
                case ColumnType.VarBinary:
                    WritePlp(w, isNull ? null : value as byte[] ?? Encoding.UTF8.GetBytes(ToText(value)));
                    break;
            }
        }

        long ToLong(int column, object value)
        {
            if (value is long)
            {
                return (long)value;
            }
            if (value is double)
            {
                return (long)(double)value;
            }
            long result;
            if (long.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            throw new SqlConversionException(string.Format("Conversion failed when converting the value '{0}' of column '{1}' to data type int.", value, names[column]));
        }

        double ToDouble(int column, object value)
        {
            if (value is long || value is double)
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            double result;
            if (double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            throw new SqlConversionException(string.Format("Error converting data type nvarchar to float: '{0}' of column '{1}'.", value, names[column]));
        }

        static decimal ToDecimal(object value)
        {
            if (value is long)
            {
                return (long)value;
            }
            if (value is double)
            {
                return (decimal)(double)value;
            }
            decimal result;
            if (decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            throw new SqlConversionException(string.Format("Error converting data type nvarchar to numeric: '{0}'.", value));
        }

        static DateTime ToDateTime(object value)
        {
            DateTime? date = SqlRewriter.ParseDate(Convert.ToString(value, CultureInfo.InvariantCulture));
            if (!date.HasValue)
            {
                throw new SqlConversionException(string.Format("Conversion failed when converting date and/or time from character string '{0}'.", value));
            }
            return date.Value;
        }

        static string ToText(object value)
        {
            if (value is double)
            {
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static void WriteDecimal(TdsWriter w, decimal value, int scale)
        {
            BigInteger unscaled = new BigInteger(Math.Round(Math.Abs(value) * (decimal)Math.Pow(10, scale)));
            byte[] magnitude = unscaled.ToByteArray();
            byte[] field = new byte[16];
            Array.Copy(magnitude, field, Math.Min(magnitude.Length, 16));
            w.Byte(17);
            w.Byte(value < 0 ? 0 : 1);
            w.Bytes(field);
        }

        static void WriteDateTime(TdsWriter w, DateTime value)
        {
            int days = (value.Date - BaseDate).Days;
            long ticks = (long)Math.Round(value.TimeOfDay.TotalMilliseconds * 300 / 1000);
            if (ticks >= 300L * 86400)
            {
                days++;
                ticks = 0;
            }
            w.Byte(8);
            w.Int(days);
            w.UInt((uint)ticks);
        }

        /// <summary>Partially length-prefixed value of a (MAX) column.</summary>
        static void WritePlp(TdsWriter w, byte[] data)
        {
            if (data == null)
            {
                w.Long(-1);
                return;
            }
            w.Long(data.Length);
            if (data.Length > 0)
            {
                w.Int(data.Length);
                w.Bytes(data);
            }
            w.Int(0);
        }
    }
}
