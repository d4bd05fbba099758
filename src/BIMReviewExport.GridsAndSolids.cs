/*
 * Converts Tekla Structures model data into StruWalker model objects: the grid, reinforcement
 * geometry as swept solids, and Tekla solids as boundary-representation solids. Grid spacing
 * strings are expanded into absolute coordinates and written to the model only when the model has
 * no grid with lines yet. Each rebar polyline becomes a chain of swept circular segments merged
 * into one solid, then wrapped in a body and an entity that is added to the model and, when given,
 * to an assembly. Solid extraction maps Tekla faces, loops and points onto faces, coedges and
 * vertices, returning null when the result does not form a closed shell. Smaller helpers convert
 * Tekla vectors, points and coordinate systems, register attribute types, and clean profile
 * strings and marks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;
using AC.Shared.Utility;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Solid;

namespace BIMReview
{
    #region BIMReviewExport Class
    internal sealed partial class BIMReviewExport
    {
        private void ProcessGrid(Tekla.Structures.Model.Grid teklaModelGrid, StruWalkerModel struwalkerModel)
        {
            // X and Y entries are increments such as "3*5000", so they go through
            // ProcessGridCoordinates to become absolute positions.
            List<double> xCoordinates = ProcessGridCoordinates(
                teklaModelGrid.CoordinateX.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            List<double> yCoordinates = ProcessGridCoordinates(
                teklaModelGrid.CoordinateY.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            // Z levels are absolute values, not increments.
            List<double> zCoordinates = teklaModelGrid.CoordinateZ.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(z => double.Parse(z, CultureInfo.InvariantCulture)).ToList();

            // Labels pair with coordinates by index after expansion, so a token like "3*5000" uses
            // up three labels; a coordinate with no label at its index gets no line, and extra
            // labels are ignored.
            List<string> xLabels = new List<string>(
                teklaModelGrid.LabelX.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            List<string> yLabels = new List<string>(
                teklaModelGrid.LabelY.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            List<string> zLabels = new List<string>(
                teklaModelGrid.LabelZ.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            AC.Applications.StruWalker.Controls.Grid struwalkerGrid = null;

            // If the model already holds a grid with lines, that grid is kept and this one is
            // dropped, so only the first grid with lines reaches the model.
            if (struwalkerModel.Grid != null && struwalkerModel.Grid.Lines.Count > 0)
            {
                return;
            }
            struwalkerGrid = new AC.Applications.StruWalker.Controls.Grid();

            // The line extents run from the first to the last coordinate, pushed outward by the
            // extensions; Y coordinates 0..17500 with Y extensions 1000 and 2000 give X lines from
            // -1000 to 19500. First and Last need at least one coordinate on each axis.
            double yGridMin = yCoordinates.First() - teklaModelGrid.ExtensionLeftY;
            double yGridMax = yCoordinates.Last() + teklaModelGrid.ExtensionRightY;
            double xGridMin = xCoordinates.First() - teklaModelGrid.ExtensionLeftX;
            double xGridMax = xCoordinates.Last() + teklaModelGrid.ExtensionRightX;

            // Each X coordinate becomes a line parallel to Y across the Y extents at height 0; the
            // Y loop below mirrors this along X.
            for (int xCoordIndex = 0; xCoordIndex < xCoordinates.Count; xCoordIndex++)
            {
                if (xCoordIndex < xLabels.Count)
                {
                    struwalkerGrid.AddGridLine(xLabels[xCoordIndex], new AC.Shared.Geometry.Vector3(
                        xCoordinates[xCoordIndex], yGridMin, 0), new AC.Shared.Geometry.Vector3(
                        xCoordinates[xCoordIndex], yGridMax, 0));
                }
            }

            for (int yCoordIndex = 0; yCoordIndex < yCoordinates.Count; yCoordIndex++)
            {
                if (yCoordIndex < yLabels.Count)
                {
                    struwalkerGrid.AddGridLine(yLabels[yCoordIndex], new AC.Shared.Geometry.Vector3(
                        xGridMin, yCoordinates[yCoordIndex], 0), new AC.Shared.Geometry.Vector3(
                        xGridMax, yCoordinates[yCoordIndex], 0));
                }
            }

            // Z values become named levels, not lines, again pairing by index and skipping values
            // without labels.
            for (int zCoordIndex = 0; zCoordIndex < zCoordinates.Count; zCoordIndex++)
            {
                if (zCoordIndex < zLabels.Count)
                {
                    struwalkerGrid.GridLevels.Add(zLabels[zCoordIndex], zCoordinates[zCoordIndex]);
                }
            }

            // The model receives the grid only after all its lines and levels are added.
            struwalkerModel.Grid = struwalkerGrid;
        }

		/// <summary>
		/// Turns Tekla spacing tokens into absolute positions by adding each increment to the last
		/// value so far; LastOrDefault yields 0 on the empty list, so the first token is measured
		/// from 0. A token "count*spacing" adds the spacing count times. For "0 3*5000 2500" the
		/// result is 0, 5000, 10000, 15000, 17500.
		/// </summary>
		private List<double> ProcessGridCoordinates(string[] coordinates)
		{
			List<double> coordinateList = new List<double>();

			foreach (var coordinate in coordinates)
			{
				if (coordinate.Contains('*'))
				{
					var parts = coordinate.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
					// The count is parsed as an integer and the spacing as a double in invariant
					// culture; a count of zero or less adds nothing.
					int count = int.Parse(parts[0]);
					double spacing = double.Parse(parts[1], CultureInfo.InvariantCulture);
					
			        for (int i = 1; i <= count; ++i)
			        {
			            coordinateList.Add(coordinateList.LastOrDefault() + spacing);
			        }
				}
				else
				{	
					coordinateList.Add(coordinateList.LastOrDefault() + double.Parse(coordinate, CultureInfo.InvariantCulture));
				}
			}

			return coordinateList;
		}

        /// <summary>
        /// Returns a normalized copy, so callers get a direction that does not depend on the Tekla
        /// vector's length.
        /// </summary>
        private Vector3 ConvertDirection(Tekla.Structures.Geometry3d.Vector vector)
        {
            return new Vector3(vector.X, vector.Y, vector.Z).GetNormalizedCopy();
        }

        /// <summary>
        /// Copies the coordinates unchanged, with no unit or axis conversion.
        /// </summary>
        private Vector3 ConvertPosition(Tekla.Structures.Geometry3d.Point point)
        {
            return new Vector3(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// Builds a frame from Tekla's X and Y axes: Z is derived from the two and normalized, then
        /// Y is recomputed from Z and X, so the returned Y comes from the other two axes rather
        /// than straight from Tekla. The origin is copied as is.
        /// </summary>
        private AC.Shared.Geometry.CoordinateSystem ConvertCoordinateSystem(
            Tekla.Structures.Geometry3d.CoordinateSystem teklaCoords)
        {
            Vector3 xDirection = ConvertDirection(teklaCoords.AxisX);
            Vector3 yDirection = ConvertDirection(teklaCoords.AxisY);

            Vector3 zDirection = (xDirection * yDirection).GetNormalizedCopy();

            yDirection = zDirection * xDirection;

            Vector3 origin = ConvertPosition(teklaCoords.Origin);

            return new AC.Shared.Geometry.CoordinateSystem(xDirection, yDirection, zDirection, origin);
        }

        /// <summary>
        /// Merges every rebar of one Tekla reinforcement into a single solid, so the whole set
        /// becomes one entity coloured by the reinforcement's class. The entity gets its attributes
        /// through ApplyAttributes, joins the assembly when one is given, and is added to the model
        /// in every case.
        /// </summary>
        private void ProcessReinforcement(Reinforcement reinforcement, AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly,
            StruWalkerModel struwalkerModel)
        {
            AC.Shared.Geometry.SolidModel.BrepSolid reinforcementShape = new AC.Shared.Geometry.SolidModel.BrepSolid();

            // Create solid of all the rebar
            int numberOfRebars = reinforcement.GetNumberOfRebars();

            for (int rebarIndex = 0; rebarIndex < numberOfRebars; rebarIndex++)
            {
                // Rebars that return no geometry are skipped, so the solid may hold fewer bars
                // than the count, or none at all.
                RebarGeometry rebarGeometry = reinforcement.GetSingleRebar(rebarIndex, true);
				
                if (rebarGeometry != null)
                {
                    // The diameter is passed as text and parsed back inside CreateRebarSolid to
                    // get the radius; each call adds that rebar's segments to the shared solid.
                    CreateRebarSolid(ref reinforcementShape, rebarGeometry.Shape.Points, rebarGeometry.Diameter.ToString());
                }
            }

            // The entity uses the identity matrix, so the rebar solid stays exactly where the
            // Tekla points place it.
            Body body = new Body(struwalkerModel, reinforcementShape, false);
            Entity struwalkerEntity = new Entity(struwalkerModel, body, AC.Shared.Geometry.Matrix4.Identity,
                GetClassColour(reinforcement.Class.ToString()));
            ApplyAttributes(reinforcement, struwalkerEntity, struwalkerAssembly);

            if (struwalkerAssembly != null)
            {
                struwalkerAssembly.AddEntity(struwalkerEntity);
            }

            struwalkerModel.AddEntity(struwalkerEntity);
        }

        /// <summary>
        /// Converts a Tekla solid face by face, giving each face a plane built from the Tekla
        /// normal with a zero second argument and one loop per Tekla loop. Each loop gets new,
        /// unshared vertices and edges, walked from the last point back to the first, so for points
        /// A, B, C the edges are A to C, C to B, B to A. The collected faces are stitched, and the
        /// result is returned only if it is closed and has at least one face; otherwise null.
        /// </summary>
        private BrepSolid OldExtractSolid(Tekla.Structures.Model.Solid partSolid)
        {
            BrepSolid result = new BrepSolid();
            FaceEnumerator faceEnumerator = partSolid.GetFaceEnumerator();

            while (faceEnumerator.MoveNext())
            {
                Tekla.Structures.Solid.Face teklaFace = faceEnumerator.Current as Tekla.Structures.Solid.Face;
                // Items that are not Tekla faces are skipped.
                if (teklaFace != null)
                {
                    Tekla.Structures.Geometry3d.Vector teklaNormal = teklaFace.Normal;

                    // The plane takes the Tekla normal as given, without normalizing it.
                    AC.Shared.Geometry.SolidModel.Face face = new AC.Shared.Geometry.SolidModel.Face(new AC.Shared.Geometry.SolidModel.Plane(
                        new AC.Shared.Geometry.Vector3(teklaNormal.X, teklaNormal.Y, teklaNormal.Z), 0));
                    

                    LoopEnumerator loopEnumerator = teklaFace.GetLoopEnumerator();
                    while (loopEnumerator.MoveNext())
                    {
                        AC.Shared.Geometry.SolidModel.Loop loop = face.AddLoop();
                        Tekla.Structures.Solid.Loop teklaLoop = loopEnumerator.Current as Tekla.Structures.Solid.Loop;

                        if (teklaLoop != null)
                        {
                            List<AC.Shared.Geometry.Vector3> pointCoordinateList = new List<AC.Shared.Geometry.Vector3>();
                            VertexEnumerator vertexEnumerator = teklaLoop.GetVertexEnumerator();
                            
                            while (vertexEnumerator.MoveNext())
                            {
                                Tekla.Structures.Geometry3d.Point point = vertexEnumerator.Current as Tekla.Structures.Geometry3d.Point;
                                pointCoordinateList.Add(new AC.Shared.Geometry.Vector3(point.X, point.Y, point.Z));
                            }

							AC.Shared.Geometry.Vector3 endPoint = new AC.Shared.Geometry.Vector3();
							AC.Shared.Geometry.Vector3 startPoint = new AC.Shared.Geometry.Vector3();

                            for (int index = pointCoordinateList.Count - 1; index > -1; index--)
                            {
                                // The last point pairs with the first point to close the loop.
                                if (index + 1 == pointCoordinateList.Count)
                                {
									endPoint = pointCoordinateList[0];
                                }
                                else
                                {
									endPoint = pointCoordinateList[index + 1];
                                }
								startPoint = pointCoordinateList[index];

                                loop.AddCoedge(new AC.Shared.Geometry.SolidModel.Edge(new AC.Shared.Geometry.SolidModel.Vertex(endPoint),
                                    new AC.Shared.Geometry.SolidModel.Vertex(startPoint)), Coedge.Direction.Forward);
                            }
                        }
                    }
                    result.AddFace(face);
                }
            }
            // Stitching runs before the checks below, so IsClosed and FaceList describe the
            // stitched result.
            FacetedSolid.StitchSolid(result);
            result.CompactMemoryUsage();

            if (!result.IsClosed)
            {
                return null;
            }

            if (result.FaceList.Count() <= 0)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Rebuilds a Tekla solid as a shell whose faces share vertices and edges, in three steps
        /// per face: map points to vertices, build coedges, create the face. An edge is created the
        /// first time a loop uses it and matched when another loop walks the same two vertices the
        /// other way; the match removes it from the pending list. The solid is returned only when
        /// there is at least one face and no edge is left pending; otherwise, or on null input, the
        /// result is null.
        /// </summary>
        private BrepSolid ExtractSolid(Tekla.Structures.Model.Solid teklaSolid)
        {
            if (teklaSolid == null)
            {
                return null;
            }

            // Points that compare equal as dictionary keys map to one vertex, which lets the
            // reverse-edge search below compare vertices directly.
            Dictionary<Tekla.Structures.Geometry3d.Point, AC.Shared.Geometry.SolidModel.Vertex> teklaVertexToSWModelVertexMap =
                new Dictionary<Tekla.Structures.Geometry3d.Point, AC.Shared.Geometry.SolidModel.Vertex>();

            // Holds edges used once so far that are still waiting for their reverse use by another
            // loop.
            List<AC.Shared.Geometry.SolidModel.Edge> inProcessEdgeList = new List<AC.Shared.Geometry.SolidModel.Edge>();
            FaceEnumerator faceEnumerator = teklaSolid.GetFaceEnumerator();
            List<AC.Shared.Geometry.SolidModel.Face> swModelFaceList = new List<AC.Shared.Geometry.SolidModel.Face>();

            while (faceEnumerator.MoveNext())
            {
                Tekla.Structures.Solid.Face teklaFace = faceEnumerator.Current as Tekla.Structures.Solid.Face;

                LoopEnumerator loopEnumerator = teklaFace.GetLoopEnumerator();
                List<AC.Shared.Geometry.SolidModel.Loop> loopList = new List<AC.Shared.Geometry.SolidModel.Loop>();

                while (loopEnumerator.MoveNext())
                {
                    Tekla.Structures.Solid.Loop teklaLoop = loopEnumerator.Current as Tekla.Structures.Solid.Loop;
                    VertexEnumerator vertexEnumerator = teklaLoop.GetVertexEnumerator();
                    List<AC.Shared.Geometry.SolidModel.Vertex> vertexList = new List<AC.Shared.Geometry.SolidModel.Vertex>();

                    while (vertexEnumerator.MoveNext())
                    {
                        // 1. Convert teklaVertex to swModelVertex
                        Tekla.Structures.Geometry3d.Point teklaVertex = vertexEnumerator.Current as Tekla.Structures.Geometry3d.Point;
                        AC.Shared.Geometry.SolidModel.Vertex swModelVertex = null;

                        // Use existing vertex to maintain topology
                        if (!teklaVertexToSWModelVertexMap.TryGetValue(teklaVertex, out swModelVertex))
                        {
                            swModelVertex = new AC.Shared.Geometry.SolidModel.Vertex(ConvertPosition(teklaVertex));
                            teklaVertexToSWModelVertexMap.Add(teklaVertex, swModelVertex);
                        }

                        vertexList.Add(swModelVertex);
                    }
                    // 1. END

                    // 2. Convert the edges of the loop into coedges, reusing shared edges
                    // so that the resulting loop maintains the topology of the solid
                    vertexList.Reverse();
                    // After the reversal the loop runs opposite to Tekla's vertex order; the
                    // modulo wraps the last vertex back to the first, so a loop of n vertices
                    // gives n coedges.
                    List<AC.Shared.Geometry.SolidModel.Coedge> coedgeList = new List<AC.Shared.Geometry.SolidModel.Coedge>();
                    for (int i = 0; i < vertexList.Count; i++)
                    {
                        AC.Shared.Geometry.SolidModel.Vertex startVertex = vertexList[i];
                        AC.Shared.Geometry.SolidModel.Vertex endVertex = vertexList[(i + 1) % vertexList.Count];

                        // Attempt to find corresponding edge in this model, if not there create a new one.
                        AC.Shared.Geometry.SolidModel.Edge swModelEdge = null;
                        foreach (AC.Shared.Geometry.SolidModel.Edge edge in inProcessEdgeList)
                        {
                            // A shared edge matches only in the opposite direction; two loops
                            // walking the same edge the same way do not match, and a second edge
                            // is created.
                            if (edge.EndVertex == startVertex && edge.StartVertex == endVertex)
                            {
                                swModelEdge = edge;
                                break;
                            }
                        }

                        if (swModelEdge == null)
                        {
                            swModelEdge = new AC.Shared.Geometry.SolidModel.Edge(startVertex, endVertex);
                            inProcessEdgeList.Add(swModelEdge);
                            // The first use owns the edge in its stored direction, so its coedge
                            // is Forward; the partner loop gets Reverse.
                            coedgeList.Add(new AC.Shared.Geometry.SolidModel.Coedge(null, swModelEdge, Coedge.Direction.Forward));
                        }
                        else
                        {
                            // Removing the edge marks it as used by two loops; a third use would
                            // create a new edge that stays pending. For a cube, each of the 12
                            // edges is created once and removed once, leaving the list empty.
                            inProcessEdgeList.Remove(swModelEdge);
                            coedgeList.Add(new AC.Shared.Geometry.SolidModel.Coedge(null, swModelEdge, Coedge.Direction.Reverse));
                        }
                    }

                    loopList.Add(new AC.Shared.Geometry.SolidModel.Loop(coedgeList.ToArray()));
                }
                // 2. END

                // 3. Create SWModelFace
                Vector3 normal = ConvertDirection(teklaFace.Normal);
                // The plane passes through the start vertex of the first coedge of the first loop;
                // a face with no loops would make First throw.
                Vector3 origin = loopList.First().CoedgeList.First().StartVertex.Position;
                AC.Shared.Geometry.SolidModel.Plane surface = new AC.Shared.Geometry.SolidModel.Plane(origin, normal);
                swModelFaceList.Add(new AC.Shared.Geometry.SolidModel.Face(surface, loopList.ToArray()));
                // 3. END
            }

            // A pending edge means some edge was used by only one loop, so no shell is built.
            if (swModelFaceList.Count > 0 && inProcessEdgeList.Count == 0)
            {
                AC.Shared.Geometry.SolidModel.Shell shell = new AC.Shared.Geometry.SolidModel.Shell(swModelFaceList.ToArray());
                AC.Shared.Geometry.SolidModel.Lump lump = new AC.Shared.Geometry.SolidModel.Lump(shell);
                return new AC.Shared.Geometry.SolidModel.BrepSolid(lump);
            }
            return null;
        }


        /// <summary>
        /// Builds a rebar as a chain of cylinders: for each pair of consecutive points, a circular
        /// face at the start point is swept along the vector to the next point, and its lumps move
        /// into rebarSolid, which keeps growing across calls. Fewer than two points add nothing,
        /// and a segment whose sweep fails is left out without error.
        /// </summary>
        private void CreateRebarSolid(ref AC.Shared.Geometry.SolidModel.BrepSolid rebarSolid,
            System.Collections.ArrayList rebarPoints, string rebarSize)
        {
            for (int pointIndex = 1; pointIndex < rebarPoints.Count; pointIndex++)
            {
                Tekla.Structures.Geometry3d.Point rebarPoint = (Tekla.Structures.Geometry3d.Point)rebarPoints[pointIndex - 1];
                Vector3 startPoint = new Vector3(rebarPoint.X, rebarPoint.Y, rebarPoint.Z);

                Tekla.Structures.Geometry3d.Point rebarNextPoint = (Tekla.Structures.Geometry3d.Point)rebarPoints[pointIndex];
                Vector3 endPoint = new Vector3(rebarNextPoint.X, rebarNextPoint.Y, rebarNextPoint.Z);
                Vector3 rebarVector = endPoint - startPoint;
                AC.Shared.Geometry.SolidModel.BrepSolid rebarSegSolid = new BrepSolid();
                Vector3 segmentDirection = rebarVector.GetNormalizedCopy();

                AC.Shared.Geometry.SolidModel.Face rebarFace = new AC.Shared.Geometry.SolidModel.Face(
                    new AC.Shared.Geometry.SolidModel.Plane(segmentDirection, segmentDirection % startPoint));

                AC.Shared.Geometry.SolidModel.Loop loop = rebarFace.AddLoop();
                // The seam point on the circle needs a direction derived from the segment; when
                // the result with the X axis is short (squared length under 0.2), the Y axis is
                // used instead, so the direction does not shrink toward zero before normalizing.
                Vector3 seamDirection = Vector3.XAxis * segmentDirection;

                if (seamDirection.LengthSquared() < 0.2)
                {
                    seamDirection = Vector3.YAxis * segmentDirection;
                }

                seamDirection = seamDirection.GetNormalizedCopy();
                // The radius is half the parsed diameter; a diameter of 20 gives a circle of
                // radius 10 around the start point.
                double circleRadius = Convert.ToDouble(rebarSize) / 2;
                AC.Shared.Geometry.SolidModel.Vertex rebarCircleVertex = new AC.Shared.Geometry.SolidModel.Vertex(
                    startPoint + circleRadius * seamDirection, 1);

                // A full circle is one edge whose start and end are the same vertex, with the arc
                // centred on the start point and its axis opposite to the segment direction.
                AC.Shared.Geometry.SolidModel.Edge rebarCircleEdge = new AC.Shared.Geometry.SolidModel.Edge(rebarCircleVertex,
                    rebarCircleVertex, new AC.Shared.Geometry.SolidModel.Arc(startPoint, -segmentDirection, circleRadius));
                
                loop.AddCoedge(new AC.Shared.Geometry.SolidModel.Coedge(loop, rebarCircleEdge, Coedge.Direction.Reverse));

                // SweepFace reports success and hands back the segment solid; MoveLumps transfers
                // its lumps into the growing rebar solid.
                if (AC.Shared.Geometry.SolidModel.Sweep.SweepFace(rebarFace, rebarVector, out rebarSegSolid))
                {
                    rebarSolid.MoveLumps(rebarSegSolid);
                }
            }
        }

        /// <summary>
        /// Registers a value type for each attribute key listed here; the phase and lot keys go
        /// through AddUserAttributeDefinition instead of AddAttributeDefinition, and the weld keys
        /// are added last by Weld itself.
        /// </summary>
        private void CreateAttributeDefinitions(StruWalkerModel struwalkerModel)
        {
            struwalkerModel.AddAttributeDefinition(UniqueIdentifierAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(IdentifierAttributeKey, typeof(int));
            struwalkerModel.AddAttributeDefinition(AssemblyNumberAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(AssemblyTypeAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(MainPartNumberAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(PartNumberAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(RebarNumberAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(MarkAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(PreliminaryMarkAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(NameAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ClassAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(FinishAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(MaterialAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ProfileAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ProfileTypeAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ElementTypeAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(PolyBeamAttributeKey, typeof(bool));
            struwalkerModel.AddAttributeDefinition(CamberingAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(LengthAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(GrossLengthAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(WidthAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(HeightAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(SizeAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(RadiusAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(InnerDiameterKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(AreaAttributeKey, typeof(AC.Shared.Utility.Area));
            struwalkerModel.AddAttributeDefinition(VolumeAttributeKey, typeof(AC.Shared.Utility.Volume));
            struwalkerModel.AddAttributeDefinition(WeightAttributeKey, typeof(AC.Shared.Utility.Mass));
            struwalkerModel.AddAttributeDefinition(NetWeightAttributeKey, typeof(AC.Shared.Utility.Mass));
            struwalkerModel.AddAttributeDefinition(GrossWeightAttributeKey, typeof(AC.Shared.Utility.Mass));
            struwalkerModel.AddAttributeDefinition(DensityAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(CentreOfGravityAttributeKey, typeof(Vector3));
            struwalkerModel.AddUserAttributeDefinition(PhaseNumberAttributeKey, typeof(int));
            struwalkerModel.AddUserAttributeDefinition(PhaseNameAttributeKey, typeof(string));
            struwalkerModel.AddUserAttributeDefinition(LotNumberAttributeKey, typeof(int));
            struwalkerModel.AddUserAttributeDefinition(LotNameAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ExecutionClassAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(CenterLineStartPointAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(CenterLineEndPointAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(StartPointAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(EndPointAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(StartOffsetAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(EndOffsetAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(DepthAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(DepthOffsetAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(PlaneAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(PlaneOffsetAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(RotationAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(RotationOffsetAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(ProfileDiameterAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(ProfileThicknessAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(ProfileFlangeSlopeAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(ProfileFlangeThicknessOneAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(ProfileFlangeThicknessTwoAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(ProfileRoundingRadiusOneAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(ProfileRoundingRadiusTwoAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(ProfileWebThicknessAttributeKey, typeof(AC.Shared.Utility.Length));
            struwalkerModel.AddAttributeDefinition(DrawingAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(DrawingDateCreatedAttributeKey, typeof(DateTime));
            struwalkerModel.AddAttributeDefinition(DrawingDateModifiedAttributeKey, typeof(DateTime));
            struwalkerModel.AddAttributeDefinition(DrawingDateIssuedAttributeKey, typeof(DateTime));
            struwalkerModel.AddAttributeDefinition(DrawingRevisionAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(DrawingRevisionNumberAttributeKey, typeof(int));
            struwalkerModel.AddAttributeDefinition(DrawingRevisionDateAttributeKey, typeof(DateTime));
            struwalkerModel.AddAttributeDefinition(CamFileAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(BoltSetKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(BoltStandardKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(BoltTypeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(BoltCountKey, typeof(int));
            struwalkerModel.AddAttributeDefinition(NutTypeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(WasherTypeKey, typeof(string));
            AC.Applications.StruWalker.Controls.Welding.Weld.EnsureAttributeDefinitions(struwalkerModel);
        }

        /// <summary>
        /// When mReplaceInvalidProfileChars is set, the platform's invalid file-name characters are
        /// passed to a Replace overload together with mSubstituteProfileChar; otherwise the text is
        /// returned unchanged.
        /// </summary>
        private string SubstituteInvalidCharacters(string invalidCharString)
        {
            if (mReplaceInvalidProfileChars)
            {
                char[] invalidFileChars = Path.GetInvalidFileNameChars();
                return invalidCharString.Replace(invalidFileChars, mSubstituteProfileChar);
            }
            return invalidCharString;
        }

        /// <summary>
        /// Only marks ending with OutOfDateMarkSuffix are changed, but string.Replace then removes
        /// every occurrence of the suffix in the mark, not only the trailing one.
        /// </summary>
        private string RemoveOutOfDateMarkSuffix(string mark)
        {
            if (mark.EndsWith(OutOfDateMarkSuffix))
            {
                return mark.Replace(OutOfDateMarkSuffix, string.Empty);
            }
            return mark;
        }
    }
    #endregion
}
