/*
 * The writer and reader share one MemoryStream and so one position: after writing, set Position
 * back before reading, or the reader starts at the end. Reads must come in the same order and
 * types as the writes, and each IXMemoryStream object writes and reads its own fields through
 * WriteTo and ReadFrom with this stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Binary stream of little-endian values: a string is its UTF-8 byte count and bytes, a list is its
/// count and then its items.
/// </summary>
public class XMemoryStream
{
    private MemoryStream stream = new MemoryStream();
    private BinaryWriter writer;
    private BinaryReader reader;

    public XMemoryStream()
    {
        this.writer = new BinaryWriter(this.stream, Encoding.UTF8);
        this.reader = new BinaryReader(this.stream, Encoding.UTF8);
    }

    public long Position
    {
        get { return this.stream.Position; }
        set { this.stream.Position = value; }
    }

    public byte[] ToArray()
    {
        return this.stream.ToArray();
    }

    public void Write(int value) { this.writer.Write(value); }
    public void Write(float value) { this.writer.Write(value); }
    public void Write(bool value) { this.writer.Write(value); }

    /// <summary>
    /// Raw bytes, no count.
    /// </summary>
    public void Write(byte[] value) { this.writer.Write(value); }

    public void Write(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        // The count is in bytes, not characters: "é" is one char but two UTF-8 bytes, so 2 is
        // written.
        Write(bytes.Length);
        Write(bytes);
    }

    public void Write(IXMemoryStream value)
    {
        value.WriteTo(this);
    }

    public void Write<T>(List<T> list) where T : IXMemoryStream
    {
        Write(list.Count);
        foreach (T item in list)
        {
            item.WriteTo(this);
        }
    }

    public void Write(List<int> list)
    {
        Write(list.Count);
        foreach (int item in list)
        {
            Write(item);
        }
    }

    public int ReadInt() { return this.reader.ReadInt32(); }
    public float ReadFloat() { return this.reader.ReadSingle(); }
    public bool ReadBool() { return this.reader.ReadBoolean(); }

    public string ReadString()
    {
        int count = ReadInt();
        // If the stream ends early, ReadBytes returns only the bytes left and a shorter string is
        // decoded.
        return Encoding.UTF8.GetString(this.reader.ReadBytes(count));
    }

    public T ReadIXMemoryStreamInterface<T>() where T : IXMemoryStream, new()
    {
        T result = new T();
        result.ReadFrom(this);
        return result;
    }

    /// <summary>
    /// Reads the count, then each item into the list's existing item at that index.
    /// </summary>
    public void ReadIXMemoryStreamInterfaceList<T>(List<T> list) where T : IXMemoryStream
    {
        // No items are created: list must already hold at least count items, each filled in place;
        // a shorter list throws ArgumentOutOfRangeException at the first missing index.
        int count = ReadInt();
        for (int i = 0; i < count; i++)
        {
            list[i].ReadFrom(this);
        }
    }

    public List<int> ReadIntList()
    {
        List<int> result = new List<int>();
        // A count of zero or below gives an empty list.
        for (int count = ReadInt(); count > 0; count--)
        {
            result.Add(ReadInt());
        }
        return result;
    }
}
