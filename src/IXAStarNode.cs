/*
 * A graph node; XAStar explores each node's LinkedNodeList as its neighbours.
 */
using System.Collections.Generic;

public interface IXAStarNode
{
    List<IXAStarNode> LinkedNodeList();
}
