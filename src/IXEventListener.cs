/// <summary>
/// Marks an object that an XMonoObject can hold as an event listener.
/// </summary>
public interface IXEventListener
{
}
