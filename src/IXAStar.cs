/// <summary>
/// The rules of one search: which steps are allowed, what they cost, and the estimate to the goal.
/// </summary>
public interface IXAStar
{
    bool MovePossible(IXAStarNode nodeFrom, IXAStarNode nodeTo);
    float HeuristicValue(IXAStarNode nodeFrom, IXAStarNode nodeTo);
    float Cost(IXAStarNode nodeFrom, IXAStarNode nodeTo);
}
