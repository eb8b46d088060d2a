using System.Collections.Generic;

/// <summary>
/// Cheapest-cost searches over IXAStarNode graphs, with the rules of an IXAStar.
/// </summary>
public class XAStar : XSingletonMonoObject<XAStar>
{
    /// <summary>
    /// Every node other than the start whose cheapest cost from the start is within the budget.
    /// </summary>
    public List<T> FindNodeListMovePossible<T>(IXAStar finder, IXAStarNode start, float budget) where T : IXAStarNode
    {
        List<T> result = new List<T>();
        foreach (KeyValuePair<IXAStarNode, float> item in Search(finder, start, null, budget).costDictionary)
        {
            if (item.Key != start)
                result.Add((T)item.Key);
        }
        return result;
    }

    /// <summary>
    /// The cheapest path from start to destination, or null when there is none.
    /// </summary>
    public XAStarPath FindPath(IXAStar finder, IXAStarNode start, IXAStarNode destination)
    {
        SearchResult search = Search(finder, start, destination, float.MaxValue);
        if (search.costDictionary.ContainsKey(destination) == false)
            return null;

        List<IXAStarNode> nodeList = new List<IXAStarNode>();
        for (IXAStarNode node = destination; node != null; node = search.previousDictionary[node])
        {
            nodeList.Insert(0, node);
        }
        return new XAStarPath(nodeList);
    }

    private class SearchResult
    {
        public Dictionary<IXAStarNode, float> costDictionary = new Dictionary<IXAStarNode, float>();
        public Dictionary<IXAStarNode, IXAStarNode> previousDictionary = new Dictionary<IXAStarNode, IXAStarNode>();
    }

    /// <summary>
    /// Expands the open node with the lowest cost, the lower estimate to the destination first among
    /// equal costs, until the destination is closed (when one is given) or no node within the budget
    /// is left. Ordering by cost first keeps the path the cheapest even where the estimate is high.
    /// </summary>
    private SearchResult Search(IXAStar finder, IXAStarNode start, IXAStarNode destination, float budget)
    {
        SearchResult result = new SearchResult();
        HashSet<IXAStarNode> closed = new HashSet<IXAStarNode>();
        PriorityQueue<IXAStarNode, (float, float)> open = new PriorityQueue<IXAStarNode, (float, float)>();

        result.costDictionary[start] = 0f;
        result.previousDictionary[start] = null;
        open.Enqueue(start, (0f, 0f));

        while (open.Count > 0)
        {
            IXAStarNode node = open.Dequeue();
            if (closed.Add(node) == false)
                continue;
            if (node == destination)
                break;

            foreach (IXAStarNode next in node.LinkedNodeList())
            {
                if (closed.Contains(next) || finder.MovePossible(node, next) == false)
                    continue;

                float cost = result.costDictionary[node] + finder.Cost(node, next);
                float oldCost;
                if (cost > budget || (result.costDictionary.TryGetValue(next, out oldCost) && oldCost <= cost))
                    continue;

                result.costDictionary[next] = cost;
                result.previousDictionary[next] = node;
                open.Enqueue(next, (cost, destination == null ? 0f : finder.HeuristicValue(next, destination)));
            }
        }
        return result;
    }
}
