using System;
using System.Collections.Generic;
using System.Linq;
using Galdara.Geometries;

namespace Galdara.S57Objects
{
	/// <summary>
	/// Class contains methods used to process data coverage geometries.
	/// </summary>
	public class DataLimitLine
	{
		public const double cTolCellBound = 0.00000001;

		public static bool CheckDataLimitExists(S57Cell s57Cell)
		{
			bool bDataLimitFound = true;

			IEnumerable<S57Feature> dataCovFts, extDatCov;
			S57ObjectSearch.FindDataCov(s57Cell.S57Features, out dataCovFts, out extDatCov);
			int cntExtDataCov = extDatCov.Count();

			// This returns false only when there are no extended coverage features. Plain data
			// coverage alone does not count.
			if (cntExtDataCov == 0)
				bDataLimitFound = false;

			return bDataLimitFound;
		}

		public static bool FindDataLimits(S57Cell s57Cell, out Dictionary<RcidPair, List<uint>> dctSharedEdgeRcids)
		{
			IEnumerable<S57Feature> dataCovFts, extDatCov;
			S57ObjectSearch.FindDataCov(s57Cell.S57Features, out dataCovFts, out extDatCov);
			int cntDataCov = dataCovFts.Count();
			int cntExtDataCov = extDatCov.Count();

			dctSharedEdgeRcids = new Dictionary<RcidPair, List<uint>>();
			// When there are no extended coverage features, the out dictionary stays empty and the
			// cell's own dictionary is not changed.
			if (cntExtDataCov > 0)
			{
				//Search data coverage geometries that overlap.
				S57ObjectSearch.FindSharedEdges(dataCovFts, extDatCov, out dctSharedEdgeRcids);

				s57Cell.DctDataLimitEdgeRcids = dctSharedEdgeRcids;
			}
			return true;
		}

		/// <summary>
		/// This methods attempts to create a connected geometry from connected cat cov objects. The cat cov 
		/// geometries are stored as vertexes and edges. This methods attempts to create a line from a sequentially
		/// ordered list of edge rcids.
		/// </summary>
		public static void MakeCatcovUnion(S57Cell s57Cell)
		{
			Dictionary<RcidPair, List<uint>> dctDataLimitEdgeRcids = s57Cell.DctDataLimitEdgeRcids;

			// With fewer than two limit entries there is nothing that could be merged.
			if (dctDataLimitEdgeRcids.Count < 2)
				return;

			int i;
			uint rcidCatcov1;
			RcidPair rpIndex;

			//Collect in dictionary an overview of edge rcids that connect to other 
			//edge rcids by cat cov rcid.
			Dictionary<uint, List<uint>> dictRcellEdgeRcids = new Dictionary<uint, List<uint>>();
			foreach (RcidPair keyRcidPair in dctDataLimitEdgeRcids.Keys)
			{
				if (!dictRcellEdgeRcids.ContainsKey(keyRcidPair.rcid1))
				{
					dictRcellEdgeRcids.Add(keyRcidPair.rcid1, new List<uint>());
					dictRcellEdgeRcids[keyRcidPair.rcid1].Add(keyRcidPair.rcid2);
				}
				else
					dictRcellEdgeRcids[keyRcidPair.rcid1].Add(keyRcidPair.rcid2);
			}

			//Select edge rcids that belong to cat cov objects that have more than one edge rcid.
			Dictionary<uint, List<uint>> dctRids = new Dictionary<uint, List<uint>>();
			foreach (uint key2 in dictRcellEdgeRcids.Keys)
			{
				if (dictRcellEdgeRcids[key2].Count > 1)
				{
					dctRids.Add(key2, dictRcellEdgeRcids[key2]);
				}
			}

			if (dctRids.Count == 0)
				return;
			Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm = s57Cell.DctDataLimitEdgeSegm;
			Dictionary<RcidPair, IMultipoint> dctDataLimitVtxs = s57Cell.DctDataLimitVtxs;

			//For each edge rcid (forming node to node connections) collect all other edge rcids that may link.
			foreach (uint rcidCatcov2 in dctRids.Keys)
			{
				rcidCatcov1 = rcidCatcov2;
				var tempRcids = (from kvp in dctDataLimitEdgeRcids
								where kvp.Key.rcid1 == rcidCatcov1
								select kvp).ToList();

				// The first matching entry is the one the others are merged into. Merged entries
				// are taken out of the shared dictionaries; tempRcids is a copy, so its indexes
				// stay.
				if (tempRcids.Count() > 1)
				{
					rpIndex = tempRcids.ElementAt(0).Key;
					List<uint> lstRids = tempRcids.ElementAt(0).Value;

					IMultipoint mp1 = dctDataLimitVtxs[rpIndex];
					// Two edge lists count as connected when their connected node rcids have at
					// least one in common.
					List<uint> tempRids2 = S57ObjectSearch.CNodeRcids(s57Cell.S57Edges, lstRids);

					for (i = 1; i < tempRcids.Count(); i++)
					{
						//Find connecting edges.
						RcidPair rpTemp = tempRcids.ElementAt(i).Key;
						List<uint> tempRids3 = S57ObjectSearch.CNodeRcids(s57Cell.S57Edges, tempRcids.ElementAt(i).Value);
						List<uint> lstConRids = tempRcids.ElementAt(i).Value;

						//Join geometries and attributes
						if (tempRids2.Intersect(tempRids3).Count() > 0)
						{
							//List merge.
							lstRids.AddRange(lstConRids);

							//IPointCollection for src geometry.
							foreach (uint rcid in dctDataLimitSegm[rpTemp].Keys)
							{
								//Merge edge segments into src dictionary.
								dctDataLimitSegm[rpIndex].Add(rcid, dctDataLimitSegm[rpTemp][rcid]);
							}

							//IPointCollection for attribute geometry.
							IMultipoint mp2 = dctDataLimitVtxs[rpTemp];
							mp1.AddPoints(mp2.ToPointCollection());

							//Remove connecting edges.
							dctDataLimitEdgeRcids.Remove(rpTemp);
							dctDataLimitVtxs.Remove(rpTemp);
							dctDataLimitSegm.Remove(rpTemp);
						}
					}
				}
			}
		}

		/// <summary>
		/// This method removes geometries that are remote from the cell boundary.
		/// The method removes vertexes and segments that are not within 
		/// of the cell boundary.
		/// </summary>
		public static bool DataLimitGeometries(S57Cell s57Cell1, IGeometry cellEnv2)
		{
			var lstRemoveRcodePairs = new List<RcidPair>();
			Dictionary<RcidPair, List<uint>> dctCatcovPairs = s57Cell1.DctDataLimitEdgeRcids;
			Dictionary<RcidPair, IMultipoint> dctDataLimitVtxs2 = new Dictionary<RcidPair, IMultipoint>();
			Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm2 = new Dictionary<RcidPair, Dictionary<uint, List<ILine>>>();

			foreach (RcidPair rcidPair in dctCatcovPairs.Keys)
			{

				IMultipoint mp1 = new Multipoint();

				List<uint> lstRcidEdges = dctCatcovPairs[rcidPair];
				List<IPoint> lstPoints = S57ObjectSearch.EdgesToPoints(lstRcidEdges, s57Cell1.S57Edges);
				var uniquePoints = (from p in lstPoints
									select p).Distinct();
				List<IPoint> lstPoints2 = new List<IPoint>(uniquePoints);

				if (lstPoints2.Count > 0)
				{
					mp1.AddPoints(lstPoints2);

					// Rcid pairs whose vertexes do not touch the other cell's envelope are
					// dropped, together with their edge rcids.
					if (mp1.Intersects(cellEnv2) == true)
					{
						dctDataLimitVtxs2.Add(rcidPair, mp1);

						Dictionary<uint, List<ILine>> dct = S57ObjectSearch.EdgesToSegments2(lstRcidEdges, s57Cell1.S57Edges);
						dctDataLimitSegm2.Add(rcidPair, dct);
					}
					else
					{
						lstRemoveRcodePairs.Add(rcidPair);
					}
				}
				else
				{
					lstRemoveRcodePairs.Add(rcidPair);
				}
			}

			// The vertex and segment dictionaries are replaced by new ones, so only pairs that
			// passed the envelope test remain.
			s57Cell1.DctDataLimitVtxs = dctDataLimitVtxs2;
			s57Cell1.DctDataLimitEdgeSegm = dctDataLimitSegm2;
			foreach (RcidPair rp in lstRemoveRcodePairs)
			{
				s57Cell1.DctDataLimitEdgeRcids.Remove(rp);
			}
			return true;
		}

