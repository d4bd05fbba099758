// Stand-in for the review viewer library's faceted-solid tools: stitches separately built faces together.
using System.Collections.Generic;
using System.Linq;

namespace AC.Shared.Geometry.SolidModel
{
    #region FacetedSolid Class
    /// <summary>
    /// Tools for solids built face by face.
    /// </summary>
    public static class FacetedSolid
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Joins coincident vertices into one and edges with the same ends and curve into one, turning a coedge to
        /// Reverse where it runs against the edge it now shares, so the faces share their topology.
        /// </summary>
        public static void StitchSolid(BrepSolid solid)
        {
            List<Vertex> vertices = new List<Vertex>();
            List<Edge> edges = new List<Edge>();
            foreach (Coedge coedge in solid.Coedges.ToList())
            {
                Edge edge = coedge.Edge;
                edge.StartVertex = Find(vertices, edge.StartVertex);
                edge.EndVertex = Find(vertices, edge.EndVertex);
                Arc arc = edge.Curve as Arc;
                foreach (Edge other in edges)
                {
                    Arc otherArc = other.Curve as Arc;
                    bool same = other.StartVertex == edge.StartVertex && other.EndVertex == edge.EndVertex;
                    if ((arc == null) != (otherArc == null) || !same
                        && (other.StartVertex != edge.EndVertex || other.EndVertex != edge.StartVertex))
                    {
                        continue;
                    }
                    if (arc != null)
                    {
                        // An open arc is the other one run backwards only with the opposite normal; a full
                        // circle runs the same way as the other when the normals agree.
                        bool agree = arc.Normal % otherArc.Normal > 0;
                        if ((arc.Centre - otherArc.Centre).LengthSquared() > Tolerance * Tolerance
                            || (arc.Normal * otherArc.Normal).LengthSquared() > Tolerance
                            || edge.StartVertex != edge.EndVertex && agree != same)
                        {
                            continue;
                        }
                        same = agree;
                    }
                    coedge.Edge = other;
                    if (!same)
                    {
                        coedge.Sense = coedge.Sense == Coedge.Direction.Forward
                            ? Coedge.Direction.Reverse : Coedge.Direction.Forward;
                    }
                    break;
                }
                if (coedge.Edge == edge && !edges.Contains(edge))
                {
                    edges.Add(edge);
                }
            }
        }

        /// <summary>
        /// The vertex already found at the same place, or the given one, which is then kept.
        /// </summary>
        private static Vertex Find(List<Vertex> vertices, Vertex vertex)
        {
            Vertex found = vertices.FirstOrDefault(other =>
                (other.Position - vertex.Position).LengthSquared() <= Tolerance * Tolerance);
            if (found == null)
            {
                vertices.Add(vertex);
                return vertex;
            }
            return found;
        }
    }
    #endregion
}
