/*
 * Receives a path search's outcome: the tile list found, or its failure.
 */
using System.Collections.Generic;

public interface IBattleUnitPathFinder
{
    void FindPathFinished(List<TileController> pathList);
    void FindPathFailed();
}
