// Part of the stand-in for Microsoft SQL Server (see Program.cs).
// Builds TDS token streams (little-endian, UTF-16 text) as the TDS 7.4 protocol lays them out.
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    public class TdsWriter
    {
        public const byte TokenColMetadata = 0x81;
        public const byte TokenError = 0xAA;
        public const byte TokenLoginAck = 0xAD;
        public const byte TokenRow = 0xD1;
        public const byte TokenEnvChange = 0xE3;
        public const byte TokenDone = 0xFD;

        public const ushort DoneFinal = 0x0000;
        public const ushort DoneMore = 0x0001;
        public const ushort DoneError = 0x0002;
        public const ushort DoneCount = 0x0010;
        public const ushort DoneAttention = 0x0020;

        /// <summary>Latin1_General_CI_AS, the collation sent for text columns.</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly MemoryStream stream = new MemoryStream();

        public int Length { get { return (int)stream.Length; } }

        public byte[] ToArray() { return stream.ToArray(); }

        public void Byte(int value) { stream.WriteByte((byte)value); }

        public void Bytes(byte[] value) { stream.Write(value, 0, value.Length); }

        public void UShort(int value)
        {
            Byte(value & 0xFF);
            Byte((value >> 8) & 0xFF);
        }

        public void Int(int value) { Bytes(BitConverter.GetBytes(value)); }

        public void UInt(uint value) { Bytes(BitConverter.GetBytes(value)); }

        public void Long(long value) { Bytes(BitConverter.GetBytes(value)); }

        public void Unicode(string value) { Bytes(Encoding.Unicode.GetBytes(value)); }

        /// <summary>B_VARCHAR: length in characters as one byte, then UTF-16.</summary>
        public void BVarchar(string value)
        {
            Byte(value.Length);
            Unicode(value);
        }

        /// <summary>US_VARCHAR: length in characters as two bytes, then UTF-16.</summary>
        public void UsVarchar(string value)
        {
            UShort(value.Length);
            Unicode(value);
        }

        /// <summary>Writes a token whose body follows a two-byte length.</summary>
        public void LengthPrefixed(byte token, Action<TdsWriter> body)
        {
            TdsWriter inner = new TdsWriter();
            body(inner);
            Byte(token);
            UShort(inner.Length);
            Bytes(inner.ToArray());
        }

        public void EnvChange(int type, string newValue, string oldValue)
        {
            LengthPrefixed(TokenEnvChange, w =>
            {
                w.Byte(type);
                w.BVarchar(newValue);
                w.BVarchar(oldValue);
            });
        }

        public void EnvChangeBytes(int type, byte[] newValue, byte[] oldValue)
        {
            LengthPrefixed(TokenEnvChange, w =>
            {
                w.Byte(type);
                w.Byte(newValue.Length);
                w.Bytes(newValue);
                w.Byte(oldValue.Length);
                w.Bytes(oldValue);
            });
        }

        public void Error(int number, int state, int severity, string message, string serverName)
        {
            LengthPrefixed(TokenError, w =>
            {
                w.Int(number);
                w.Byte(state);
                w.Byte(severity);
                w.UsVarchar(message);
                w.BVarchar(serverName);
                // The procedure name is always empty and the line number is always 1 in this stub,
                // whereas SQL Server sends the procedure where the error arose (empty for a plain
                // batch) and the actual line number within it.
                w.BVarchar("");
                w.Int(1);
            });
        }

        public void Done(ushort status, ushort command, long rowCount)
        {
            Byte(TokenDone);
            UShort(status);
            UShort(command);
            Long(rowCount);
        }
    }
}
