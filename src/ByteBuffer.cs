using System.IO;
using System.Text;

/// <summary>
/// A LAN message's bytes. A string is written as its UTF-8 length (ushort, little-endian) and its
/// bytes. A received frame is read from its start: ReadShort reads the length that
/// LANNetworkManage.WriteMessage puts before the payload, then ReadString the string.
/// </summary>
public class ByteBuffer
{
    private readonly MemoryStream stream;
    private readonly BinaryWriter writer;
    private readonly BinaryReader reader;

    public ByteBuffer()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

    public ByteBuffer(byte[] data)
    {
        stream = new MemoryStream(data);
        reader = new BinaryReader(stream);
    }

    public void WriteString(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        writer.Write((ushort)bytes.Length);
        writer.Write(bytes);
    }

    public ushort ReadShort()
    {
        return reader.ReadUInt16();
    }

    public string ReadString()
    {
        return Encoding.UTF8.GetString(reader.ReadBytes(ReadShort()));
    }

    public byte[] ToBytes()
    {
        writer.Flush();
        return stream.ToArray();
    }
}
