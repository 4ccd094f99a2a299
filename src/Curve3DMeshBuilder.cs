/*
 * Builds a flat ribbon mesh of fixed width along the spline of the SplineRoad on the same object.
 * Nodes are kept in nodeList; BuildPath pushes them into that spline and UpdateNode reads them
 * back. BuildMesh samples the spline rather than nodeList, so the spline must already hold the
 * nodes. It then offsets the samples to both sides, interleaves the two edges into vertex pairs,
 * adds UVs and triangles, and refills the one Mesh that Init creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dreamteck.Splines;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(SplineRoad))]
[ExecuteInEditMode]
public class Curve3DMeshBuilder : MonoBehaviour {

	[HideInInspector]
	public List<Vector3> nodeList = new List<Vector3>();

	public string meshName = "test";

	public bool drawGizmos = true;

	/// <summary>
	/// Samples per node span in CalculateCurve; with 3 nodes and 200, the strip gets 400 sample
	/// points.
	/// </summary>
	public int smooth = 200;

	/// <summary>
	/// Full strip width; each edge sits half of it from the sampled curve.
	/// </summary>
	public float width = 5f;

	/// <summary>
	/// 贴图为竖直方向,沿起点至终点走向铺砌
	/// </summary>
	public float uvTiling = 200f;
	/// <summary>
	/// Gets or sets the spline road.
	/// </summary>
	/// <value>The spline road.</value>
	public SplineRoad SplineRoad {
		get {
			if (_splineRoad == null) {
				_splineRoad = GetComponent<SplineRoad>();
			}

			return _splineRoad;
		}
		set {
			_splineRoad = value;
		}
	}

	public Mesh _mesh;
	private SplineRoad _splineRoad;

	void Awake() 
	{
	}

	void Init()
	{
		if (_mesh == null) {
			_mesh = new Mesh();
			_mesh.name = meshName;
			GetComponent<MeshFilter>().mesh = _mesh;
		}
	}
		
	/// <param name="position">Position.</param>
	public void AddNode(Vector3 position)
	{		
		this.nodeList.Add(position);
		
	}

	/// <param name="index">Index.</param>
	/// <param name="position">Position.</param>
	public void InsertNode(int index, Vector3 position)
	{
		// Negative indexes insert at the front, and any index at or past the end appends.
		index = Mathf.Max(index, 0);

		if (index>=this.nodeList.Count) {
			AddNode(position);
		}else
		{
			this.nodeList.Insert(index, position);
		}
		
	}

	/// <param name="index">Index.</param>
	public void RemoveNode(int index)
	{
		if (index>=this.nodeList.Count || index<0) {
			return;
		}

		this.nodeList.RemoveAt(index);
	}
	
	public void ClearNodes()
	{
		this.nodeList.Clear();
	}

	public void BuildPath()
	{
		SplineRoad.BuildPath(this.nodeList);
	}

	public void UpdateNode()
	{
		// Replaces the list with a new list of the spline road's point positions.
		this.nodeList = SplineRoad.GetPoints();
	}

	public bool BuildMesh() 
	{
		Init();
		// The mesh is cleared before the node check, so with fewer than two nodes it is left empty
		// and false is returned.
		_mesh.Clear();
		if (this.nodeList.Count < 2) {
			return false;
		}

		var points = CalculateCurve(this.nodeList, this.smooth, false);
		var vertices = GetVertices(points, this.width * 0.5f);
		var vertexUV = GetVerticesUV(points);
		Vector3[] vertices_array = new Vector3 [vertices.Count];
		Vector2 [] vertexUV_array = new Vector2[vertexUV.Count];
		// For N samples there are 2N vertices and N−1 quads of two triangles each, which is 6(N−1)
		// = (2N−2)·3 indexes.
		int[] triangles = new int[(vertices.Count-2) * 3];
		for (int i=0;i<vertices.Count;i++)
		{
			vertices_array[i].Set(vertices[i].x, vertices[i].y, vertices[i].z);
		}

		for (int i=0;i<vertexUV.Count;i++)
		{
			vertexUV_array[i].Set(vertexUV[i].x, vertexUV[i].y);
		}
			
		// Even vertices are the outer edge and odd ones the inner edge. Each step joins pair
		// k−2/k−1 to pair k/k+1; for k = 2 the triangles are (0,2,1) and (1,2,3).
		for (int k = 2;k < vertices.Count;k += 2)
		{
			int index = (k - 2) * 3;
			triangles[index] = k-2;
			triangles[index + 1] = k;
			triangles[index + 2] = k-1;
			triangles[index + 3] = k-1;
			triangles[index + 4] = k;
			triangles[index + 5] = k+1;
		}
			
		_mesh.vertices = vertices_array;
		_mesh.triangles = triangles;
		_mesh.uv = vertexUV_array;

		_mesh.RecalculateNormals();

		return true;
	}

	/// <summary>
	/// Samples the SplineRoad spline at evenly spaced percents; the points argument only supplies
	/// the count, and curveClose adds one span. With 2 spans and smooth 200 it takes 400 samples at
	/// 0, 0.0025, … up to 0.9975.
	/// </summary>
	public List<Vector3> CalculateCurve(IList<Vector3> points, int smooth, bool curveClose)
	{
		int count = points.Count;
		int pointCount = curveClose ? count : count - 1;
		int verticeCount = (smooth + 1) * pointCount;
		
		var vertices = new List<Vector3>(verticeCount);


		var increment = 0f;
		var runTime = 1.0f / smooth / pointCount;

		for (int i = 0; i < pointCount; i++)
		{
			for (int j = 0; j < smooth; j++)
			{
				vertices.Add(this.SplineRoad.GetPositionPer(increment));
				increment += runTime;
			}
		}
		
		return vertices;
	}

	public struct CurveSegment3D
	{
		public Vector3 point1;
		public Vector3 point2;

		public CurveSegment3D(Vector3 point1, Vector3 point2)
		{
			this.point1 = point1;
			this.point2 = point2;
		}

		public Vector3 SegmentVector { get { return this.point2 - this.point1; } }
	}
		
	List<CurveSegment3D> GetSegments(List<Vector3> points)
	{
		List<CurveSegment3D> segments = new List<CurveSegment3D>(points.Count - 1);
		
		for (int i = 1; i < points.Count; i++)
		{
			segments.Add(new CurveSegment3D(points[i - 1], points[i]));
		}
		
		return segments;
	}

	/// <summary>
	/// Returns 2 × points.Count vertices, outer then inner for each sample point.
	/// </summary>
	List<Vector3> GetVertices(List<Vector3> points, float expands)
	{
		var segments = GetSegments(points);
		
		List<CurveSegment3D> outterSegments = new List<CurveSegment3D>(segments.Count);
		List<CurveSegment3D> innerSegments = new List<CurveSegment3D>(segments.Count);
		
		for (int i = 0; i < segments.Count; i++)
		{
			// Rotates the segment 90° about Y and drops its height, so for a segment along +X the
			// outer line lies toward +Z.
			var direction = new Vector3(-segments[i].SegmentVector.z, 0, segments[i].SegmentVector.x).normalized;
			outterSegments.Add(new CurveSegment3D(segments[i].point1 + direction * expands, segments[i].point2 + direction * expands));
			innerSegments.Add(new CurveSegment3D(segments[i].point1 - direction * expands, segments[i].point2 - direction * expands));
		}
		
		List<Vector3> outterLine = new List<Vector3>(points.Count);
		List<Vector3> innerLine = new List<Vector3>(points.Count);
		
		// Each offset line gets one point per sample: the first segment's start, one per joint and
		// the last segment's end. At a joint the neighbouring segments' intersection is used if
		// found, else the later segment's start.
		for (int i = 0; i < outterSegments.Count; i++)
		{
			if (i == 0)
			{
				outterLine.Add(outterSegments[0].point1);
			}
			else
			{
				Vector3 candidate;
				var isIntersected = TryCalculateLinesIntersection(outterSegments[i - 1], outterSegments[i], out candidate, 0.1f);
				if (!isIntersected) { candidate = outterSegments[i].point1; }
				outterLine.Add(candidate);
			}

			if (i == outterSegments.Count - 1)
			{
				outterLine.Add(outterSegments[i].point2);
			}

		}
		
		for (int i = 0; i < innerSegments.Count; i++)
		{
			if (i == 0)
			{
				innerLine.Add(innerSegments[0].point1);
			}
			else
			{
				Vector3 candidate;
				var isIntersected = TryCalculateLinesIntersection(innerSegments[i - 1], innerSegments[i], out candidate, 0.1f);
				if (!isIntersected) { candidate = innerSegments[i].point1; }
				innerLine.Add(candidate);
			}
			
			if (i == innerSegments.Count - 1)
			{
				innerLine.Add(innerSegments[i].point2);
			}

		}
		
		var lines = new List<Vector3>(points.Count * 2);
		
		for (int i = 0; i < points.Count; i++)
		{
			lines.Add(outterLine[i]);
			lines.Add(innerLine[i]);
		}
		
		return lines;
	}
		
	List<Vector2> GetVerticesUV(List<Vector3> points)
	{
		// U grows with distance along the samples so the strip spans 0 to uvTiling; V is 1 on the
		// outer edge and 0 on the inner one, in GetVertices' interleaved order.
		var lineUV = new List<Vector2>(points.Count * 2);
		
		var totalDistance = 0f;
		var currentDistance = 0f;
		var perUV = 0f;
		
		for (int i = 1; i < points.Count; i++)
		{
			totalDistance += Vector3.Distance(points[i - 1], points[i]);
		}

		// With a total of 50 and uvTiling 200, perUV is 4, so a sample 10 units along gets U = 40.
		perUV = uvTiling / totalDistance;
		
		for (int i = 0; i < points.Count; i++)
		{
			if (i == 0)
			{
				lineUV.Add(new Vector2(0, 1));
				lineUV.Add(new Vector2(0, 0));
				continue;
			}

			// The last pair is pinned to exactly uvTiling rather than computed from distance.
			if (i == points.Count -1)
			{
				lineUV.Add(new Vector2(uvTiling, 1));
				lineUV.Add(new Vector2(uvTiling, 0));
				continue;
			}

			currentDistance +=  Vector3.Distance(points[i - 1], points[i]);
			var finalOne = currentDistance*perUV;

			lineUV.Add(new Vector2(finalOne, 1));
			lineUV.Add(new Vector2(finalOne, 0));
		}
		
		return lineUV;
	}

	bool TryCalculateLinesIntersection(CurveSegment3D segment1, CurveSegment3D segment2, out Vector3 intersection, float angleLimit)
	{
		intersection = Vector3.zero;
		return false;
	}
}
