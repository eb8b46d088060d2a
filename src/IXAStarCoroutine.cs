/*
 * IXAStar rules plus result callbacks; XAStarCoroutine sends FindPathFinished a frame later, null
 * without path.
 */
using System.Collections.Generic;

public interface IXAStarCoroutine : IXAStar
{
    void FindPathFinished(XAStarPath path);
    void FindNodeListMovePossibleFinished(List<IXAStarNode> nodeList);
}
