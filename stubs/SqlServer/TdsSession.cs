// Stand-in for SQL Server: one TDS 7.4 client connection, serving what Mono's System.Data.SqlClient
// sends (PRELOGIN, LOGIN7, SQL batch, sp_executesql RPC, transaction requests, attention).
using System.Buffers.Binary;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

sealed class TdsSession
{
    enum Kind { Text, Int, BigInt, Float, Decimal }

    // LCID 0x0409, case-insensitive, accent-sensitive, sort order 52 (code page 1252).
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static long lastTransactionId;

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly Database database;
    readonly MemoryStream reply = new MemoryStream();
    readonly BinaryWriter w;
    int packetSize = 4096;
    byte packetId;
    long transactionId;

    public TdsSession(TcpClient client, Database database)
    {
        this.client = client;
        this.database = database;
        stream = client.GetStream();
        w = new BinaryWriter(reply);
    }

    public void Serve()
    {
        try
        {
            while (ReadMessage(out byte type, out byte[] message))
            {
                try
                {
                    switch (type)
                    {
                        // The client's PRELOGIN payload is never read, so the same fixed reply
                        // goes out whatever options the client asks for. SQL Server, by contrast,
                        // negotiates encryption and the other options from the request.
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(message); break;
                        case 0x01: Batch(message); break;
                        case 0x03: Rpc(message); break;
                        case 0x0E: TransactionRequest(message); break;
                        // Attention is acknowledged with a DONE carrying the attention bit, but
                        // unlike SQL Server nothing is cancelled. Each request has already run to
                        // its end before the next message is read.
                        case 0x06: Done(0xFD, 0x20, 0, 0); break;
                        default: throw new NotSupportedException("TDS message type " + type);
                    }
                }
                catch (Exception e) when (e is not IOException)
                {
                    reply.SetLength(0);
                    Error(e);
                    Done(type == 0x03 ? (byte)0xFE : (byte)0xFD, 0x02, 0, 0);
                }
                Send();
            }
        }
        catch (IOException)
        {
        }
        finally
        {
            database.Dispose();
            client.Dispose();
        }
    }

    bool ReadMessage(out byte type, out byte[] message)
    {
        var body = new MemoryStream();
        var header = new byte[8];
        type = 0;
        message = null;
        do
        {
            if (stream.ReadAtLeast(header, 8, throwOnEndOfStream: false) < 8)
                return false;
            type = header[0];
            var data = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            stream.ReadExactly(data);
            body.Write(data);
        }
        while ((header[1] & 0x01) == 0);
        message = body.ToArray();
        return true;
    }