		/// <summary>
		/// This methods removes vertexes and segments that are remote or do not lie
		/// within a given distance from segments or vertexes of another geometry.
		/// </summary>
		public static void RemoveDistantGeometries(S57Cell s57Cell1, S57Cell s57Cell2, double tol, double comf)
		{
			//Comf is the comfort factor specified by the user. The value is used to extend the boundary
			//search area by the specified area.
			if (comf > 1)
				tol *= comf;

			Dictionary<RcidPair, IMultipoint> dctDataLimitVtxs1 = s57Cell1.DctDataLimitVtxs;
			Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm1 = s57Cell1.DctDataLimitEdgeSegm;
			Dictionary<RcidPair, List<uint>> dctDataLimitRcids1 = s57Cell1.DctDataLimitEdgeRcids;
			Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm2 = s57Cell2.DctDataLimitEdgeSegm;

			foreach (RcidPair rp1 in dctDataLimitVtxs1.Keys)
			{
				IMultipoint mp1 = dctDataLimitVtxs1[rp1];
				RemoveVtxs(tol, dctDataLimitSegm2, mp1);
			}

			foreach (RcidPair rp1 in dctDataLimitSegm1.Keys)
			{
				foreach (uint rid1 in dctDataLimitSegm1[rp1].Keys)
				{
					RemoveSegms(tol, dctDataLimitSegm2, dctDataLimitSegm1[rp1][rid1]);
				}
			}

			List<uint> lstRemoveRcids = new List<uint>();
			foreach (RcidPair rp1 in dctDataLimitSegm1.Keys)
			{
				//First collect rcids to remove.
				foreach (uint catcovRcid in dctDataLimitSegm1[rp1].Keys)
				{
					if (dctDataLimitSegm1[rp1][catcovRcid].Count == 0)
					{
						// An empty segment list marks its catcov rcid for removal in every rcid
						// pair, not only the pair where it became empty.
						lstRemoveRcids.Add(catcovRcid);
					}
				}
			}

			//Remove rcids.
			foreach (RcidPair rp1 in dctDataLimitSegm1.Keys)
			{
				Dictionary<uint, List<ILine>> dct = dctDataLimitSegm1[rp1];
				List<uint> lstRcids = dctDataLimitRcids1[rp1];

				foreach (uint rid in lstRemoveRcids)
				{
					if (dct.ContainsKey(rid))
						dct.Remove(rid);

					if (lstRcids.Contains(rid))
						lstRcids.Remove(rid);
				}
			}

			List<RcidPair> lstRemoveEdgeRcids = new List<RcidPair>();
			foreach (RcidPair rp1 in dctDataLimitSegm1.Keys)
			{
				// This removes an entry from dctDataLimitRcids1, which is a different dictionary
				// from the one being enumerated, so the loop is not broken.
				if (dctDataLimitRcids1[rp1].Count == 0)
				{
					dctDataLimitRcids1.Remove(rp1);
					lstRemoveEdgeRcids.Add(rp1);
				}

				IMultipoint mp1 = dctDataLimitVtxs1[rp1];
				if (mp1.Count() == 0)
				{
					dctDataLimitVtxs1.Remove(rp1);
				}
			}

			foreach (RcidPair rp in lstRemoveEdgeRcids)
			{
				dctDataLimitSegm1.Remove(rp);
			}
		}

		/// <summary>
		/// This method splits multipart data cat cov objects into 
		/// </summary>
		public static void SplitMultipartGeometries(ref S57Cell s57Cell)
		{
			Dictionary<RcidPair, IMultipoint> dctDataLimitVtxs2 = new Dictionary<RcidPair, IMultipoint>();
			Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm1 = s57Cell.DctDataLimitEdgeSegm;
			Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm2 = new Dictionary<RcidPair, Dictionary<uint, List<ILine>>>();
			Dictionary<RcidPair, List<uint>> dctDataLimitRcids2 = new Dictionary<RcidPair, List<uint>>();

			foreach (RcidPair rp1 in dctDataLimitSegm1.Keys)
			{
				Dictionary<uint, List<ILine>> dctTemp = dctDataLimitSegm1[rp1];
				List<ILine> lstTemp = new List<ILine>(dctTemp.Count * 2);
				foreach (uint cid in dctTemp.Keys)
				{
					lstTemp.AddRange(dctTemp[cid]);
				}

				bool bFound = false;
				uint countParts = 0;
				int count = 0;

				while (!bFound)
				{
					count++;
					// Each pass splits off at most one connected run of segments, so this cap
					// allows at most 10 parts per data limit. Any segments left after that are
					// dropped.
					if (count > 10) break;

					int index, indexEnd;
					IPoint pStart, pEnd;

					//Find multiple connected subsets of segments.
					S57ObjectSearch.FindEndPoints(lstTemp, out pStart, out pEnd, out index, out indexEnd);
					S57ObjectSearch.ConnectSegments(lstTemp, pStart, index, out var lstConnectedSegm, out var lstRestSegm, out bFound);

					//Ready the list for a new search.
					lstTemp.Clear();
					lstTemp.AddRange(lstRestSegm);

					if (lstConnectedSegm.Count > 0)
					{
						List<uint> tempRcids = new List<uint>();
						Dictionary<uint, List<ILine>> tempSegm = new Dictionary<uint, List<ILine>>();
						//Collect multipoints for the attribute geometry list.
						IMultipoint mp1 = new Multipoint();

						//Collect segments and attribute multipoints.
						uint id = lstConnectedSegm[0].ID;
						List<ILine> tempSegments1 = new List<ILine>();

						int cnt = 0, totSegm = lstConnectedSegm.Count;
						foreach (ILine segm in lstConnectedSegm)
						{
							cnt++;
							//Collect RCID for attributes.
							if (!tempRcids.Contains(segm.ID))
								tempRcids.Add(segm.ID);

							if (!mp1.ContainsPoint(segm.FromPoint))
								mp1.AppendPoint(segm.FromPoint);

							if (!mp1.ContainsPoint(segm.ToPoint))
								mp1.AppendPoint(segm.ToPoint);

							//Collect one line for the data limit.
							if (segm.ID == id)
							{
								tempSegments1.Add(segm);
							}
							else
							{
								tempSegm.Add(id, tempSegments1);
								tempSegments1 = new List<ILine>();
								tempSegments1.Add(segm);
							}

							id = segm.ID;

							if (cnt == totSegm)
							{
								tempSegm.Add(id, tempSegments1);
							}
						}

						int cntMp = mp1.Count();
						if (cntMp > 1)
						{
							// The first and last collected vertex are dropped, so the multipoint
							// keeps only inner vertexes. With one vertex it stays as is.
							mp1.RemovePointAt(cntMp - 1);
							mp1.RemovePointAt(0);
						}

						// The part counter goes into the key so that each split part of one rcid
						// pair gets its own entry.
						RcidPair tempRp = new RcidPair(rp1.rcid1, rp1.rcid2, countParts);
						dctDataLimitSegm2.Add(tempRp, tempSegm);
						dctDataLimitRcids2.Add(tempRp, tempRcids);
						dctDataLimitVtxs2.Add(tempRp, mp1);

						//Increment counter parts.
						countParts++;
					}
				}
			}

			s57Cell.DctDataLimitVtxs = dctDataLimitVtxs2;
			s57Cell.DctDataLimitEdgeSegm = dctDataLimitSegm2;
			s57Cell.DctDataLimitEdgeRcids = dctDataLimitRcids2;
		}

