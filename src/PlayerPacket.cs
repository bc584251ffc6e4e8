using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class PlayerPacket
{
    private const int PROTOCAL_KIND_MAX = 255;
    private const int PROTOCAL_SUBKIND_MAX = 255;
    /// <summary>
    /// Marker placed at the front of every frame by EncodeProtocol and compared byte by byte in
    /// GetPacketLength; its length plus 4 for the length field gives the 6-byte header.
    /// </summary>
    private readonly byte[] _headerID = Encoding.Unicode.GetBytes("字"); //為什麼要用兩個byte存？為了對齊，最下面EncodeProtocol裡return數值時要傳回4的倍數
    /// <summary>
    /// Scratch buffer for the fixed-size Decode methods; each call overwrites its start, so the
    /// value is converted before the next call.
    /// </summary>
    private byte[] _decodeBuffer = new byte[8192];
    /// <summary>
    /// Scratch buffer for the Encode methods, also borrowed by ExtractBuffer(MemoryStream,
    /// MemoryStream), which caps each move there at 8192 bytes.
    /// </summary>
    private byte[] _encodeBuffer = new byte[8192];

    /// <summary>
    /// Collects the current outgoing payload; EncodeProtocol inserts the header into this same
    /// stream and returns it.
    /// </summary>
    private MemoryStream _encodeStream = new MemoryStream();
    /// <summary>
    /// The message being dispatched; every Decode method reads from and removes bytes at its front.
    /// </summary>
    private MemoryStream _decodeStream = new MemoryStream();
    /// <summary>
    /// Indexed [main kind, sub kind], so each index runs from 0 to 254.
    /// </summary>
    private ProtocolCallback[,] _handleProtocalCallbacks = new ProtocolCallback[PROTOCAL_KIND_MAX, PROTOCAL_SUBKIND_MAX];
    /// <summary>
    /// Complete frames waiting for dispatch, filled by DecodeProtocol and drained by PopMessage,
    /// each under a lock on the queue itself.
    /// </summary>
    private Queue<MemoryStream> _protocolQueue = new Queue<MemoryStream>();


#pragma warning disable 0414
    /// <summary>
    /// Holds a frame's header or body while DecodeProtocol and GetPacketLength slice it; its 1 MiB
    /// size is also the largest frame length GetPacketLength accepts.
    /// </summary>
    private byte[] _receiveBuffer = new byte[1024 * 1024];
#pragma warning restore 0414

    /// <summary>
    /// Callbacks take no arguments; they read the message with the Decode methods, which work on
    /// the _decodeStream set by HandleAllProtocals.
    /// </summary>
    public delegate void ProtocolCallback();

    // 協定擷取區

    public void AddProtocolCallback(int iKind1, int iKind2, ProtocolCallback iEvt) 
        => _handleProtocalCallbacks[iKind1, iKind2] ??= iEvt;

    /// <summary>
    /// Removes every registration, which is also the only way to replace a pair's callback, since
    /// AddProtocolCallback uses ??= and keeps the first one.
    /// </summary>
    public void ClearProtocolEvent() 
        => Array.Clear(_handleProtocalCallbacks, 0, _handleProtocalCallbacks.Length);


    /// <summary>
    /// A kind pair with no registered callback is only logged, and its message is dropped.
    /// </summary>
    private void HandleProtocal(int iMainKind, int iSubKind, MemoryStream Message) 
    {
        if (_handleProtocalCallbacks[iMainKind, iSubKind] != null)
        {
            _handleProtocalCallbacks[iMainKind, iSubKind]();
            return;
        }

        Debug.LogError($"沒有設定協定接口 Protocol_{iMainKind}_{iSubKind}()");
    }

    //接收到網路封包時呼叫
    public void HandleAllProtocals()
    {
        // Each popped stream becomes _decodeStream before the kind bytes are read, so the callback
        // continues right after them; once the queue is empty, _decodeStream is left null.
        while ((_decodeStream = PopMessage()) != null)
        {
            // The first two bytes of every queued frame are the main and sub kind that
            // EncodeProtocol wrote.
            byte iMainKind = DecodeUInt8();
            byte iSubKind = DecodeUInt8();

            // An exception in one callback is logged, and the loop goes on to the next message.
            try
            {
                HandleProtocal(iMainKind, iSubKind, _decodeStream);
            }
            catch (Exception ex) { Debug.LogError($"{ex.Message}\n{ex.StackTrace}"); }
        }
    }

    /// <summary>
    /// Drops frames received but not yet dispatched, under the same lock as DecodeProtocol and
    /// PopMessage.
    /// </summary>
    public void Clear() { lock (_protocolQueue) _protocolQueue.Clear(); } //清除Protocal Queue

    //取出一筆資料
    public MemoryStream PopMessage()
    {
        // The socket's receive callback fills the queue on another thread.
        lock (_protocolQueue)
        {
            // Null on an empty queue is what ends the loop in HandleAllProtocals.
            if (_protocolQueue.Count < 1) { return null; }
            return _protocolQueue.Dequeue();
        }
    }

    // 封包解密區

    public void DecodeBytes(MemoryStream Message, ref byte[] buf) => ExtractBuffer(Message, buf, buf.Length);

    /// <summary>
    /// Every Decode method checks the remaining length first. When too few bytes remain, it returns
    /// a default (false, 0 or empty) without consuming anything. Otherwise ExtractBuffer removes
    /// the bytes from the front of the stream, so Length is always the unread remainder.
    /// </summary>
    public bool DecodeBoolean()
    {
        if (_decodeStream.Length < 1) { return false; }
        ExtractBuffer(_decodeStream, _decodeBuffer, 1);
        return (_decodeBuffer[0] > 0);
    }

    public sbyte DecodeInt8()
    {
        if (_decodeStream.Length < 1) { return (sbyte.MinValue); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 1);
        // The stored byte is shifted down by 127, so 200 decodes to 73 and 0 to -127; an empty
        // stream gives sbyte.MinValue, -128.
        return ((sbyte)(_decodeBuffer[0] - 127));
    }

    public byte DecodeUInt8()
    {
        if (_decodeStream.Length < 1) { return (0); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 1);
        return (_decodeBuffer[0]);
    }

    public ushort DecodeUInt16()
    {
        if (_decodeStream.Length < 2) { return (0); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 2);
        // BitConverter reads in the platform's byte order, the same order the Encode methods write
        // with BitConverter.GetBytes.
        return (BitConverter.ToUInt16(_decodeBuffer, 0));
    }

    public uint DecodeUInt32()
    {
        if (_decodeStream.Length < 4) { return (0); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 4);
        return (BitConverter.ToUInt32(_decodeBuffer, 0));
    }

    public Int16 DecodeInt16()
    {
        if (_decodeStream.Length < 2) { return (0); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 2);
        return (BitConverter.ToInt16(_decodeBuffer, 0));
    }

    public int DecodeInt32()
    {
        if (_decodeStream.Length < 4) { return (0); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 4);
        return (BitConverter.ToInt32(_decodeBuffer, 0));
    }

    public ulong DecodeUInt64()
    {
        if (_decodeStream.Length < 8) { return (0); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 8);
        return (BitConverter.ToUInt64(_decodeBuffer, 0));
    }

    public Int64 DecodeInt64()
    {
        if (_decodeStream.Length < 8) { return (0); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 8);
        return (BitConverter.ToInt64(_decodeBuffer, 0));
    }

    public float DecodeFloat()
    {
        if (_decodeStream.Length < 4) { return (0); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 4);
        return (BitConverter.ToSingle(_decodeBuffer, 0));
    }

    public double DecodeDouble()
    {
        if (_decodeStream.Length < 8) { return (0); }
        ExtractBuffer(_decodeStream, _decodeBuffer, 8);
        return (BitConverter.ToDouble(_decodeBuffer, 0));
    }

    public string DecodeString()
    {
        // The layout is a 4-byte character count followed by that many UTF-16 code units, as
        // EncodeString writes it.
        if (_decodeStream.Length < 4) { return (string.Empty); }
        uint iStringLength = DecodeUInt32();

        // The count is checked against the remaining bytes before it is doubled; a count of zero
        // returns empty after the 4 length bytes are already consumed.
        if ((iStringLength == 0) || (_decodeStream.Length < iStringLength))
        {
            return (string.Empty);
        }

        // The count is in characters at 2 bytes each, so 5 characters read 10 bytes.
        iStringLength *= 2;
        // Strings of up to 4096 characters reuse the 8192-byte scratch buffer; longer ones get a
        // new array.
        byte[] stringBuffer = (iStringLength <= (uint)_decodeBuffer.Length) ? _decodeBuffer : new byte[iStringLength];
        ExtractBuffer(_decodeStream, stringBuffer, (int)iStringLength);
        // Leading and trailing NUL characters are trimmed, which removes zero padding.
        return (Encoding.Unicode.GetString(stringBuffer, 0, (int)iStringLength)).Trim('\0');
    }

    /// <summary>
    /// Boxes data so reflection can set the fields of a struct on the box, then unboxes the filled
    /// copy back into the ref; returns false if decoding stopped part-way.
    /// </summary>
    public bool DecodeType<T>(ref T data)
    {
        object boxed = data;
        bool result = DecodeObject(ref boxed);
        data = (T)boxed;
        return result;
    }

    /// <summary>
    /// Returns true after decoding a field whose type exactly matches a supported primitive,
    /// fixed-size string or primitive array. Returns false for any other type, for a null obj or on
    /// an exception, so the caller can treat the field as an array or nested object.
    /// </summary>
    private bool DecodeField(ref object obj, FieldInfo Info)
    {
        try
        {
            if (obj == null) { return false; }

            if (Info.FieldType == typeof(byte))
            {
                Info.SetValue(obj, DecodeUInt8()); return true;
            }
            
            if (Info.FieldType == typeof(bool))
            {
                Info.SetValue(obj, DecodeBoolean()); return true;
            }
            
            if (Info.FieldType == typeof(sbyte))
            {
                Info.SetValue(obj, DecodeInt8()); return true;
            }

            if (Info.FieldType == typeof(ushort))
            {
                Info.SetValue(obj, DecodeUInt16()); return true;
            }

            if (Info.FieldType == typeof(short))
            {
                Info.SetValue(obj, DecodeInt16()); return true;
            }

            if (Info.FieldType == typeof(uint))
            {
                Info.SetValue(obj, DecodeUInt32()); return true;
            }

            if (Info.FieldType == typeof(int))
            {
                Info.SetValue(obj, DecodeInt32()); return true;
            }

            if (Info.FieldType == typeof(float))
            {
                Info.SetValue(obj, DecodeFloat()); return true;
            }

            if (Info.FieldType == typeof(double))
            {
                Info.SetValue(obj, DecodeDouble()); return true;
            }

            if (Info.FieldType == typeof(ulong))
            {
                Info.SetValue(obj, DecodeUInt64()); return true;
            }

            if (Info.FieldType == typeof(long))
            {
                Info.SetValue(obj, DecodeInt64()); return true;
            }

            if (Info.FieldType == typeof(string))
            {
                var iStringLength = 0;
                // The length comes from the first custom attribute, cast to MarshalAsAttribute,
                // and SizeConst counts characters, so SizeConst 16 reads 32 bytes; a field with no
                // attributes reads nothing and gets an empty string.
                var ObjAttributes = Info.GetCustomAttributes(false);
                if (ObjAttributes.Length > 0)
                    iStringLength = ((MarshalAsAttribute)ObjAttributes[0]).SizeConst;
                iStringLength *= 2;
                ExtractBuffer(_decodeStream, _decodeBuffer, iStringLength);
                Info.SetValue(obj, Encoding.Unicode.GetString(_decodeBuffer, 0, iStringLength));
                return true;
            }

            if (Info.FieldType == typeof(byte[]))
            {
                // Arrays are filled in place and take their length from the array already in the
                // field, so the object must hold arrays of the right size before decoding.
                var field = (byte[])Info.GetValue(obj);
                for (var i = 0; i < field.Length; i++)
                {
                    field[i] = DecodeUInt8();
                }

                Info.SetValue(obj, field);
                return true;
            }

            if (Info.FieldType == typeof(bool[]))
            {
                var field = (bool[])Info.GetValue(obj);
                for (var i = 0; i < field.Length; i++)
                {
                    field[i] = DecodeBoolean();
                }

                Info.SetValue(obj, field);
                return true;
            }

            if (Info.FieldType == typeof(ushort[]))
            {
                var field = (ushort[])Info.GetValue(obj);
                for (var i = 0; i < field.Length; i++)
                {
                    field[i] = DecodeUInt16();
                }

                Info.SetValue(obj, field);
                return true;
            }

            if (Info.FieldType == typeof(short[]))
            {
                var field = (short[])Info.GetValue(obj);
                for (var i = 0; i < field.Length; i++)
                {
                    field[i] = DecodeInt16();
                }

                Info.SetValue(obj, field);
                return true;
            }

            if (Info.FieldType == typeof(uint[]))
            {
                var field = (uint[])Info.GetValue(obj);
                for (var i = 0; i < field.Length; i++)
                {
                    field[i] = DecodeUInt32();
                }

                Info.SetValue(obj, field);
                return true;
            }

            if (Info.FieldType == typeof(int[]))
            {
                var field = (int[])Info.GetValue(obj);
                for (var i = 0; i < field.Length; i++)
                {
                    field[i] = DecodeInt32();
                }

                Info.SetValue(obj, field);
                return true;
            }

            return false;
        }
        catch { return false; }
    }
    // 封包加密區

    public void EncodeBuffer(byte[] buffer) =>  EncodeBuffer(buffer, buffer.Length);

    /// <summary>
    /// XORs the first size bytes in place with one fixed key; a null buffer is ignored and a size
    /// larger than the buffer throws. Applying the same XOR twice restores the input, so
    /// DecodeBuffer undoes it.
    /// </summary>
    public void EncodeBuffer(byte[] buffer, int size)
    {
        if (buffer == null) { return; }

        if (buffer.Length < size) { throw (new IndexOutOfRangeException()); }

        var key = (byte)0x6f;
        for (var i = 0; i < size; i++)
        {
            buffer[i] ^= key;
        }
    }

    /// <summary>
    /// Same transform as EncodeBuffer; DecodeProtocol applies it to each received chunk before
    /// framing.
    /// </summary>
    public void DecodeBuffer(byte[] buffer, int size)
    {
        if (buffer == null) { return; }

        if (buffer.Length < size) { throw (new IndexOutOfRangeException()); }

        var key = (byte)0x6f;
        for (var i = 0; i < size; i++)
        {
            buffer[i] ^= key;
        }
    }

    public void EncodeInt8(sbyte value)
    {
        var length = 1;
        // GetBytes of a short yields two bytes and only the first is copied, which on a
        // little-endian platform is the low byte of the value.
        Array.Copy(BitConverter.GetBytes((short)value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeUInt8(byte value)
    {
        var length = 1;
        Array.Copy(BitConverter.GetBytes((short)value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeInt16(short value)
    {
        var length = 2;
        Array.Copy(BitConverter.GetBytes(value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeUInt16(ushort value)
    {
        var length = 2;
        Array.Copy(BitConverter.GetBytes(value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeUInt32(uint value)
    {
        var length = sizeof(uint);
        Array.Copy(BitConverter.GetBytes(value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeInt32(int value)
    {
        var length = sizeof(int);
        Array.Copy(BitConverter.GetBytes(value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeUInt64(ulong value)
    {
        var length = sizeof(ulong);
        Array.Copy(BitConverter.GetBytes(value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeInt64(Int64 value)
    {
        var length = sizeof(Int64);
        Array.Copy(BitConverter.GetBytes(value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeFloat(float value)
    {
        var length = sizeof(float);
        Array.Copy(BitConverter.GetBytes(value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeDouble(double value)
    {
        var length = sizeof(double);
        Array.Copy(BitConverter.GetBytes(value), 0, _encodeBuffer, 0, length);
        EncodeBuffer(_encodeBuffer, length);
        _encodeStream.Write(_encodeBuffer, 0, length);
    }

    public void EncodeString(string value)
    {
        // Writes the character count as an Int32, then the UTF-16 little-endian bytes XORed in
        // place, matching DecodeString; a null value throws in GetBytes.
        var encode = new UnicodeEncoding();    // UnicodeEncoding convert chars to bytes
        var bytes = encode.GetBytes(value);
        var length = bytes.Length;
        EncodeInt32(value.Length);
        EncodeBuffer(bytes, length);
        _encodeStream.Write(bytes, 0, length);
    }

    /// <summary>
    /// Mirrors DecodeField but matches on Type.Name (for example "Byte[]" for byte[]) and appends
    /// the XORed value to _encodeStream. Returns false for unsupported types or on an exception, so
    /// EncodeType recurses into them.
    /// </summary>
    private bool EncodeField(object obj, FieldInfo Info)//Reflection用來修改欄位上的數值用
    {
        try
        {
            if (Info.FieldType.Name.Equals("Byte"))
            {
                EncodeUInt8((byte)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("Boolean"))
            {
                // A bool is written as one byte, 1 or 0, which DecodeBoolean reads back as true
                // for any nonzero byte.
                EncodeUInt8((bool)Info.GetValue(obj) ? (byte)1 : (byte)0);
                return true;
            }

            if (Info.FieldType.Name.Equals("SByte"))
            {
                EncodeInt8((sbyte)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("UInt16"))
            {
                EncodeUInt16((ushort)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("Int16"))
            {
                EncodeInt16((short)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("UInt32"))
            {
                EncodeUInt32((uint)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("Int32"))
            {
                EncodeInt32((int)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("Single"))
            {
                EncodeFloat((float)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("Double"))
            {
                EncodeDouble((double)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("UInt64"))
            {
                EncodeUInt64((ulong)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("Int64"))
            {
                EncodeInt64((long)Info.GetValue(obj));
                return true;
            }

            if (Info.FieldType.Name.Equals("String"))
            {
                // Fixed size, as DecodeField reads it: SizeConst chars of UTF-16, padded with zeros.
                var ObjAttributes = Info.GetCustomAttributes(false);
                // SizeConst 16 gives a 32-byte field, and a 20-character value is cut to its first
                // 16 characters; a field with no custom attributes writes zero bytes.
                var iStringLength = (ObjAttributes.Length > 0) ? ((MarshalAsAttribute)ObjAttributes[0]).SizeConst * 2 : 0;
                var bytes = new byte[iStringLength];
                var value = (string)Info.GetValue(obj) ?? string.Empty;
                Encoding.Unicode.GetBytes(value, 0, Math.Min(value.Length, iStringLength / 2), bytes, 0);
                EncodeBuffer(bytes, iStringLength);
                _encodeStream.Write(bytes, 0, iStringLength);
                return true;
            }

            // Arrays are written element by element with no length prefix, so the reader's
            // preallocated array must have the same length.
            if (Info.FieldType.Name.Equals("Byte[]"))
            {
                byte[] ByteArray = (byte[])Info.GetValue(obj);
                foreach (byte Value in ByteArray)
                {
                    EncodeUInt8(Value);
                }

                return true;
            }

            if (Info.FieldType.Name.Equals("Boolean[]"))
            {
                bool[] BooleanArray = (bool[])Info.GetValue(obj);
                foreach (bool b in BooleanArray)
                {
                    byte Value = 0;
                    if (b) Value = 1;
                    EncodeUInt8(Value);
                }

                return true;
            }

            if (Info.FieldType.Name.Equals("UInt16[]"))
            {
                ushort[] ushortArray = (ushort[])Info.GetValue(obj);
                foreach (ushort Value in ushortArray)
                {
                    EncodeUInt16(Value);
                }

                return true;
            }

            if (Info.FieldType.Name.Equals("UInt32[]"))
            {
                uint[] uintArray = (uint[])Info.GetValue(obj);
                foreach (uint Value in uintArray)
                {
                    EncodeUInt32(Value);
                }

                return true;
            }

            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Decodes an array of composite elements. Each non-null element's public fields are decoded in
    /// order, recursing into nested arrays and objects. Each element is then stored back with
    /// SetValue, because GetValue returns a boxed copy of a struct element.
    /// </summary>
    private Array DecodeArray(object obj, FieldInfo info)
    {
        var array = (Array)info.GetValue(obj);
        for (int i = 0; i < array.Length; i++)
        {
            var member = array.GetValue(i);
            if (member == null)
                continue;

            FieldInfo[] fields = member.GetType().GetFields();

            for (int j = 0; j < fields.Length; j++)
            {
                if (!DecodeField(ref member, fields[j]))
                {
                    if (fields[j].FieldType.IsArray == true)
                    {
                        var ArrayObj = DecodeArray(member, fields[j]);
                        fields[j].SetValue(member, ArrayObj);
                        continue;
                    }

                    var value = fields[j].GetValue(member);
                    DecodeObject(ref value);
                    fields[j].SetValue(member, value);
                }
            }
            array.SetValue(member, i);
        }

        return array;
    }
    /// <summary>
    /// Walks obj's public fields in the order GetFields returns them, which must match the order
    /// EncodeType wrote them. Fields that DecodeField rejects are decoded as arrays or nested
    /// objects, and null nested objects are skipped. The first exception is logged and ends
    /// decoding with false.
    /// </summary>
    private bool DecodeObject(ref object obj)
    {
        if (obj == null) { return false; }

        FieldInfo[] fields = obj.GetType().GetFields();

        for (int i = 0; i < fields.Length; i++)
        {
            try
            {
                if (!DecodeField(ref obj, fields[i]))
                {
                    if (fields[i] == null) { continue; }

                    if (fields[i].FieldType.IsArray == true)
                    {
                        var array = DecodeArray(obj, fields[i]);
                        if (array != null) { continue; }
                        fields[i].SetValue(obj, array);
                    }
                    else
                    {
                        var value = fields[i].GetValue(obj);
                        if (value == null) { continue; }
                        DecodeObject(ref value);
                        // SetValue is needed because a nested struct comes back boxed; without it
                        // the decoded copy would be lost.
                        fields[i].SetValue(obj, value);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Writes obj's public fields in GetFields order and recurses into types that EncodeField
    /// rejects; a null object writes nothing. An exception logs the field name and stops writing
    /// the remaining fields.
    /// </summary>
    public void EncodeType(object obj)
    {
        if (obj == null) { return; }

        FieldInfo[] fields = obj.GetType().GetFields();

        for (int i = 0; i < fields.Length; i++)
        {
            try
            {
                if (!EncodeField(obj, fields[i]))
                {
                    var member = fields[i].GetValue(obj);
                    EncodeType(member);
                }
            }
            catch
            {
                Debug.Log($"{fields[i].Name} GetTypeString error");
                break;
            }
        }
    }

    // 封包緩衝資料相關

    public int ExtractBuffer(MemoryStream sourceStream, MemoryStream outputStream)
    {
        // Moves up to 8192 bytes from the front of sourceStream to the end of outputStream, using
        // _encodeBuffer as the carrier, and returns the count moved.
        int Length = ExtractBuffer(sourceStream, _encodeBuffer, _encodeBuffer.Length);
        outputStream.Write(_encodeBuffer, 0, Length);
        return Length;
    }

    /// <summary>
    /// Reads length bytes from the start of the stream regardless of Position, then rewrites the
    /// stream to hold only the unread rest, so the stream works as a queue consumed from the front.
    /// Returns the bytes read, or -1 when length is zero or less. Example: a 10-byte stream and
    /// length 4 return 4 and leave the last 6 bytes at offset 0.
    /// </summary>
    public int ExtractBuffer(MemoryStream stream, byte[] Data, int length)
    {
        if (length <= 0) { return -1; }

        stream.Seek(0, SeekOrigin.Begin);

        int realReadSize = stream.Read(Data, 0, length);
        int leaveSize = (int)stream.Length - realReadSize;
        if (leaveSize == 0)
        {
            stream.Seek(0, SeekOrigin.Begin);
            stream.SetLength(0);
        }
        else
        {
            byte[] newBuffer = new byte[leaveSize];
            // GetBuffer exposes the stream's own array, so the rest must be copied out before
            // SetLength and Write reuse that array.
            Array.Copy(stream.GetBuffer(), realReadSize, newBuffer, 0, newBuffer.Length);
            stream.Seek(0, SeekOrigin.Begin);
            stream.SetLength(0); //把Position變成0
            stream.Write(newBuffer, 0, newBuffer.Length);
        }

        return realReadSize;
    }

    public void InsertBuffer(MemoryStream stream, uint offset, byte[] Data) 
        => InsertBuffer(stream, offset, Data, Data.Length);
        

    /// <summary>
    /// Saves the tail from offset, truncates there, writes data and appends the tail, so inserting
    /// [X Y] at 0 into [A B C] gives [X Y A B C]; Position ends at the end of the stream.
    /// </summary>
    public void InsertBuffer(MemoryStream stream, uint offset, byte[] data, int length)
    {
        byte[] tempBuffer = null;
        if ((offset >= 0) && (offset < (uint)stream.Length))
        {
            tempBuffer = new byte[stream.Length - offset];
            stream.Position = offset;
            stream.Read(tempBuffer, 0, tempBuffer.Length);
        }

        stream.Position = offset;
        stream.SetLength(offset);
        stream.Write(data, 0, length); //把要插入的資料插進去

        if (tempBuffer != null) { stream.Write(tempBuffer, 0, tempBuffer.Length); } //把後面的接回去
    }

    public void ClearEncodeBuffer() =>  _encodeStream.SetLength(0);

    /// <summary>
    /// Runs once per received chunk: it un-XORs the chunk in place, appends it to receiveStream and
    /// queues every complete frame body found; bytes of an unfinished frame stay in receiveStream
    /// for the next chunk.
    /// </summary>
    public void DecodeProtocol(MemoryStream receiveStream, byte[] data, int dataCount)
    {
        DecodeBuffer(data, dataCount);

        receiveStream.Write(data, 0, dataCount);
        int packetLength;
        while ((packetLength = GetPacketLength(receiveStream)) > 0)
        {
            ExtractBuffer(receiveStream, _receiveBuffer, packetLength);
            // Each frame gets its own stream rewound to 0, so HandleAllProtocals reads it apart
            // from later data.
            var protocolStream = new MemoryStream();
            protocolStream.Write(_receiveBuffer, 0, packetLength);
            protocolStream.Seek(0, 0);
            lock (_protocolQueue) _protocolQueue.Enqueue(protocolStream);
        }
    }

    /// <summary>
    /// Consumes the 6-byte header at the front of receiveStream and returns the body length, or -1
    /// when no complete frame is ready. Example: a header carrying length 6 followed by 6 body
    /// bytes returns 6 and leaves only the body at the front.
    /// </summary>
    private int GetPacketLength(MemoryStream receiveStream)
    {
        // Two marker bytes plus a 4-byte length.
        int iPacketHeaderLength = _headerID.Length + 4;

        if (receiveStream.Length < iPacketHeaderLength) { return -1; }

        // The header is consumed here and is put back at the front only when the body has not
        // fully arrived.
        ExtractBuffer(receiveStream, _receiveBuffer, iPacketHeaderLength);

        int packetLength = int.MaxValue;
        for (var i = 0; i < _headerID.Length; i++)
        {
            if (_receiveBuffer[i] != _headerID[i])
            {
                return -1;
            }
        }

        try
        {
            // The length starts right after the two marker bytes and counts the kind bytes plus
            // the payload, not the header.
            packetLength = (int)(BitConverter.ToUInt32(_receiveBuffer, 2));
        }
        catch
        {
            receiveStream.Write(_receiveBuffer, 0, iPacketHeaderLength);
            return -1;
        }

        if ((packetLength < 0) || (packetLength > _receiveBuffer.Length))
        {
            return -1;
        }

        // For a partial body, the header is reinserted at the front so the same frame is parsed
        // again once more data arrives.
        if (receiveStream.Length < packetLength)
        {
            InsertBuffer(receiveStream, 0, _receiveBuffer, iPacketHeaderLength);
            return -1;
        }

        return packetLength;
    }

    /// <summary>
    /// Builds the frame around the payload already in _encodeStream by inserting at offset 0 in
    /// reverse order, giving marker, length, main kind, sub kind, payload, each part XORed.
    /// Example: a 4-byte payload becomes 6 bytes after the kinds, so len is 6 and the frame is 12
    /// bytes.
    /// </summary>
    public MemoryStream EncodeProtocol(byte protocolID, byte protocolSubID)
    {
        #region 封包包頭是　四個byte｛ 固定封包ＩＤ、　封包ＩＤ、　封包總長度相關　｝

        byte[] msgKind = { protocolID, protocolSubID };
        EncodeBuffer(msgKind);

        InsertBuffer(_encodeStream, 0, msgKind);

        //len是封包總長度
        var len = (int)_encodeStream.Length;
        // len is measured after the kind bytes are inserted but before the length field and
        // marker, which is exactly the body size GetPacketLength extracts.
        var temp = BitConverter.GetBytes(len);
        EncodeBuffer(temp);

        InsertBuffer(_encodeStream, 0, temp);

        temp = new byte[_headerID.Length];
        Array.Copy(_headerID, 0, temp, 0, temp.Length);
        EncodeBuffer(temp);

        InsertBuffer(_encodeStream, 0, temp);

        #endregion

        // Returns _encodeStream itself, so the caller must move its bytes out before
        // ClearEncodeBuffer empties it.
        return _encodeStream;
    }

}
