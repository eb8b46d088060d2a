using System.Collections.Generic;

/// <summary>
/// Ascending float order that never calls two keys equal, so a SortedList keeps equal scores side
/// by side instead of throwing.
/// </summary>
public class XComparerFloat : IComparer<float>
{
    public int Compare(float x, float y)
    {
        return x < y ? -1 : 1;
    }
}
