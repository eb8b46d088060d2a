using System.Collections.Generic;

/// <summary>
/// The nodes of a path from the start to the destination, both included.
/// </summary>
public class XAStarPath
{
    public List<IXAStarNode> nodeList;

    public XAStarPath(List<IXAStarNode> nodeList)
    {
        this.nodeList = nodeList;
    }

    public List<T> GetPathList<T>() where T : IXAStarNode
    {
        List<T> result = new List<T>();
        foreach (IXAStarNode node in this.nodeList)
        {
            result.Add((T)node);
        }
        return result;
    }
}
