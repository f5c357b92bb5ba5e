// Stand-in for SQL Server: the TDS 7.4 side of one client connection (PRELOGIN, LOGIN7, SQL batch,
// RPC, attention) and the tokens written back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    public class TdsSession
    {
        private const byte PacketSqlBatch = 1, PacketRpc = 3, PacketReply = 4, PacketAttention = 6, PacketLogin7 = 16, PacketPrelogin = 18;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly Catalog catalog;
        private int packetSize = 4096;
        private Executor executor;

        public TdsSession(TcpClient client, Catalog catalog)
        {
            this.client = client;
            this.catalog = catalog;
            stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte type, status;
                byte[] message;
                while ((message = ReadMessage(out type, out status)) != null)
                {
                    TokenWriter reply = new TokenWriter();
                    if (type == PacketPrelogin) reply = Prelogin();
                    else if (type == PacketLogin7) { if (!Login(message, reply)) { Send(reply); break; } }
                    else if (type == PacketAttention) reply.Done(TokenWriter.DoneToken, TokenWriter.DoneAttention, 0, 0);
                    else
                    {
                        // The pool's reset flag: the connection starts again as it was after login.
                        if ((status & 0x08) != 0) executor.Reset();
                        BinaryReader reader = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
                        reader.ReadBytes(reader.ReadInt32() - 4); // ALL_HEADERS
                        if (type == PacketSqlBatch) executor.RunBatch(Encoding.Unicode.GetString(reader.ReadBytes((int)(message.Length - reader.BaseStream.Position))), null, reply);
                        else if (type == PacketRpc) Rpc(reader, reply);
                    }
                    Send(reply);
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            finally
            {
                if (executor != null) executor.Dispose();
                client.Close();
            }
        }

        private byte[] ReadMessage(out byte type, out byte status)
        {
            MemoryStream message = new MemoryStream();
            type = 0; status = 0;
            while (true)
            {
                byte[] header = ReadExactly(8);
                if (header == null) return null;
                if (message.Length == 0) { type = header[0]; status = header[1]; }
                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExactly(length - 8);
                if (body == null) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }

        private void Send(TokenWriter reply)
        {
            byte[] data = reply.ToArray();
            int offset = 0, packetId = 1;
            do
            {
                int chunk = Math.Min(packetSize - 8, data.Length - offset);
                bool last = offset + chunk >= data.Length;
                // SQL Server puts the SPID in bytes 4 and 5 of its reply packets, while this stub
                // always sends zero there.
                byte[] header = { PacketReply, (byte)(last ? 1 : 0), (byte)((chunk + 8) >> 8), (byte)(chunk + 8), 0, 0, (byte)packetId++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(data, offset, chunk);
                offset += chunk;
            } while (offset < data.Length);
            stream.Flush();
        }

        private TokenWriter Prelogin()
        {
            // VERSION 15.0.2000, ENCRYPTION not supported, INSTOPT ok, THREADID, MARS off.
            byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            TokenWriter reply = new TokenWriter();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                reply.Bytes((byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length);
                offset += options[i].Length;
            }
            reply.Bytes(0xFF);
            foreach (byte[] option in options) reply.Bytes(option);
            return reply;
        }

        private bool Login(byte[] login, TokenWriter reply)
        {
            // Only the packet size and the database are read from LOGIN7. User name and password
            // are ignored, so every login to an existing database succeeds here, while SQL Server
            // authenticates the login and uses the login's default database when none is named.
            packetSize = BitConverter.ToInt32(login, 8);
            string database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
            if (database == "") database = "master";
            if (catalog.FileOf(database) == null)
            {
                reply.Error(4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
                reply.Done(TokenWriter.DoneToken, TokenWriter.DoneError, 0, 0);
                return false;
            }
            executor = new Executor(catalog, database);
            reply.EnvChange(1, executor.Database, "master");
            reply.Collation();
            reply.EnvChange(4, packetSize.ToString(), "4096");
            byte[] program = Encoding.Unicode.GetBytes("SQL Server stand-in");
            reply.Bytes(0xAD);
            reply.UInt16((ushort)(1 + 4 + 1 + program.Length + 4));
            reply.Bytes(1, 0x74, 0x00, 0x00, 0x04, (byte)(program.Length / 2));
            reply.Bytes(program);
            reply.Bytes(15, 0, 0x07, 0xD0);
            reply.Done(TokenWriter.DoneToken, 0, 0, 0);
            return true;
        }

        private void Rpc(BinaryReader reader, TokenWriter reply)
        {
            ushort nameLength = reader.ReadUInt16();
            string procedure = nameLength == 0xFFFF ? ProcedureById(reader.ReadUInt16()) : Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2));
            reader.ReadUInt16(); // option flags
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                string name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
                byte status = reader.ReadByte();
                object value = TypeReader.ReadValue(reader);
                // A parameter sent with the default flag takes the procedure's own default.
                if ((status & 0x02) == 0) parameters.Add(new KeyValuePair<string, object>(name, value));
            }
            executor.RunRpc(procedure, parameters, reply);
        }

        private static string ProcedureById(ushort id)
        {
            if (id == 10) return "sp_executesql";
            // This stub knows only id 10 (sp_executesql) and throws for any other. SQL Server also
            // accepts other well-known ids, such as those for sp_prepare, sp_execute and
            // sp_prepexec.
            throw new NotSupportedException("RPC procedure id " + id);
        }
    }

    /// <summary>The values of RPC parameters, as TYPE_INFO and value.</summary>
    public static class TypeReader
    {
        public static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    {
                        r.ReadByte();
                        int length = r.ReadByte();
                        if (length == 0) return null;
                        byte[] b = r.ReadBytes(length);
                        if (type == 0x26) return length == 1 ? b[0] : length == 2 ? BitConverter.ToInt16(b, 0) : length == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                        if (type == 0x68) return b[0] != 0;
                        if (type == 0x6D) return length == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                        if (type == 0x24) return new Guid(b);
                        if (type == 0x6E) return length == 4 ? BitConverter.ToInt32(b, 0) / 10000m : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
                        if (length == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                        return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0));
                    }
                case 0x6A: case 0x6C:
                    {
                        r.ReadByte(); r.ReadByte();
                        byte scale = r.ReadByte();
                        int length = r.ReadByte();
                        if (length == 0) return null;
                        bool positive = r.ReadByte() == 1;
                        byte[] b = r.ReadBytes(length - 1);
                        byte[] bits = new byte[16];
                        // Only 12 bytes of the magnitude are kept, so a value beyond the range of
                        // a .NET decimal loses its high bytes here, while SQL Server keeps
                        // decimals of up to 38 digits.
                        Array.Copy(b, bits, Math.Min(b.Length, 12));
                        decimal value = new decimal(BitConverter.ToInt32(bits, 0), BitConverter.ToInt32(bits, 4), BitConverter.ToInt32(bits, 8), !positive, scale);
                        return value;
                    }
                case 0x28:
                    {
                        int length = r.ReadByte();
                        if (length == 0) return null;
                        byte[] b = r.ReadBytes(3);
                        return new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
                    }
                case 0x2A:
                    {
                        byte scale = r.ReadByte();
                        int length = r.ReadByte();
                        if (length == 0) return null;
                        byte[] b = r.ReadBytes(length);
                        long time = 0;
                        for (int i = length - 4; i >= 0; i--) time = (time << 8) | b[i];
                        int days = b[length - 3] | (b[length - 2] << 8) | (b[length - 1] << 16);
                        return new DateTime(1, 1, 1).AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale));
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        ushort maxLength = r.ReadUInt16();
                        bool text = type != 0xA5 && type != 0xAD;
                        if (text) r.ReadBytes(5); // collation
                        byte[] data;
                        if (maxLength == 0xFFFF)
                        {
                            if (r.ReadUInt64() == ulong.MaxValue) return null;
                            MemoryStream plp = new MemoryStream();
                            for (uint chunk = r.ReadUInt32(); chunk != 0; chunk = r.ReadUInt32()) plp.Write(r.ReadBytes((int)chunk), 0, (int)chunk);
                            data = plp.ToArray();
                        }
                        else
                        {
                            ushort length = r.ReadUInt16();
                            if (length == 0xFFFF) return null;
                            data = r.ReadBytes(length);
                        }
                        if (!text) return data;
                        // Non-Unicode text is decoded as Latin-1 and the collation bytes skipped
                        // above are ignored, while SQL Server decodes it with the code page of the
                        // collation that was sent.
                        return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                    }
                default:
                    // Types not listed, such as time, datetimeoffset, xml or table-valued
                    // parameters, throw in this stub, though SQL Server accepts them as RPC
                    // parameters.
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
        }
    }
}
