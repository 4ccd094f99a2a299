/*
 * Holds the control points of a road spline and answers position, direction and normal queries
 * along it, by spline percent or by distance along the road. Points and roadCells are parallel
 * lists that the add, insert, remove and clear methods keep the same length. The Spline is created
 * lazily from Type and copies Points only while its own array is empty, so a filled spline does
 * not see later edits; BuildPath goes through ClearPoints to empty it first. BuildPath also fills
 * the cells that GetPercent needs for distance-based queries.
 */
using UnityEngine;
using System.Collections.Generic;
using Dreamteck.Splines;
using System;

public class SplineRoad : MonoBehaviour {
    [System.Serializable]
    public class RoadCell
    {
        /// <summary>
        /// 当前点的开始长度
        /// </summary>
        public double start;

        /// <summary>
        /// 当前点结束长度
        /// </summary>
        public double length;
    }
    public bool DrawGizmos;

    /// <summary>
    /// Whole spline length, set by UpdateLength.
    /// </summary>
    public float Length;
	public float GizmosNodeBallSize = 0.1f;
	public Spline.Type Type = Spline.Type.BSpline;
	public List<SplinePoint> Points = new List<SplinePoint>();
    public List<RoadCell> roadCells = new List<RoadCell>();
	
	private Spline _spline;
	public Spline Spline{
		get {
			if (_spline == null)
			{
                _spline = new Spline(Type);
			}
			return _spline;
		}
		set
		{
			_spline = value;
		}
	}

    /// <summary>
    /// One result object reused by each Evaluate call in GetDirectionPer and GetNormalPer; only its
    /// vectors are returned.
    /// </summary>
    SplineResult _curResult = new SplineResult();
    /// <param name="position">Position.</param>
    public void AddPoint(Vector3 position)
    {
        Points.Add(new SplinePoint(position));
        roadCells.Add(new RoadCell());
    }

    /// <param name="index">Index.</param>
    /// <param name="position">Position.</param>
    public void InsertPoint(int index, Vector3 position)
    {
        index = Mathf.Max(index, 0);

        if (index >= this.Points.Count)
        {
            AddPoint(position);
        }
        else
        {
            this.Points.Insert(index, new SplinePoint(position));
            this.roadCells.Insert(index, new RoadCell());
        }

    }

    /// <param name="index">Index.</param>
    public void RemovePoint(int index)
    {
        if (index >= this.Points.Count || index<0)
        {
            return;
        }

        this.Points.RemoveAt(index);
        this.roadCells.RemoveAt(index);
    }

    public void ClearPoints()
    {
        this.Points.Clear();
        this.roadCells.Clear();
        // The spline copies the points again when it is next used.
        Spline.points = new SplinePoint[0];
    }

    [ContextMenu("Reset Spline")]
    void ResetSpline()
    {
        _spline = new Spline(Type);
    }
	
    void Awake()
    {
        // Copies the serialized points into the spline before the road material is applied.
        Spline.points = this.Points.ToArray();
        ChangeRoad();
    }

    public void ChangeRoad()
    {
        // Loads the material at the path of the road picked by the game context's road_config and
        // sets it as this renderer's shared material.
        GetComponent<Renderer>().sharedMaterial = Zenritix.Unity.SingletonScript<Zenritix.Unity.GameObjects.ResourcesMgr>.Instance.LoadRes<Material>(Zenritix.Unity.SingletonScript<GameModel>.Instance.GetRoad(jalriNor.Cs.Singleton<GameContext>.Instance.road_config).mPath, false);
    }
    void CheckSpline()
	{
		// Runs before every query, so a spline cleared since the last query is refilled first.
		if (Spline.points.Length == 0) {
            Spline.points = this.Points.ToArray ();
		}
	}

	public Vector3 GetPositionPer(double percent) {
		CheckSpline ();
        return Spline.EvaluatePosition(percent);
	}

	public Vector3 GetDirectionPer(double percent) {
		CheckSpline ();
        Spline.Evaluate(_curResult, percent);
        return _curResult.direction;
    }

    public Vector3 GetNormalPer(double percent)
    {
        CheckSpline();
        Spline.Evaluate(_curResult, percent);
        return _curResult.normal;
    }