		private static void RemoveSegms(double tol, Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm2, List<ILine> lstLine)
		{
			List<ILine> lstRemoveSegm = new List<ILine>();
			foreach (ILine srcSegm in lstLine)
			{
				bool bFound = false;

				foreach (RcidPair rp2 in dctDataLimitSegm2.Keys)
				{
					foreach (uint rid2 in dctDataLimitSegm2[rp2].Keys)
					{
						foreach (ILine vtxSegm in dctDataLimitSegm2[rp2][rid2])
						{
							Point.PointLineDistance(srcSegm.FromPoint, vtxSegm, out double d1, out IPoint pntOut1);
							Point.PointLineDistance(srcSegm.ToPoint, vtxSegm, out double d2, out IPoint pntOut2);
							// A segment is kept if at least one of its end points lies within tol
							// of any segment of the other cell.
							if (d1 <= tol || d2 <= tol)
							{
								bFound = true;
								break;
							}
						}
						if (bFound) break;
					}
					if (bFound) break;
				}

				//If segment doesn't match add to remove list.
				if (!bFound)
				{
					lstRemoveSegm.Add(srcSegm);
				}
			}

			//Remove unmatched segments.
			foreach (ILine segm in lstRemoveSegm)
			{
				lstLine.Remove(segm);
			}
		}

		/// <summary>
		/// This method removes vertexes that do not lie close to segments.
		/// </summary>
		private static void RemoveVtxs(double tol, Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm2, IMultipoint mp1)
		{
			List<IPoint> lstRemoveVtxs = new List<IPoint>();
			foreach (IPoint p in mp1.ToPointCollection())
			{
				bool bFound = false;
				foreach (RcidPair rp2 in dctDataLimitSegm2.Keys)
				{
					foreach (uint rid2 in dctDataLimitSegm2[rp2].Keys)
					{
						foreach (ILine l in dctDataLimitSegm2[rp2][rid2])
						{
							Point.PointLineDistance(p, l, out double d, out IPoint pntOut);
							if (d <= tol)
							{
								bFound = true;
								break;
							}
						}
						if (bFound) break;
					}
					if (bFound) break;
				}

				if (!bFound)
				{
					lstRemoveVtxs.Add(p);
				}
			}

			foreach (IPoint p in lstRemoveVtxs)
			{
				mp1.RemovePoint(p);
			}
		}

		/// <summary>
		/// This method trims the data limit lines to fit the cell boundary.
		/// </summary>
		public static void DoTrim(S57Cell s57Cell1, Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegmClone2, double tol, double comf)
		{
			//Comf is the comfort factor specified by the user. The value is used to extend the boundary
			//search area by the specified area.
			if (comf > 1)
				tol *= comf;

			Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm1 = s57Cell1.DctDataLimitEdgeSegm;

			foreach (RcidPair rp1 in dctDataLimitSegm1.Keys)
			{
				foreach (uint rid1 in dctDataLimitSegm1[rp1].Keys)
				{
					Trim(tol, dctDataLimitSegmClone2, dctDataLimitSegm1[rp1][rid1]);
				}
			}
		}

		private static void Trim(double tol, Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm2, List<ILine> lstLine)
		{
			List<ILine> lstDouble = new List<ILine>();

			//First remove remote segments that contribute two vertexes touching the test line.
			foreach (ILine srcSegm in lstLine)
			{
				List<double[]> lstPointPointDists = new List<double[]>();

				foreach (RcidPair rp2 in dctDataLimitSegm2.Keys)
				{
					foreach (uint rid2 in dctDataLimitSegm2[rp2].Keys)
					{
						foreach (ILine vtxSegm in dctDataLimitSegm2[rp2][rid2])
						{
							Point.PointLineDistance(srcSegm.FromPoint, vtxSegm, out double d1, out IPoint pntOut1);
							Point.PointLineDistance(srcSegm.ToPoint, vtxSegm, out double d2, out IPoint pntOut2);

							if (d1 <= tol || d2 <= tol)
							{
								double[] tempDist = new double[2];

								if (d1 <= d2)
								{
									tempDist[0] = d1;
									tempDist[1] = d2;
								}
								else
								{
									tempDist[0] = d2;
									tempDist[1] = d1;
								}
								lstPointPointDists.Add(tempDist);
							}
						}
					}
				}

				if (lstPointPointDists.Count > 0)
				{
					var sortRows = (from d in lstPointPointDists
									orderby d[0] ascending, d[1] ascending
									select d);

					double[] lowPntDists = sortRows.ElementAt(0);

					// The segment is marked only when its nearest match does not have both end
					// points within tol. Segments that sit fully on the other line are kept.
					if (!(lowPntDists[0] <= tol && lowPntDists[1] <= tol))
					{
						lstDouble.Add(srcSegm);
					}
				}
			}

			//Remove overlapping segments.
			foreach (ILine srcSegm in lstDouble)
			{
				IPoint pStart = srcSegm.FromPoint;
				IPoint pEnd = srcSegm.ToPoint;

				double dRmStart = double.MaxValue, dRmEnd = double.MaxValue;
				ILine lRmStart = null, lRmEnd = null;
				foreach (RcidPair rp2 in dctDataLimitSegm2.Keys)
				{
					foreach (uint rid2 in dctDataLimitSegm2[rp2].Keys)
					{
						foreach (ILine vtxSegm in dctDataLimitSegm2[rp2][rid2])
						{
							Point.PointLineDistance(pStart, vtxSegm, out double d1, out IPoint pntOut1);
							Point.PointLineDistance(pEnd, vtxSegm, out double d2, out IPoint pntOut2);

							if (d1 < dRmStart)
							{
								dRmStart = d1;
								lRmStart = vtxSegm;
							}
							if (d2 < dRmEnd)
							{
								dRmEnd = d2;
								lRmEnd = vtxSegm;
							}
						}
					}
				}

				// When both end points are nearest to the same line of the other cell, the marked
				// segment is removed from lstLine.
				if (Line.IdenticalLines(lRmStart, lRmEnd, out bool bIdentical))
				{
					lstLine.Remove(srcSegm);
				}
			}
		}

