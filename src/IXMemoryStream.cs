/// <summary>
/// An object that writes itself to an XMemoryStream and reads itself back in the same order.
/// </summary>
public interface IXMemoryStream
{
    void WriteTo(XMemoryStream memoryStream);
    void ReadFrom(XMemoryStream memoryStream);
}