    /// <summary>Sends the reply built so far, split into packets of the negotiated size.</summary>
    void Send()
    {
        byte[] data = reply.ToArray();
        reply.SetLength(0);
        for (int offset = 0; offset < data.Length; offset += packetSize - 8)
        {
            int length = Math.Min(packetSize - 8, data.Length - offset);
            var packet = new byte[length + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(offset + length == data.Length ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[5] = 51;
            packet[6] = ++packetId;
            Array.Copy(data, offset, packet, 8, length);
            stream.Write(packet);
        }
    }

    void PreLogin()
    {
        // Options VERSION, ENCRYPTION (2 = not supported), INSTOPT, MARS (off); then their data.
        w.Write(new byte[]
        {
            0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
            16, 0, 0x03, 0xE8, 0, 0, 0x02, 0x00, 0x00,
        });
    }

    void Login(byte[] message)
    {
        // The user name and password in LOGIN7 are never read, so any login succeeds, where SQL
        // Server would check them.
        int requestedSize = BitConverter.ToInt32(message, 8);
        int nameOffset = BitConverter.ToUInt16(message, 68), nameLength = BitConverter.ToUInt16(message, 70);
        string name = nameLength > 0 ? Encoding.Unicode.GetString(message, nameOffset, nameLength * 2) : "master";
        EnvChange(1, b => { BVarChar(b, name); BVarChar(b, "master"); });
        EnvChange(7, b => { b.Write((byte)5); b.Write(Collation); b.Write((byte)0); });
        Token(0xAD, b =>
        {
            b.Write((byte)1);
            b.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(b, "Microsoft SQL Server");
            b.Write(new byte[] { 16, 0, 0x03, 0xE8 });
        });
        EnvChange(4, b => { BVarChar(b, requestedSize.ToString()); BVarChar(b, packetSize.ToString()); });
        if ((message[27] & 0x10) != 0)
            w.Write(new byte[] { 0xAE, 0xFF }); // FEATUREEXTACK acknowledging no feature
        Done(0xFD, 0, 0, 0);
        Send();
        packetSize = requestedSize;
    }

    void Batch(byte[] message)
    {
        int headers = BitConverter.ToInt32(message, 0);
        Respond(Encoding.Unicode.GetString(message, headers, message.Length - headers), new Dictionary<string, object>(), false);
    }

    void Rpc(byte[] message)
    {
        var r = new BinaryReader(new MemoryStream(message));
        r.BaseStream.Position = r.ReadInt32();
        ushort nameLength = r.ReadUInt16();
        string name = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
        if (name != "#10" && !name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            throw new NotSupportedException("Only sp_executesql is served, not " + name);
        r.ReadUInt16(); // option flags
        var parameters = new List<KeyValuePair<string, object>>();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string parameter = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            r.ReadByte(); // status flags
            parameters.Add(new KeyValuePair<string, object>(parameter, ReadValue(r)));
        }
        // @stmt, @params (the declarations, not needed), then the values by name.
        Respond((string)parameters[0].Value, new Dictionary<string, object>(parameters.Skip(2)), true);
    }

    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        switch (type)
        {
            case 0xE7: // NVARCHAR
            case 0xEF: // NCHAR
            case 0xA7: // VARCHAR
            case 0xAF: // CHAR
            {
                ushort maxLength = r.ReadUInt16();
                r.ReadBytes(5); // collation
                byte[] data;
                if (maxLength == 0xFFFF)
                {
                    // (MAX) types come as partially length-prefixed chunks.
                    if (r.ReadUInt64() == ulong.MaxValue)
                        return null;
                    var chunks = new MemoryStream();
                    for (int length; (length = r.ReadInt32()) != 0;)
                        chunks.Write(r.ReadBytes(length));
                    data = chunks.ToArray();
                }
                else
                {
                    ushort length = r.ReadUInt16();
                    if (length == 0xFFFF)
                        return null;
                    data = r.ReadBytes(length);
                }
                return type >= 0xE7 ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
            }
            case 0x26: // INTN
            case 0x68: // BITN
            case 0x6D: // FLTN
            {
                r.ReadByte(); // max length
                switch (r.ReadByte())
                {
                    case 0: return null;
                    case 1: return (long)r.ReadByte();
                    case 2: return (long)r.ReadInt16();
                    case 4: return type == 0x6D ? (object)(double)r.ReadSingle() : (long)r.ReadInt32();
                    default: return type == 0x6D ? (object)r.ReadDouble() : r.ReadInt64();
                }
            }
            case 0x6A: // DECIMALN
            case 0x6C: // NUMERICN
            {
                r.ReadBytes(2); // max length, precision
                byte scale = r.ReadByte();
                int length = r.ReadByte();
                if (length == 0)
                    return null;
                bool negative = r.ReadByte() == 0;
                var magnitude = new byte[16];
                r.Read(magnitude, 0, length - 1);
                var value = new decimal(BitConverter.ToInt32(magnitude, 0), BitConverter.ToInt32(magnitude, 4), BitConverter.ToInt32(magnitude, 8), negative, scale);
                // Unlike SQL Server, which keeps decimal parameters exact, this stub passes them
                // on as doubles.
                return (double)value; // SQLite compares doubles numerically
            }
            default:
                throw new NotSupportedException("TDS parameter type 0x" + type.ToString("X2"));
        }
    }

    /// <summary>
    /// Runs a batch and writes its row sets and counts. Inside sp_executesql each statement ends
    /// with DONEINPROC and the call with DONEPROC, as SQL Server does; the client adds the counts up.
    /// </summary>
    void Respond(string sql, Dictionary<string, object> values, bool rpc)
    {
        byte statementDone = rpc ? (byte)0xFF : (byte)0xFD;
        foreach (Result result in database.Execute(sql, values))
        {
            if (result.Names != null)
            {
                WriteRows(result);
                Done(statementDone, 0x11, 0xC1, result.Rows.Count); // MORE | COUNT, SELECT
            }
            else
            {
                Done(statementDone, 0x11, 0xC3, result.Count);
            }
        }
        Done(rpc ? (byte)0xFE : (byte)0xFD, 0, 0, 0);
    }

    void TransactionRequest(byte[] message)
    {
        ushort request = BitConverter.ToUInt16(message, BitConverter.ToInt32(message, 0));
        if (request == 5)
        {
            database.Run("BEGIN IMMEDIATE", null);
            transactionId = Interlocked.Increment(ref lastTransactionId);
            EnvChange(8, b => { b.Write((byte)8); b.Write(transactionId); b.Write((byte)0); });
        }
        else if (request == 7 || request == 8)
        {
            database.Run(request == 7 ? "COMMIT" : "ROLLBACK", null);
            EnvChange(request == 7 ? (byte)9 : (byte)10, b => { b.Write((byte)0); b.Write((byte)8); b.Write(transactionId); });
        }
        else
        {
            // Only begin, commit and rollback are served. Any other transaction request, such as a
            // save point, fails here, where SQL Server would carry it out.
            throw new NotSupportedException("Transaction request " + request);
        }
        Done(0xFD, 0, 0, 0);
    }

    void WriteRows(Result result)
    {
        int count = result.Names.Length;
        var kinds = new Kind[count];
        w.Write((byte)0x81); // COLMETADATA
        w.Write((ushort)count);
        for (int i = 0; i < count; i++)
        {
            kinds[i] = KindOf(result.DeclaredTypes[i], result.Rows.Select(row => row[i]).Where(v => v != null).ToList());
            w.Write(0u); // user type
            w.Write((ushort)0x0001); // nullable
            switch (kinds[i])
            {
                case Kind.Text: w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Collation); break;
                case Kind.Int: w.Write(new byte[] { 0x26, 4 }); break;
                case Kind.BigInt: w.Write(new byte[] { 0x26, 8 }); break;
                case Kind.Float: w.Write(new byte[] { 0x6D, 8 }); break;
                case Kind.Decimal: w.Write(new byte[] { 0x6A, 17, 18, 2 }); break;
            }
            BVarChar(w, result.Names[i]);
        }
        foreach (object[] row in result.Rows)
        {
            w.Write((byte)0xD1); // ROW
            for (int i = 0; i < count; i++)
                WriteValue(kinds[i], row[i]);
        }
    }