		public static void TrimDataLimitLines(IPolygon cellEnv1, IPolygon cellEnv2, S57Cell s57Cell)
		{
			Dictionary<RcidPair, List<object>> dctFix = new Dictionary<RcidPair, List<object>>();

			foreach (RcidPair rp in s57Cell.DctDataLimitEdgeSegm.Keys)
			{
				//Catcov geometry.
				IMultipoint mp1 = s57Cell.DctDataLimitVtxs[rp];
				Dictionary<uint, List<ILine>> dctSegms = s57Cell.DctDataLimitEdgeSegm[rp];

				//Collect the changes to apply to the catcov geometry.
				Dictionary<uint, List<ILine>> dDel = new Dictionary<uint, List<ILine>>();
				Dictionary<uint, List<ILine>> dIns = new Dictionary<uint, List<ILine>>();
				List<IPoint> lDelVtxs = new List<IPoint>();
				List<IPoint> lIntvectors = new List<IPoint>();

				//Search for segments that should be removed or should be clipped by the cell envelope.
				foreach (uint key in dctSegms.Keys)
				{
					List<ILine> segments = dctSegms[key];
					List<ILine> delSegments = new List<ILine>();
					List<ILine> newSegments = new List<ILine>();

					//Select the segments to be removed and those to be clipped.
					foreach (ILine lCovSegm in segments)
					{
						var pA = lCovSegm.FromPoint;
						var pB = lCovSegm.ToPoint;

						//Check from point is in.
						var a_Pb1 = new bool[2];
						var a_Pb2 = new bool[2];

						a_Pb1[0] = Point.PointInPolygon(pA, cellEnv1);
						a_Pb1[1] = Point.PointInPolygon(pA, cellEnv2);
						a_Pb2[0] = Point.PointInPolygon(pB, cellEnv1);
						a_Pb2[1] = Point.PointInPolygon(pB, cellEnv2);

						//Case1.
						//One vertex lies in one envelope only, the other lies outside both: remove segment.
						if (a_Pb1[0] == false && a_Pb1[1] == false && a_Pb2[0] == true && a_Pb2[1] == false ||
							a_Pb1[0] == false && a_Pb1[1] == false && a_Pb2[0] == false && a_Pb2[1] == true ||
							a_Pb1[0] == false && a_Pb1[1] == true && a_Pb2[0] == false && a_Pb2[1] == false ||
							a_Pb1[0] == true && a_Pb1[1] == false && a_Pb2[0] == false && a_Pb2[1] == false)
						{
							delSegments.Add(lCovSegm);
							lDelVtxs.Add(pA);
							lDelVtxs.Add(pB);
						}

						//Case2.
						//In Out In Out
						//Or 
						//Out In Out In
						//Remove segment.
						else if (a_Pb1[0] == true && a_Pb1[1] == false && a_Pb2[0] == true && a_Pb2[1] == false ||
							a_Pb1[0] == false && a_Pb1[1] == true && a_Pb2[0] == false && a_Pb2[1] == true)
						{
							delSegments.Add(lCovSegm);
							lDelVtxs.Add(pA);
							lDelVtxs.Add(pB);
						}

						//Case3.
						//In Out In In: clip by the envelope of cell 2.
						else if (a_Pb1[0] == true && a_Pb1[1] == false && a_Pb2[0] == true && a_Pb2[1] == true)
						{
							// pA lies only in cell 1 and pB lies in both, so the segment is cut
							// where it crosses the ring of cell 2. pA is passed as the outer
							// point.
							CollectGeometryChanges(pA, pB, lCovSegm, cellEnv2.RingCollection[0].ToSegments(), lDelVtxs, lIntvectors, delSegments, newSegments);
						}

						//Case4.
						//Out In In In: clip by the envelope of cell 1.
						else if (a_Pb1[0] == false && a_Pb1[1] == true && a_Pb2[0] == true && a_Pb2[1] == true)
						{
							CollectGeometryChanges(pA, pB, lCovSegm, cellEnv1.RingCollection[0].ToSegments(), lDelVtxs, lIntvectors, delSegments, newSegments);
						}

						//Case5.
						//In In In Out: clip by the envelope of cell 2.
						else if (a_Pb1[0] == true && a_Pb1[1] == true && a_Pb2[0] == true && a_Pb2[1] == false)
						{
							// Here pB is the outer point, so the arguments are swapped and pA is
							// kept as the inner end.
							CollectGeometryChanges(pB, pA, lCovSegm, cellEnv2.RingCollection[0].ToSegments(), lDelVtxs, lIntvectors, delSegments, newSegments);
						}

						//Case6.
						//In In Out In: clip by the envelope of cell 1.
						else if (a_Pb1[0] == true && a_Pb1[1] == true && a_Pb2[0] == false && a_Pb2[1] == true)
						{
							CollectGeometryChanges(pB, pA, lCovSegm, cellEnv1.RingCollection[0].ToSegments(), lDelVtxs, lIntvectors, delSegments, newSegments);
						}
					}

					if (delSegments.Count > 0)
					{
						dDel.Add(key, delSegments);
					}

					if (newSegments.Count > 0)
					{
						dIns.Add(key, newSegments);
					}
				}

				//Store the changes to repair the geometry.
				if (lDelVtxs.Count > 0)
				{
					// The slots in this list are read back by position in CorrectDataLimitGeom:
					// removed vertexes, deleted segments, inserted segments, intersection points.
					// Keep the order the same in both places.
					List<object> lFixGeoms = new List<object>() { lDelVtxs, dDel, dIns, lIntvectors };
					dctFix.Add(rp, lFixGeoms);
				}
			}
			// The changes are gathered first and applied afterwards, because the dictionaries
			// cannot be changed while they are being enumerated above.
			CorrectDataLimitGeom(s57Cell, dctFix);

			//Remove IRcidPair by which IMutipoints do not find any reference or segments.
			List<RcidPair> rDelKeys = new List<RcidPair>();
			foreach (RcidPair rp in s57Cell.DctDataLimitEdgeRcids.Keys)
			{
				if (s57Cell.DctDataLimitEdgeRcids[rp].Count == 0)
				{
					rDelKeys.Add(rp);
				}
			}

			foreach (RcidPair rp in rDelKeys)
			{
				s57Cell.DctDataLimitEdgeRcids.Remove(rp);

				if (s57Cell.DctDataLimitEdgeSegm.ContainsKey(rp))
					s57Cell.DctDataLimitEdgeSegm.Remove(rp);

				if (s57Cell.DctDataLimitVtxs.ContainsKey(rp))
					s57Cell.DctDataLimitVtxs.Remove(rp);
			}
		}

		/// <summary>
		/// Method adds the old and new lines after looking for an intersection point on the boundary.
		/// </summary>
		private static void CollectGeometryChanges(IPoint pntOUT, IPoint pntIN, ILine segment, List<ILine> lstEnvSegm, List<IPoint> lstDelVtxs, List<IPoint> lstPntIntSect, List<ILine> lstDelSegm, List<ILine> lstNewSegm)
		{
			IPoint intersection = null;
			lstDelVtxs.Add(pntOUT);

			foreach (ILine lBound in lstEnvSegm)
			{
				// The first boundary segment that gives an intersection is used. If none does,
				// only the outer vertex is removed and the segment is left unchanged.
				intersection = Line.SegmentIntersectionBase(segment, lBound);
				if (intersection != null)
					break;
			}

			if (intersection != null)
			{
				ILine newL;
				// The new segment is always oriented with the smaller X first, so it goes from
				// left to right.
				if (intersection.X <= pntIN.X)
					newL = new Line(pntIN, intersection, segment.ID);
				else
					newL = new Line(intersection, pntIN, segment.ID);

				lstDelSegm.Add(segment);
				lstPntIntSect.Add(intersection);
				lstNewSegm.Add(newL);
			}
		}

		private static void CorrectDataLimitGeom(S57Cell s57Cell, Dictionary<RcidPair, List<object>> dctFix)
		{
			foreach (RcidPair rp in dctFix.Keys)
			{
				var v = dctFix[rp];
				IMultipoint mp1 = s57Cell.DctDataLimitVtxs[rp];

				List<IPoint> lstRemoveVtxs = (List<IPoint>)v[0];

				Dictionary<uint, List<ILine>> dInv_Seg_Rids_Del = (Dictionary<uint, List<ILine>>)v[1];
				Dictionary<uint, List<ILine>> dInv_Seg_Rids_Ins = (Dictionary<uint, List<ILine>>)v[2];

				//Intersection points with boundary.
				List<IPoint> addPoints = (List<IPoint>)v[3];

				//Remove 
				foreach (IPoint remPoint in lstRemoveVtxs)
					mp1.RemovePoint(remPoint);

				//Add intersection points to Multipoint to make it complete
				foreach (IPoint iPoint in addPoints)
					mp1.AppendPoint(iPoint);

				//Remove duplicates and add fixed lines.
				foreach (uint rid in dInv_Seg_Rids_Del.Keys)
				{
					List<ILine> delSegm = dInv_Seg_Rids_Del[rid];
					foreach (ILine segm in delSegm)
					{
						if (s57Cell.DctDataLimitEdgeSegm[rp][rid].Contains(segm))
							s57Cell.DctDataLimitEdgeSegm[rp][rid].Remove(segm);
					}

					if (dInv_Seg_Rids_Ins.ContainsKey(rid))
					{
						List<ILine> insdSegm = dInv_Seg_Rids_Ins[rid];
						foreach (ILine segm in insdSegm)
						{
							if (segm != null)
								s57Cell.DctDataLimitEdgeSegm[rp][rid].Add(segm);
						}
					}
				}

				//Remove empty edges.
				Dictionary<uint, List<ILine>> delDct = s57Cell.DctDataLimitEdgeSegm[rp];
				List<uint> lstDelKeys = new List<uint>();
				foreach (uint key in delDct.Keys)
				{
					if (delDct[key].Count == 0)
					{
						lstDelKeys.Add(key);
					}
				}

				foreach (uint key in lstDelKeys)
				{
					if (s57Cell.DctDataLimitEdgeSegm[rp].ContainsKey(key))
					{
						s57Cell.DctDataLimitEdgeSegm[rp].Remove(key);
					}

					if (s57Cell.DctDataLimitEdgeRcids[rp].Contains(key))
					{
						s57Cell.DctDataLimitEdgeRcids[rp].Remove(key);
					}
				}
			}
		}

