using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galdara.ENCAnalyzeTool;
using Galdara.Geometries;
using Galdara.S57Objects;
using Xunit;

namespace Galdara.Tests
{
    public class ObjectsTests
    {
        static IPolygon Box(double x0, double y0, double x1, double y1)
        {
            IRing ring = new Ring();
            ring.AddPoints(new List<IPoint> { new Point(x0, y0), new Point(x1, y0), new Point(x1, y1), new Point(x0, y1), new Point(x0, y0) });
            IPolygon poly = new Polygon();
            poly.AddRing(ring);
            return poly;
        }

        [Fact]
        public void Search_OrdersAttributesAndCastsNodes()
        {
            S57ObjectSearch search = new S57ObjectSearch(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(frmTool).Assembly.Location)), "S57"));
            S57Cell cell = Cells.Read(Cells.Get("aligned", "SE4HOR01"));
            // The criterion is attribute, space, operator, value. ">10" and "<=10" split the three
            // contours 1 to 2.
            List<S57Feature> deep = search.FindFeaturesByAttribute(cell.S57Features, "DEPCNT", "VALDCO >10");
            Assert.Equal(new[] { "20" }, deep.Select(f => f.AttrDictionary[174]));
            Assert.Equal(2, search.FindFeaturesByAttribute(cell.S57Features, "DEPCNT", "VALDCO <=10").Count);

            // Isolated 3-D nodes and connected nodes are both converted.
            List<S57Node> nodes = new List<S57Node> { cell.S57IsolatedNodes3D[0], cell.S57ConnectedNodes[0] };
            Assert.Equal(2, S57ObjectSearch.CNodesToPoints(nodes).Count);

            // three collinear segments of one edge become one line
            S57Edge edge = new S57Edge(1, 1, 2, 1, 1)
            {
                EdgeCoordinates = new List<PointCoordinates> { new PointCoordinates(0, 0, 0), new PointCoordinates(1, 0, 0), new PointCoordinates(2, 0, 0), new PointCoordinates(3, 0, 0) }
            };
            // The node sits on the edge's first coordinate.
            S57ConnectedNode node = new S57ConnectedNode(1, 1, 1) { NodeCoord = new PointCoordinates(0, 0, 0) };
            S57ObjectSearch.ConstructSegmentsFromEdges(new List<List<S57Edge>> { new List<S57Edge> { edge } },
                new List<List<S57ConnectedNode>> { new List<S57ConnectedNode> { node } }, out List<ILine> lines);
            Assert.Equal(3.0, lines.Single().Length(), 9);
        }

        [Fact]
        public void Cells_OverlapWhenTheirEnvelopesCross()
        {
            // The boxes cross with no corner of either inside the other, so a corner-in-box test
            // alone would miss this overlap.
            S57Cell wide = new S57Cell("SE4WIDE1.000") { CellEnvelope = Box(0, 1, 10, 2) };
            S57Cell tall = new S57Cell("SE4TALL1.000") { CellEnvelope = Box(4, 0, 5, 3) };
            Assert.True(wide.EnvelopesOverlap(tall));
            Assert.False(wide.EnvelopesOverlap(new S57Cell("SE4AWAY1.000") { CellEnvelope = Box(20, 0, 21, 3) }));
        }

        [Fact]
        public void DataLimits_PairWithoutChangingTheCells()
        {
            S57Cell cell1 = Cells.Read(Cells.Get("misaligned", "SE4HOR01"));
            S57Cell cell2 = Cells.Read(Cells.Get("misaligned", "SE4HOR02"));
            // The counts are taken before pairing. Both pairing routines must leave the vertex
            // lists as they were.
            int[] counts = cell1.DctDataLimitVtxs.Values.Select(m => m.Count()).ToArray();
            DataLimitLine.PairDataLimitLines(cell1, cell2, out List<DataLimitMatch> matches);
            DataLimitLine.PairDataLimitLines2(cell1, cell2, out List<DataLimitMatch> matches2);
            Assert.Equal(counts, cell1.DctDataLimitVtxs.Values.Select(m => m.Count()));
            // the vertex moved 0.0003 deg east is the farthest from the other limit
            Assert.InRange(matches.Max(m => m.MaxDistance), 0.0002, 0.0004);

            // a cell with no coverage on the shared boundary shares no coverage boundary
            S57Cell abutting1 = Cells.Read(Cells.Get("aligned", "SE4ABT01"));
            S57Cell abutting2 = Cells.Read(Cells.Get("aligned", "SE4ABT02"));
            // The border is found while both cells still have their coverage. Class 302 is M_COVR,
            // per the catalogue test.
            ILine border = DataLimitLine.SharedCellBoundaryLine(abutting1, abutting2, out string bounds, out bool bHor);
            abutting2.S57Features.RemoveAll(f => f.OBJL == 302);
            Assert.Null(DataLimitLine.SharedDatCovCellBoundary(abutting1, abutting2, border, bHor, out List<S57Edge> edges1, out List<S57Edge> edges2, out uint rcid1, out uint rcid2));
        }
    }
}
