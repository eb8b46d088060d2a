using System.Collections.Generic;

/// <summary>
/// Knows every live XMonoObject, so updates can be paused and resumed for all of them at once.
/// </summary>
public class XMonoObjectManager : XSingleton<XMonoObjectManager>
{
    private List<XMonoObject> monoObjectList = new List<XMonoObject>();

    public void Add(XMonoObject monoObject)
    {
        this.monoObjectList.Add(monoObject);
    }

    public void Remove(XMonoObject monoObject)
    {
        this.monoObjectList.Remove(monoObject);
    }

    public void UpdateValid(bool valid)
    {
        foreach (XMonoObject monoObject in this.monoObjectList)
        {
            monoObject.UpdateValid(valid);
        }
    }
}