		/// <summary>
		/// This routine pairs up shared data limits between two cells
		/// and calculates the minimum and maximum mean distance between
		/// two cells.
		/// </summary>
		public static void PairDataLimitLines(S57Cell s57Cell1, S57Cell s57Cell2, out List<DataLimitMatch> lstDataLimitMatch)
		{
			Dictionary<RcidPair, IMultipoint> dctDataLimitVtxs1 = s57Cell1.DctDataLimitVtxs;
			Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm2 = s57Cell2.DctDataLimitEdgeSegm;

			lstDataLimitMatch = new List<DataLimitMatch>();

			//Collect distance for all points to all line segments of all data limit lines.
			//Make sure to remove the first and last point from the list. Those are contributed by 
			//segment connecting lines.
			foreach (RcidPair rp1 in dctDataLimitVtxs1.Keys)
			{
				List<double> lst = new List<double>();
				DataLimitMatch dlMatch = null;

				// The end points are removed from a copy, so the cell's own multipoint keeps them;
				// a limit of two vertexes keeps both.
				IMultipoint mp = new Multipoint();
				mp.AddPoints(new List<IPoint>(dctDataLimitVtxs1[rp1].ToPointCollection()));
				int cnt = mp.Count();
				if (cnt > 2)
				{
					mp.RemovePointAt(cnt - 1);
					mp.RemovePointAt(0);
				}

				foreach (RcidPair rp2 in dctDataLimitSegm2.Keys)
				{
					List<double> tempDists = new List<double>();
					foreach (IPoint p in mp.ToPointCollection())
					{
						lst.Clear();
						Dictionary<uint, List<ILine>> dDataLimitSegm2 = dctDataLimitSegm2[rp2];

						foreach (uint key in dDataLimitSegm2.Keys)
						{
							List<ILine> lstSegement = dDataLimitSegm2[key];

							foreach (ILine segment in lstSegement)
							{
								Point.PointLineDistance(p, segment, out double dist, out IPoint pntLnNearest);
								lst.Add(dist);
							}
						}

						// the minimum distance of the current point to the target line
						double temp = lst.Min();
						tempDists.Add(temp);
					}

					//No threshold input. Continue for each data limit line found (not one paired line only).
					double meanDist = tempDists.Average();
					double minDist = tempDists.Min();
					double maxDist = tempDists.Max();

					dlMatch = new DataLimitMatch(s57Cell1.CellName, s57Cell2.CellName, rp1.rcid1, rp2.rcid1, 1.0, 1.0, meanDist, minDist, maxDist);
					dlMatch.Segments1 = s57Cell1.DctDataLimitEdgeSegm[rp1];
					dlMatch.Segments2 = s57Cell2.DctDataLimitEdgeSegm[rp2];
					dlMatch.Vertexes1 = mp;
					dlMatch.Vertexes2 = s57Cell2.DctDataLimitVtxs[rp2];
					dlMatch.EdgeRcids1 = s57Cell1.DctDataLimitEdgeRcids[rp1];
					dlMatch.EdgeRcids2 = s57Cell2.DctDataLimitEdgeRcids[rp2];

					lstDataLimitMatch.Add(dlMatch);
				}
			}
			int sz = lstDataLimitMatch.Count;
			if (sz > 1)
			{
				int split = sz / 2;
				// Matches are ordered by smallest minimum distance, then smallest maximum, and
				// only the first half is kept. Example: 5 matches give split 2, so 3 are dropped.
				// With one match nothing is cut.
				var sortList = lstDataLimitMatch.OrderBy(a => a.MinDistance).ThenBy(a => a.MaxDistance);
				List<DataLimitMatch> tempList = sortList.ToList();
				tempList.RemoveRange(split, sz - split);
				lstDataLimitMatch.Clear();
				lstDataLimitMatch.AddRange(tempList);
			}

		}

		public static void PairDataLimitLines2(S57Cell s57Cell1, S57Cell s57Cell2, out List<DataLimitMatch> lstDataLimitMatch)
		{
			Dictionary<RcidPair, IMultipoint> dctDataLimitVtxs1 = s57Cell1.DctDataLimitVtxs;
			Dictionary<RcidPair, Dictionary<uint, List<ILine>>> dctDataLimitSegm2 = s57Cell2.DctDataLimitEdgeSegm;

			lstDataLimitMatch = new List<DataLimitMatch>();

			//Collect distance for all points to all line segments of all data limit lines.
			//Make sure to remove the first and last point from the list. Those are contributed by 
			//segment connecting lines.
			foreach (RcidPair rp1 in dctDataLimitVtxs1.Keys)
			{
				List<double> lst = new List<double>();
				DataLimitMatch dlMatch = null;
				Dictionary<RcidPair, double> dctMinPointLineDists = new Dictionary<RcidPair, double>();

				IMultipoint mp = new Multipoint();
				mp.AddPoints(new List<IPoint>(dctDataLimitVtxs1[rp1].ToPointCollection()));
				int cnt = mp.Count();
				if (cnt > 1)
				{
					mp.RemovePointAt(cnt - 1);
					mp.RemovePointAt(0);
				}

				foreach (RcidPair rp2 in dctDataLimitSegm2.Keys)
				{
					Dictionary<uint, List<ILine>> dctLines = dctDataLimitSegm2[rp2];
					List<ILine> lstLine = new List<ILine>(dctLines.Count * 2);
					foreach (uint key in dctLines.Keys)
					{
						lstLine.AddRange(dctLines[key]);
					}

					double minDist = double.MaxValue;
					foreach (IPoint p in mp.ToPointCollection())
					{
						foreach (ILine segment in lstLine)
						{
							Point.PointLineDistance(p, segment, out double dist, out IPoint pntLnNearest);
							if (minDist > dist) minDist = dist;
						}
					}
					dctMinPointLineDists.Add(rp2, minDist);
				}

				if (dctMinPointLineDists.Count > 0)
				{
					var sorted = from q in dctMinPointLineDists
								 orderby q.Value
								 select q;

					RcidPair rcidPair;
					rcidPair = sorted.ElementAt(0).Key;

					dlMatch = new DataLimitMatch(s57Cell1.CellName, s57Cell2.CellName, rp1.rcid1, rcidPair.rcid1, 1.0, 1.0, 0, sorted.ElementAt(0).Value, 0);
					dlMatch.Segments1 = s57Cell1.DctDataLimitEdgeSegm[rp1];
					dlMatch.Segments2 = s57Cell2.DctDataLimitEdgeSegm[rcidPair];
					dlMatch.Vertexes1 = mp;
					dlMatch.Vertexes2 = s57Cell2.DctDataLimitVtxs[rcidPair];
					dlMatch.EdgeRcids1 = s57Cell1.DctDataLimitEdgeRcids[rp1];
					dlMatch.EdgeRcids2 = s57Cell2.DctDataLimitEdgeRcids[rcidPair];

					lstDataLimitMatch.Add(dlMatch);
				}
			}
		}


