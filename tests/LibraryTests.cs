/*
 * Checks the helper library with xUnit. XMemoryStream must read back every kind of value written,
 * in write order, after the stream is rewound. XAStar must pick the nodes within a cost budget and
 * the cheapest path. The search tests build a directed graph through Graph, which fills both the
 * Node links and the Rules cost table, so a step can be taken only where a cost was given. Rules
 * gives a zero heuristic, so each expected answer follows from summed step costs alone.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The helper library's rules that the game rests on: the save stream and the searches.</summary>
    public class LibraryTests
    {
        /// <summary>
        /// A graph vertex whose links are directed, only as Graph adds them.
        /// </summary>
        class Node : IXAStarNode
        {
            public string name;
            public List<IXAStarNode> linked = new List<IXAStarNode>();
            public List<IXAStarNode> LinkedNodeList() { return linked; }
        }

        /// <summary>Steps cost what the table says; a missing step is not allowed.</summary>
        class Rules : IXAStar
        {
            public Dictionary<(string, string), float> cost = new Dictionary<(string, string), float>();
            /// <summary>
            /// Both MovePossible and Cost key on the pair of names, so Cost is asked only for steps
            /// that MovePossible allows.
            /// </summary>
            public bool MovePossible(IXAStarNode from, IXAStarNode to) { return cost.ContainsKey((((Node)from).name, ((Node)to).name)); }
            /// <summary>
            /// No distance estimate is given, so the expected answers rest on step costs alone.
            /// </summary>
            public float HeuristicValue(IXAStarNode from, IXAStarNode to) { return 0f; }
            public float Cost(IXAStarNode from, IXAStarNode to) { return cost[(((Node)from).name, ((Node)to).name)]; }
        }

        /// <summary>
        /// Creates each node on first mention, adds a directed link and records its cost. A
        /// repeated step overwrites the cost but adds a second link.
        /// </summary>
        static Dictionary<string, Node> Graph(Rules rules, params (string, string, float)[] steps)
        {
            Dictionary<string, Node> nodes = new Dictionary<string, Node>();
            foreach ((string from, string to, float cost) in steps)
            {
                foreach (string name in new[] { from, to })
                    if (!nodes.ContainsKey(name))
                        nodes[name] = new Node { name = name };
                nodes[from].linked.Add(nodes[to]);
                rules.cost[(from, to)] = cost;
            }
            return nodes;
        }

        [Fact]
        public void MemoryStreamReadsBackWhatWasWritten()
        {
            XMemoryStream stream = new XMemoryStream();
            stream.Write(-7);
            stream.Write(1.25f);
            stream.Write(true);
            stream.Write("Crossroads");
            stream.Write(new List<int> { 3, 1, 2 });
            stream.Write(new List<XVector2Int> { new XVector2Int(4, 5), new XVector2Int(6, 7) });
            stream.Write((IXMemoryStream)new XVector2Int(8, 9));
            // Rewinds before reading; the reads must follow the write order.
            stream.Position = 0;

            Assert.Equal(-7, stream.ReadInt());
            Assert.Equal(1.25f, stream.ReadFloat());
            Assert.True(stream.ReadBool());
            Assert.Equal("Crossroads", stream.ReadString());
            Assert.Equal(new List<int> { 3, 1, 2 }, stream.ReadIntList());
            List<XVector2Int> existing = new List<XVector2Int> { new XVector2Int(), new XVector2Int() };
            stream.ReadIXMemoryStreamInterfaceList(existing);
            Assert.True(existing[0] == new XVector2Int(4, 5) && existing[1] == new XVector2Int(6, 7));
            Assert.True(stream.ReadIXMemoryStreamInterface<XVector2Int>() == new XVector2Int(8, 9));
        }

        [Fact]
        public void ReachableNodesAreThoseWithinTheBudgetByTheirCheapestCost()
        {
            Rules rules = new Rules();
            // b is 3 away directly but 2 through a; d is 1 past b; e can only be reached from a forbidden step.
            Dictionary<string, Node> n = Graph(rules, ("s", "a", 1), ("a", "s", 1), ("s", "b", 3), ("a", "b", 1), ("b", "d", 1), ("d", "e", 5));
            // Trace with a budget of 3: a costs 1, b costs 2 through a, d costs 3 and e costs 8.
            // So a, b and d are expected, and the start s is not in the expected list.
            List<Node> reachable = XAStar.Instance.FindNodeListMovePossible<Node>(rules, n["s"], 3);
            Assert.Equal(new[] { "a", "b", "d" }, reachable.Select(x => x.name).OrderBy(x => x));
        }

        [Fact]
        public void PathIsTheCheapestAndNullWhenThereIsNone()
        {
            Rules rules = new Rules();
            Dictionary<string, Node> n = Graph(rules, ("s", "t", 10), ("s", "a", 2), ("a", "b", 2), ("b", "t", 2), ("x", "s", 1));
            // s to t directly costs 10; s, a, b, t costs 2+2+2=6, so the longer route is expected.
            XAStarPath path = XAStar.Instance.FindPath(rules, n["s"], n["t"]);
            Assert.Equal(new[] { "s", "a", "b", "t" }, path.GetPathList<Node>().Select(x => x.name));
            // x has a link out to s but none into it, so no path exists and null is expected.
            Assert.Null(XAStar.Instance.FindPath(rules, n["s"], n["x"]));
        }
    }
}