    /// <summary>
    /// 指定位置的坐标
    /// </summary>
    /// <param name="length"></param>
    public Vector3 GetPosition(double length)
    {
        CheckSpline();

        return GetPositionPer(GetPercent(length));
    }

    /// <summary>
    /// 指定位置的百分比位置
    /// </summary>
    /// <param name="length"></param>
    double GetPercent(double length)
    {
        CheckSpline();
        // Scans from the last cell back and takes the first whose start is not past length.
        // Negative lengths, or no cells, give 0, and lengths past the last start fall into the
        // last cell.
        for (int i = roadCells.Count - 1; i >= 0; i--)
        {
            if (length >= roadCells[i].start)
            {
                // Each span counts as 1/(count−1) of the percent range. Starts 0, 10, 30 and
                // length 20 give (10/20)/2 = 0.25 past point 1's percent. A cell of zero length,
                // such as the last one, gives its own point's percent.
                var pre = roadCells[i].length > 0 ? ((length - roadCells[i].start) / roadCells[i].length) / (roadCells.Count - 1) : 0;

                return pre + Spline.GetPointPercent(i);
            }
        }
        return 0;
    }

    /// <summary>
    /// 指定位置的方向
    /// </summary>
    /// <param name="length"></param>
    public Vector3 GetDirection(double length)
    {
        CheckSpline();
        return GetDirectionPer(GetPercent(length));
    }

    public Vector3 GetNormal(double length)
    {
        CheckSpline();
        return GetNormalPer(GetPercent(length));
    }

    public void BuildPath(List<Vector3> nodes)
    {
        this.ClearPoints();
        for (int i = 0; i < nodes.Count; i++)
        {
            AddPoint(nodes[i]);
        }
        // This must run after the new points are added and before the cells are filled, since it
        // copies them into the emptied spline.
        UpdateLength();
        for (int i = 0; i < nodes.Count; i++)
        {
            if (i == 0)
            {
                roadCells[i].start = 0;
            }
            else
            {
                // A cell's start is the spline length from point 0 to its point, and its length is
                // the span to the next point. Spans of 10 and 20 give starts 0, 10, 30 and lengths
                // 10, 20, 0.
                roadCells[i].start = Spline.CalculateLength(Spline.GetPointPercent(0), Spline.GetPointPercent(i));
            }
            if (i != nodes.Count - 1)
            {
                roadCells[i].length = Spline.CalculateLength(Spline.GetPointPercent(i), Spline.GetPointPercent(i+1));
            }
            else
            {
                roadCells[i].length = 0;
            }
        }
    }

    public void UpdateLength()
    {
        if (Spline.points.Length == 0)
        {
            Spline.points = this.Points.ToArray();
        }
        this.Length = Spline.CalculateLength(0, 1);
    }

    /// <param name="type">Type.</param>
    public void SetType(Spline.Type type)
    {
        // Changes the live spline only; Type stays as it was, so a spline remade by ResetSpline or
        // the getter uses Type again.
        this.Spline.type = type;
    }

    public List<Vector3> GetPoints()
    {
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < this.Points.Count; i++)
        {
            points.Add(this.Points[i].position);
        }

        return points;
    }

    /// <summary>
    /// 绘制分割线
    /// </summary>
    /// <param name="path"></param>
    /// <param name="color"></param>
    /// <param name="method"></param>
    private void DrawPathHelper(Vector3[] path, Color color, string method)
    {

        // Draws a red polyline over the whole spline in path.Length·20 pieces, so a 3-element path
        // gives 60; the path's contents are not read. Gizmos.color is set back to the passed color
        // at the end.
        Vector3 preV = GetPosition(0);
        Gizmos.color = color;
        int smoothAmount = path.Length * 20;
        float vdis = 0;
        var c = Gizmos.color;
        Gizmos.color = Color.red;
        for (int i = 1; i <= smoothAmount; i++)
        {
            var currentV = (float)i / smoothAmount;
            vdis += currentV;
            Vector3 position = GetPositionPer(currentV);
            if (method == "gizmos") Gizmos.DrawLine(position, preV);
            else if (method == "handles")
            {
                Debug.LogError("iTween Error: Drawing a path with Handles is temporarily disabled because of compatability issues with Unity 2.6!");
            }
            preV = position;
        }
        Gizmos.color = c;
    }
}