		/// <summary>
		/// Method removes data limit lines that lie on land. This may have the effect that
		/// RCIDS need to be calculated again.
		/// </summary>
		public static void RemoveDataLimitsOnLand(S57Cell s57Cell, out bool bRemoved)
		{
			bRemoved = false;
			var dlEdgeRcids = s57Cell.DctDataLimitEdgeRcids;
			List<RcidPair> lstRemoveRcidPairs = new List<RcidPair>();
			foreach (RcidPair rp in dlEdgeRcids.Keys)
			{
				var dlEdgeRcid = dlEdgeRcids[rp];

				var featuresRcids = from s57f in s57Cell.S57Features
									where s57f.OBJL == 71 && s57f.PRIM == 3
									select s57f.EdgeRCIDs;

				List<uint> rcidsOnLand = new List<uint>();
				foreach (List<uint> objRcids in featuresRcids)
				{
					//Add both enclosing edges of landmasses.
					rcidsOnLand.AddRange(objRcids);
				}

				var tempUniqueValues = rcidsOnLand.Distinct();
				List<uint> lstRcidsLandUnique = tempUniqueValues.ToList();
				lstRcidsLandUnique.Sort();

				IEnumerable<uint> les = from r in dlEdgeRcid
										where !lstRcidsLandUnique.Contains(r)
										select r;
				if (les.Count() == 0)
				{
					lstRemoveRcidPairs.Add(rp);
				}
			}

			foreach (RcidPair rp in lstRemoveRcidPairs)
			{
				bRemoved = true;

				s57Cell.HasDataLimitOnLand = true;

				s57Cell.DctDataLimitEdgeRcids.Remove(rp);
				s57Cell.DctDataLimitEdgeSegm.Remove(rp);
				s57Cell.DctDataLimitVtxs.Remove(rp);
			}
		}

		public static void SelectEdgesOnBoundary(ILine lBorder, List<S57Edge> lstEdgesOnBound, bool bHor)
		{
			S57Edge s57Edge = null;
			for (int i = lstEdgesOnBound.Count - 1; i > -1; i--)
			{
				s57Edge = lstEdgesOnBound[i];

				int count = 0;
				for (int j = 0; j < s57Edge.EdgeCoordinates.Count; j++)
				{
					//Parallel edges only.
					if (bHor)
					{
						if (s57Edge.EdgeCoordinates[j].y == lBorder.FromPoint.Y)
						{
							count++;
						}
					}
					else
					{
						if (s57Edge.EdgeCoordinates[j].x == lBorder.FromPoint.X)
						{
							count++;
						}
					}
				}
				// An edge is kept only if at least two of its coordinates lie exactly on the
				// border's Y for a horizontal border, or on its X for a vertical one. The
				// comparison is exact and has no tolerance.
				if (count < 2)
				{
					lstEdgesOnBound.RemoveAt(i);
				}
			}
		}

		private static void RemovePerpendicularSegments(ILine lBorder, List<S57Edge> lstEdges, bool bHor, out List<ILine> lstAllSegments)
		{
			lstAllSegments = new List<ILine>();

			foreach (S57Edge s57Edge in lstEdges)
			{
				List<ILine> lstSegments = S57ObjectSearch.SelectedEdgeToSegment(s57Edge);
				for (int k = lstSegments.Count - 1; k > -1; k--)
				{
					var segment = lstSegments[k];

					if (bHor)
					{
						// Only segments lying exactly on the border line are kept. Any segment
						// with an end point off that line is removed.
						if (segment.FromPoint.Y != lBorder.FromPoint.Y || segment.ToPoint.Y != lBorder.FromPoint.Y)
						{
							lstSegments.Remove(segment);
						}
					}
					else if (segment.FromPoint.X != lBorder.FromPoint.X || segment.ToPoint.X != lBorder.FromPoint.X)
					{
						lstSegments.Remove(segment);
					}
				}
				lstAllSegments.AddRange(lstSegments);
			}
		}

		/// <summary>
		/// This method selects shared vertexes and segments of two enveloping cells.
		/// The selection does not check for collinear (parallel) segments.
		/// </summary>
		public static ILine SharedDatCovCellBoundary(S57Cell s57Cell1, S57Cell s57Cell2, ILine lCellBorder, bool bHor, out List<S57Edge> lstEdges1, out List<S57Edge> lstEdges2, out uint rcid1, out uint rcid2)
		{
			//Find data coverage objects.
			ILine lTemp = null;
			lstEdges1 = new List<S57Edge>();
			lstEdges2 = new List<S57Edge>();
			rcid1 = 0;
			rcid2 = 0;

			IEnumerable<S57Feature> dataCovFts, extDatCov;
			S57ObjectSearch.FindDataCov(s57Cell1.S57Features, out dataCovFts, out extDatCov);

			//For each shared rcid merge the enexted segment lists.
			Dictionary<uint, List<ILine>> dCovRcideLinePair = new Dictionary<uint, List<ILine>>();
			Dictionary<uint, List<S57Edge>> dCovRcidEdges = new Dictionary<uint, List<S57Edge>>();
			foreach (S57Feature s57f in dataCovFts)
			{
				var s57EdgeGeoms = from s57e in s57Cell1.S57Edges
								   where s57f.EdgeRCIDs.Contains(s57e.RCID)
								   select s57e;

				List<S57Edge> lstS57EdgeGeoms = new List<S57Edge>(s57EdgeGeoms);
				// lstEdges1 is reassigned for each coverage feature; the out value becomes the
				// edges of the coverage picked below.
				lstEdges1 = new List<S57Edge>(lstS57EdgeGeoms);
				SelectEdgesOnBoundary(lCellBorder, lstEdges1, bHor);
				List<ILine> lstSegments = new List<ILine>();

				RemovePerpendicularSegments(lCellBorder, lstEdges1, bHor, out lstSegments);

				if (lstEdges1.Count > 0)
				{
					dCovRcideLinePair.Add(s57f.RCID, lstSegments);
					dCovRcidEdges.Add(s57f.RCID, lstEdges1);
				}
			}

			S57ObjectSearch.FindDataCov(s57Cell2.S57Features, out dataCovFts, out extDatCov);

			//For each shared rcid merge the enexted segment lists.
			Dictionary<uint, List<ILine>> dCovRcideLinePair2 = new Dictionary<uint, List<ILine>>();
			Dictionary<uint, List<S57Edge>> dCovRcidEdges2 = new Dictionary<uint, List<S57Edge>>();
			foreach (S57Feature s57f in dataCovFts)
			{
				var s57EdgeGeoms = from s57e in s57Cell2.S57Edges
								   where s57f.EdgeRCIDs.Contains(s57e.RCID)
								   select s57e;

				List<S57Edge> lstS57EdgeGeoms = new List<S57Edge>(s57EdgeGeoms);
				lstEdges2 = new List<S57Edge>(lstS57EdgeGeoms);
				SelectEdgesOnBoundary(lCellBorder, lstEdges2, bHor);

				List<ILine> lstSegments = new List<ILine>();

				RemovePerpendicularSegments(lCellBorder, lstEdges2, bHor, out lstSegments);

				if (lstEdges2.Count > 0)
				{
					dCovRcideLinePair2.Add(s57f.RCID, lstSegments);
					dCovRcidEdges2.Add(s57f.RCID, lstEdges2);
				}
			}

			//Attempt to find data coverage lines that lie in parallel.
			if (dCovRcideLinePair.Count == 0 || dCovRcideLinePair2.Count == 0)
				return lTemp;

			//Calculate distances.
			List<ILine> lstL1 = new List<ILine>();
			foreach (uint rid1 in dCovRcideLinePair.Keys)
			{
				List<IPoint> m1 = S57ObjectSearch.SegmentsToVertexes(dCovRcideLinePair[rid1]);
				ILine l1 = new Line();
				S57ObjectSearch.ConstructLineAlongAxis(m1, out l1, bHor);
				l1.ID = rid1;
				lstL1.Add(l1);
			}

			List<ILine> lstL2 = new List<ILine>();
			foreach (uint rid2 in dCovRcideLinePair2.Keys)
			{
				List<IPoint> m2 = S57ObjectSearch.SegmentsToVertexes(dCovRcideLinePair2[rid2]);
				ILine l2 = new Line();
				S57ObjectSearch.ConstructLineAlongAxis(m2, out l2, bHor);
				l2.ID = rid2;
				lstL2.Add(l2);
			}

			PointComparerX pc = new PointComparerX();
			PointComparerY pyc = new PointComparerY();

			ILine l1t = null, l2t = null;
			if (lstL1.Count == 1 && lstL2.Count == 1)
			{
				l1t = lstL1[0];
				l2t = lstL2[0];
				rcid1 = l1t.ID;
				rcid2 = l2t.ID;
			}
			else
			{
				Dictionary<double, ILine[]> tempLines = new Dictionary<double, ILine[]>();
				double minDist = double.MaxValue;
				ILine[] tempIL = new ILine[] { lstL1[0], lstL2[0] };

				foreach (ILine il1 in lstL1)
				{
					foreach (ILine il2 in lstL2)
					{
						Line.DistBetweenLineEndPoints(il1, il2, ref pc, ref pyc, out IComparer<IPoint> curCompr, out double dist0, out double dist1, true, true);
						double minDist2 = Math.Min(dist0, dist1);

						if (minDist2 < minDist)
						{
							tempIL[0] = il1;
							tempIL[1] = il2;
							minDist = minDist2;
							rcid1 = il1.ID;
							rcid2 = il2.ID;
						}
					}
				}

				l1t = tempIL[0];
				l2t = tempIL[1];
			}
			lstEdges1 = dCovRcidEdges[rcid1];
			lstEdges2 = dCovRcidEdges2[rcid2];

			//Performance improvement: If two lines intersect, cell boundaries are identical, the routine should return the 
			//line to set differed trim setting.
			Line.LinesTouchAtPoint(l1t, l2t, out IPoint pnt);

			// Lines that touch at a point get null back. The caller uses that to handle borders
			// that are identical.
			if (pnt != null)
			{
				return lTemp;
			}

			Point.PointLineDistance(l1t.FromPoint, l2t, out double dist1_TL, out IPoint pnt1_TL);
			Point.PointLineDistance(l1t.ToPoint, l2t, out double dist2_TL, out IPoint pnt2_TL);
			Point.PointLineDistance(l2t.FromPoint, l1t, out double dist3_TL, out IPoint pnt3_TL);
			Point.PointLineDistance(l2t.ToPoint, l1t, out double dist4_TL, out IPoint pnt4_TL);

			List<IPoint> lstPnt = new List<IPoint>();
			lstPnt.Add(pnt1_TL);
			lstPnt.Add(pnt2_TL);
			lstPnt.Add(pnt3_TL);
			lstPnt.Add(pnt4_TL);

			if (bHor)
			{
				lstPnt.Sort(pc);
			}
			else
			{
				lstPnt.Sort(pyc);
			}

			// After sorting the four foot points along the border axis, the two middle ones bound
			// the stretch both lines cover. Example: feet at x = 0, 2, 5, 7 give a shared line
			// from 2 to 5.
			lTemp = new Line(lstPnt[1], lstPnt[2]);
			return lTemp;
		}

