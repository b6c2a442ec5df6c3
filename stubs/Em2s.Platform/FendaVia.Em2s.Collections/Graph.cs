// Stand-in for platform types: a directed graph and the search of its cycles.
namespace FendaVia.Em2s.Collections;

/// <summary>A node of a graph, holding a value.</summary>
public class Node<TValue, TEdge>
{
    private readonly List<Edge<TValue, TEdge>> outgoing = new();

    internal Node(TValue value)
    {
        Value = value;
    }

    public TValue Value { get; }

    /// <summary>The edges leaving this node.</summary>
    public IReadOnlyList<Edge<TValue, TEdge>> Edges => outgoing;

    internal void Add(Edge<TValue, TEdge> edge) => outgoing.Add(edge);

    public override string ToString() => Value?.ToString();
}

/// <summary>An edge from one node to another, holding a value.</summary>
public class Edge<TValue, TEdge>
{
    internal Edge(Node<TValue, TEdge> from, Node<TValue, TEdge> to, TEdge value)
    {
        From = from;
        To = to;
        Value = value;
    }

    public Node<TValue, TEdge> From { get; }

    public Node<TValue, TEdge> To { get; }

    public TEdge Value { get; }
}

/// <summary>A directed graph whose nodes hold <typeparamref name="TValue"/> values and edges <typeparamref name="TEdge"/> values.</summary>
public class Graph<TValue, TEdge>
{
    private readonly List<Node<TValue, TEdge>> nodes = new();

    public IReadOnlyList<Node<TValue, TEdge>> Nodes => nodes;

    public Node<TValue, TEdge> AddNode(TValue value)
    {
        var node = new Node<TValue, TEdge>(value);
        nodes.Add(node);
        return node;
    }

    public Edge<TValue, TEdge> AddEdge(Node<TValue, TEdge> from, Node<TValue, TEdge> to, TEdge value = default)
    {
        ValidationHelper.IsNotNull(from, nameof(from));
        ValidationHelper.IsNotNull(to, nameof(to));
        if (!nodes.Contains(from) || !nodes.Contains(to))
        {
            throw new ArgumentException("Both nodes must belong to the graph.");
        }

        var edge = new Edge<TValue, TEdge>(from, to, value);
        from.Add(edge);
        return edge;
    }
}

/// <summary>A cycle: its nodes in the order the edges go, the last one leading back to the first.</summary>
public class GraphCycle<TValue, TEdge>
{
    internal GraphCycle(IReadOnlyList<Node<TValue, TEdge>> nodes)
    {
        Nodes = nodes;
    }

    public IReadOnlyList<Node<TValue, TEdge>> Nodes { get; }
}

public static class GraphAlgorithms
{
    /// <summary>
    /// The cycles a depth-first walk of the graph meets: one per edge leading back to a node still
    /// on the walk's path. Each cycle starts at the node the edge leads back to.
    /// </summary>
    public static IReadOnlyList<GraphCycle<TValue, TEdge>> FindCycles<TValue, TEdge>(Graph<TValue, TEdge> graph)
    {
        ValidationHelper.IsNotNull(graph, nameof(graph));
        var cycles = new List<GraphCycle<TValue, TEdge>>();
        var visited = new HashSet<Node<TValue, TEdge>>();
        var onPath = new HashSet<Node<TValue, TEdge>>();
        var path = new List<Node<TValue, TEdge>>();

        foreach (var start in graph.Nodes)
        {
            if (visited.Contains(start))
            {
                continue;
            }

            var stack = new Stack<(Node<TValue, TEdge> Node, int NextEdge)>();
            stack.Push((start, 0));
            visited.Add(start);
            onPath.Add(start);
            path.Add(start);
            while (stack.Count > 0)
            {
                var (node, nextEdge) = stack.Pop();
                if (nextEdge < node.Edges.Count)
                {
                    stack.Push((node, nextEdge + 1));
                    var next = node.Edges[nextEdge].To;
                    if (onPath.Contains(next))
                    {
                        cycles.Add(new GraphCycle<TValue, TEdge>(path.Skip(path.IndexOf(next)).ToList()));
                    }
                    else if (visited.Add(next))
                    {
                        onPath.Add(next);
                        path.Add(next);
                        stack.Push((next, 0));
                    }
                }
                else
                {
                    onPath.Remove(node);
                    path.RemoveAt(path.Count - 1);
                }
            }
        }

        return cycles;
    }
}