    /// <summary>
    /// The TDS type of a column: from its declared type where SQLite knows one (decimal columns go
    /// out as decimal(18,2), the only decimal type the schema uses), else from the values.
    /// </summary>
    static Kind KindOf(string declared, List<object> values)
    {
        string type = declared.ToUpperInvariant();
        if (values.Any(v => v is string || v is byte[]) || type.Contains("CHAR") || type.Contains("TEXT"))
            return Kind.Text;
        if (type.Contains("DEC") || type.Contains("NUM"))
            return Kind.Decimal;
        if (values.Any(v => v is double) || type.Contains("REAL") || type.Contains("FLOA") || type.Contains("DOUB"))
            return Kind.Float;
        if (values.Count == 0 && !type.Contains("INT"))
            return Kind.Text;
        return type.Contains("BIGINT") || values.Any(v => (long)v < int.MinValue || (long)v > int.MaxValue) ? Kind.BigInt : Kind.Int;
    }

    void WriteValue(Kind kind, object value)
    {
        if (value == null)
        {
            if (kind == Kind.Text)
                w.Write((ushort)0xFFFF);
            else
                w.Write((byte)0);
            return;
        }
        switch (kind)
        {
            case Kind.Text:
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                w.Write((ushort)text.Length);
                w.Write(text);
                break;
            case Kind.Int:
                w.Write((byte)4);
                w.Write(Convert.ToInt32(value));
                break;
            case Kind.BigInt:
                w.Write((byte)8);
                w.Write(Convert.ToInt64(value));
                break;
            case Kind.Float:
                w.Write((byte)8);
                w.Write(Convert.ToDouble(value));
                break;
            case Kind.Decimal:
                // Every decimal value is rounded to two places, whatever scale its column
                // declares, where SQL Server sends each column's own precision and scale.
                decimal number = Math.Round(Convert.ToDecimal(value), 2);
                int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(number) * 100));
                w.Write((byte)17);
                w.Write((byte)(number < 0 ? 0 : 1));
                w.Write(bits[0]);
                w.Write(bits[1]);
                w.Write(bits[2]);
                w.Write(0);
                break;
        }
    }

    void Error(Exception e)
    {
        bool duplicate = e is SqliteException s && (s.SqliteExtendedErrorCode == 1555 || s.SqliteExtendedErrorCode == 2067);
        Console.Error.WriteLine(e.Message);
        Token(0xAA, b =>
        {
            // Only the SQLite errors marked duplicate get SQL Server's duplicate-key number 2627.
            // Every other failure is reported as error 50000 with severity 16, rather than the
            // specific number SQL Server would give it.
            b.Write(duplicate ? 2627 : 50000);
            b.Write((byte)1); // state
            b.Write((byte)16); // class
            b.Write((ushort)e.Message.Length);
            b.Write(Encoding.Unicode.GetBytes(e.Message));
            BVarChar(b, "SqlServer");
            BVarChar(b, "");
            b.Write(1); // line
        });
    }

    void Done(byte token, ushort status, ushort command, long count)
    {
        w.Write(token);
        w.Write(status);
        w.Write(command);
        w.Write(count);
    }

    void EnvChange(byte type, Action<BinaryWriter> values) => Token(0xE3, b => { b.Write(type); values(b); });

    /// <summary>Writes a token whose body is preceded by its 2-byte length.</summary>
    void Token(byte token, Action<BinaryWriter> body)
    {
        var buffer = new MemoryStream();
        body(new BinaryWriter(buffer));
        w.Write(token);
        w.Write((ushort)buffer.Length);
        w.Write(buffer.ToArray());
    }

    static void BVarChar(BinaryWriter b, string text)
    {
        b.Write((byte)text.Length);
        b.Write(Encoding.Unicode.GetBytes(text));
    }
}