		public static void SharedCellBoundaryEdges(S57Cell s57Cell1, ILine lBorder, List<S57Edge> lstEdgesOnBound, uint rcid, bool bHor)
		{
			RcidPair rpIndex = new RcidPair(rcid, 0);

			foreach (S57Edge e in lstEdgesOnBound)
			{
				RemoveOvershootSegments(s57Cell1, lBorder, rpIndex, e, 0, bHor);
			}

			if (s57Cell1.DctDataLimitEdgeSegm.ContainsKey(rpIndex))
			{
				Dictionary<uint, List<ILine>> dct = s57Cell1.DctDataLimitEdgeSegm[rpIndex];
				List<ILine> lstAllSegments = new List<ILine>();

				foreach (List<ILine> lstLs in dct.Values)
				{
					lstAllSegments.AddRange(lstLs);
				}

				List<IPoint> tempVtxs = S57ObjectSearch.SegmentsToVertexes(lstAllSegments);

				// A vertex multipoint is added only when there are at least two vertexes. Add
				// throws if rpIndex already has one.
				if (tempVtxs.Count > 1)
				{
					List<IPoint> tempSortedVtxs;

					if (bHor)
					{
						S57ObjectSearch.PointsAscX(tempVtxs, out tempSortedVtxs);
					}
					else
					{
						S57ObjectSearch.PointsAscY(tempVtxs, out tempSortedVtxs);
					}

					IMultipoint mp1 = new Multipoint(tempSortedVtxs);
					s57Cell1.DctDataLimitVtxs.Add(rpIndex, mp1);
				}
			}

			//Remove keys in dictionaries that do not have any segments.
			for (int i = s57Cell1.DctDataLimitEdgeSegm.Count - 1; i > -1; i--)
			{
				var kp = s57Cell1.DctDataLimitEdgeSegm.ElementAt(i);
				var rp = kp.Key;
				if (s57Cell1.DctDataLimitEdgeSegm.ElementAt(i).Value.Count == 0)
				{
					s57Cell1.DctDataLimitEdgeSegm.Remove(rp);
					s57Cell1.DctDataLimitEdgeRcids.Remove(rp);
					s57Cell1.DctDataLimitVtxs.Remove(rp);
				}
			}
		}

		/// <summary>
		/// This method removes incidental segments from data limits shared between cells,
		/// these are segments that overlap each other or those that do not span the whole
		/// data coverage length, shortest segment must be used in that case.
		/// Perpendicular lines are addressed prior to this method, cross carriage geometry.
		/// </summary>
		public static void RemoveOvershootSegments(S57Cell s57Cell1, ILine lBorder, RcidPair rp, S57Edge s57e, int countEdgeVtx, bool bHor)
		{
			List<ILine> lstLines = S57ObjectSearch.SelectedEdgeToSegment(s57e);
			List<ILine> lstLinesCl = S57ObjectSearch.SelectedEdgeToSegment(s57e);
			int i;

			foreach (ILine l in lstLinesCl)
			{
				i = lstLines.IndexOf(l);

				//Horizontal, parallel lines.
				if (bHor)
				{
					bool bCheck = l.FromPoint.Y == lBorder.FromPoint.Y && l.ToPoint.Y == lBorder.FromPoint.Y;

					if (!bCheck)
					{
						lstLines.Remove(l);
					}
					else
					{
						Point.PointLineDistance(l.FromPoint, lBorder, out double dist1, out IPoint p1_Fm);
						Point.PointLineDistance(l.ToPoint, lBorder, out double dist2, out IPoint p2_To);

						//The from point is not withn the border; continue.
						if (dist1 > 0 && dist2 == 0)
						{
							l.FromPoint = p1_Fm;
							lstLines[i] = l;
						}
						else if (dist1 == 0 && dist2 > 0)
						{
							l.ToPoint = p2_To;
							lstLines[i] = l;
						}
						else if (dist1 > 0 && dist2 > 0)
						{
							double l1Fm = l.FromPoint.X;
							double l1To = l.ToPoint.X;
							double lBord = lBorder.FromPoint.X;
							double lBordC = lBorder.ToPoint.X;

							//RemoveSegms in case segment does not span border length.
							//The element borders to delete.
							if (l1Fm < lBord && l1Fm < lBordC && l1To < lBord && l1To < lBordC ||
								l1Fm > lBord && l1Fm > lBordC && l1To > lBord && l1To > lBordC)
							{
								lstLines.Remove(l);
							}
							else if (l1Fm < lBord && l1Fm < lBordC && l1To > lBord && l1To > lBordC)
							{
								l.FromPoint = lBorder.FromPoint;
								l.ToPoint = lBorder.ToPoint;
								lstLines[i] = l;
							}
						}
					}
				}

				//Vertical, parallel lines.
				else
				{
					//If x's are not equal to the border x value delete element.
					bool bCheck = l.FromPoint.X == lBorder.FromPoint.X && l.ToPoint.X == lBorder.FromPoint.X;

					if (!bCheck)
					{
						lstLines.Remove(l);
					}
					else
					{
						Point.PointLineDistance(l.FromPoint, lBorder, out double dist1, out IPoint p1_Fm);
						Point.PointLineDistance(l.ToPoint, lBorder, out double dist2, out IPoint p2_To);

						//The from point is not withn the border; continue.
						if (dist1 > 0 && dist2 == 0)
						{
							l.FromPoint = p1_Fm;
							lstLines[i] = l;
						}
						else if (dist1 == 0 && dist2 > 0)
						{
							l.ToPoint = p2_To;
							lstLines[i] = l;
						}
						else if (dist1 > 0 && dist2 > 0)
						{
							double l1Fm = l.FromPoint.Y;
							double l1To = l.ToPoint.Y;
							double lBord = lBorder.FromPoint.Y;
							double lBordC = lBorder.ToPoint.Y;

							//RemoveSegms in case segment does not span border length.
							//The element borders to delete.
							if (l1Fm < lBord && l1Fm < lBordC && l1To < lBord && l1To < lBordC ||
								l1Fm > lBord && l1Fm > lBordC && l1To > lBord && l1To > lBordC)
							{
								lstLines.Remove(l);
							}
							else if (l1Fm < lBord && l1Fm < lBordC && l1To > lBord && l1To > lBordC)
							{
								l.FromPoint = lBorder.FromPoint;
								l.ToPoint = lBorder.ToPoint;
								lstLines[i] = l;
							}
						}
					}
				}
			}

			if (lstLines.Count == 0)
				return;

			//Fix coords, is it ordered along the x-axis.
			IPoint ptXOrd;
			int idx;
			if (bHor)
			{
				Line.OrderAscX(lstLines, out ptXOrd, out idx);
			}
			else
			{
				Line.OrderAscY(lstLines, out ptXOrd, out idx);
			}

			//Order by x
			List<ILine> lstOrdered;
			bool b;
			S57ObjectSearch.ConnectSegments(lstLines, ptXOrd, idx, out lstOrdered, out b);

			//Update the S57Cell dataCov collections with the new additions.
			if (s57Cell1.DctDataLimitEdgeRcids.ContainsKey(rp))
			{
				s57Cell1.DctDataLimitEdgeRcids[rp].Add(s57e.RCID);
				// This throws if the same edge rcid has already been added under rp.
				s57Cell1.DctDataLimitEdgeSegm[rp].Add(s57e.RCID, lstOrdered);
			}
			else
			{
				List<uint> tempUints = new List<uint>();
				tempUints.Add(s57e.RCID);
				s57Cell1.DctDataLimitEdgeRcids.Add(rp, tempUints);
				Dictionary<uint, List<ILine>> tempDct = new Dictionary<uint, List<ILine>>();
				tempDct.Add(s57e.RCID, lstOrdered);
				s57Cell1.DctDataLimitEdgeSegm.Add(rp, tempDct);
			}

		}

		/// <summary>
		/// This methods attempts to construct a coordinate system for shared cell borders.
		/// Once the coordinate system has been established SharedCellBoundary can be further
		/// used to produce the shared cell cover between two cells.
		/// </summary>
		public static ILine SharedCellBoundaryLine(S57Cell s57Cell1, S57Cell s57Cell2, out string sSide, out bool bHor)
		{
			// Test which cell boundary lines overlap (for long stretches)?
			ILine lTempW1 = new Line(s57Cell1.LLCorner, s57Cell1.ULCorner);
			ILine lTempW2 = new Line(s57Cell1.ULCorner, s57Cell1.URCorner);
			ILine lTempW3 = new Line(s57Cell1.LRCorner, s57Cell1.URCorner);
			ILine lTempW4 = new Line(s57Cell1.LLCorner, s57Cell1.LRCorner);

			ILine lTempEnv = new Line(s57Cell2.LLCorner, s57Cell2.ULCorner);
			ILine lTempEnv1 = new Line(s57Cell2.ULCorner, s57Cell2.URCorner);
			ILine lTempEnv1a = new Line(s57Cell2.LRCorner, s57Cell2.URCorner);
			ILine lTempEnv2 = new Line(s57Cell2.LLCorner, s57Cell2.LRCorner);

			ILine lTemp = null;

			//W
			sSide = "W";
			bHor = true;
			// Each side of cell 1 is tested against the opposite side of cell 2, in the order W,
			// N, E, S. W and E borders are vertical, so bHor is false for them. If nothing
			// overlaps, sSide stays "S" and null is returned.
			Line.LineOverlap(lTempW1, lTempEnv1a, out lTemp);

			if (lTemp != null)
			{
				bHor = false;
			}
			else
			{
				//N
				Line.LineOverlap(lTempW2, lTempEnv2, out lTemp);

				if (lTemp == null)
				{
					//E
					Line.LineOverlap(lTempW3, lTempEnv, out lTemp);

					if (lTemp != null)
					{
						bHor = false;
						sSide = "E";
					}
					else
					{
						//S
						Line.LineOverlap(lTempW4, lTempEnv1, out lTemp);
						sSide = "S";
					}
				}
				else
				{
					sSide = "N";
				}
			}

			return lTemp;
		}

		/// <summary>
		/// This routine tests if two cells share segements of data coverage that lie in parallel.
		/// Cell boundary y- or latitude values are important to do this check.
		/// </summary>
		public static bool DataCovSegmentsOverlap(S57Cell s57Cell1, S57Cell s57Cell2)
		{
			bool bDataCovSegmentsOverlap = false;
			//Combine all cat cov line segments to one list1 and test against those of the second cell.
			List<ILine> lstCatcovSegments1 = new List<ILine>();
			foreach (RcidPair rp1 in s57Cell1.DctDataLimitEdgeSegm.Keys)
			{
				Dictionary<uint, List<ILine>> dct1 = s57Cell1.DctDataLimitEdgeSegm[rp1];
				foreach (List<ILine> lst in dct1.Values)
				{
					lstCatcovSegments1.AddRange(lst);
				}
			}

			List<ILine> lstCatcovSegments2 = new List<ILine>();
			foreach (RcidPair rp1 in s57Cell2.DctDataLimitEdgeSegm.Keys)
			{
				Dictionary<uint, List<ILine>> dct1 = s57Cell2.DctDataLimitEdgeSegm[rp1];
				foreach (List<ILine> lst in dct1.Values)
				{
					lstCatcovSegments2.AddRange(lst);
				}
			}

			//Test all catcov segments against their counterparts.
			double dist1, dist2;
			IPoint pOut1, pOut2;

			if (lstCatcovSegments1.Count > 0 && lstCatcovSegments2.Count > 0)
			{
				foreach (ILine l1 in lstCatcovSegments1)
				{
					foreach (ILine l2 in lstCatcovSegments2)
					{
						Point.PointLineDistance(l1.FromPoint, l2, out dist1, out pOut1);
						Point.PointLineDistance(l1.ToPoint, l2, out dist2, out pOut2);

						//Distance that may be to long for double precision algebra.
						//Tinkering required to find cell boundaries.
						if (dist1 < cTolCellBound && dist2 < cTolCellBound)
						{
							bDataCovSegmentsOverlap = true;
							break;
						}
					}
					if (bDataCovSegmentsOverlap == true)
						break;
				}
			}
			return bDataCovSegmentsOverlap;
		}
	}
}
