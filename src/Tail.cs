/*
 * Builds a ribbon mesh that trails behind a target transform. Start fills resolution + 1 samples
 * with the target's current pose and builds the mesh once. Each LateUpdate then shifts the samples
 * back by one, puts the new pose at index 0, caps the spacing and rewrites vertices, normals and
 * UVs in place. Each sample becomes two vertices, so the vertex count and triangle indices stay
 * fixed after Start. Shape choices recolor the material, and a DOTween sequence can pulse its
 * _Alpha.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 
/// Draw a straight line and making a fading out trail at the tail of the line.
/// 
/// </summary>
[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]

public class Tail : MonoBehaviour
{
	public enum Shape{
		RECTANGLE = 0,
		TRIANGLE,
		CIRCLE,
		STAR
	}
	public Color startColor;
	public Color endColor;
	public Transform target = null; 						// Target to follow
	public Vector3 offset = new Vector3 (0, 0, 0);
	/// <summary>
	/// Arrays hold resolution + 1 samples, and the spacing cap divides by resolution, so it must be
	/// positive.
	/// </summary>
	public int resolution; 								// Line resolution
	/// <summary>
	/// Caps each segment at spread / resolution; for example, spread 5 and resolution 10 give at
	/// most 0.5 units per segment.
	/// </summary>
	public float spread; 									// Total length of the line
	/// <summary>
	/// Each edge sits width away from the centre line, so the strip is 2 * width across.
	/// </summary>
	public float width; 									// Width of line strip
	public Vector3[] linePoints;
	private Vector3[] dirRight;
	private Vector3[] dirUp;
	private Vector3[] verticesArray;
	private Vector3[] normalsArray;
	private Vector2[] uvArray;
	private MeshFilter mf;
	private Mesh mesh;
	/// <summary>
	/// Running UV offset, lowered by spread / move_time every second so the texture scrolls along
	/// the trail.
	/// </summary>
	private float sum_distance=0f;

	public bool isDraw = false;
	/// <summary>
	/// Seconds for the UV u coordinate to shift by 1.0, that is, by one full spread.
	/// </summary>
	public float move_time;

	/// <summary>
	/// Falls back to this object's transform when target is unset or destroyed, using Unity's
	/// Object bool conversion.
	/// </summary>
	Transform Target {
		get {
			if (target) {
				return target;
			} 
			return transform;
		}
	}

	void Start ()
	{
		if (target == null) {
			target = transform;
		}

		// Allocated once here; LateUpdate, UpdateMesh and reset index these arrays in step, so
		// changing resolution later does not resize them.
		linePoints = new Vector3[resolution + 1];
		dirRight = new Vector3[resolution + 1];
		dirUp = new Vector3[resolution + 1];

		// Make the length of the trail all the same when start
		for (int i = 0; i < linePoints.Length; i++) {
			linePoints [i] = Target.position;
			dirRight [i] = Target.right;
			dirUp [i] = Target.up;
		}
		CreateMesh (linePoints, dirRight, dirUp);

		// Reading renderer.material gives this renderer its own material instance, so the color
		// and alpha changes below affect only this trail.
		if (material == null) {
			material = GetComponent<MeshRenderer>().material;
		}
	}

	void Update ()
	{
        
    }

	/// <summary>
	/// Runs after every Update of the frame, so the head sample matches where the target is
	/// rendered.
	/// </summary>
	void LateUpdate ()
	{
		// Save new position + right + up at the top of the array
		for (int i = (linePoints.Length - 1); i > 0; i--) {
			linePoints [i] = linePoints [i - 1];
			dirRight [i] = dirRight [i - 1];
			dirUp [i] = dirUp [i - 1];
		}
		
		// New nearest element is target position + right + up;
		linePoints [0] = Target.position;
		dirRight [0] = Target.right;
		dirUp [0] = Target.up;
		
		// Adjust the array to look consistent at low speed (i.e. low spread and high resolution)
		for (int i = 1; i < linePoints.Length; i++) {
			// Worked case: spread 5, resolution 10 gives a limit of 0.5; neighbours 2 apart give
			// distanceRatio 0.25, pulling the point to 0.5 from its predecessor in the same
			// direction. Going outward from the head, each cap uses the already-capped previous
			// point.
			if( Mathf.Abs( Vector3.Distance( linePoints[i-1] , linePoints[i] ) ) > (spread/resolution) ){
				float distanceRatio = (spread/resolution) / Mathf.Abs( Vector3.Distance( linePoints[i-1] , linePoints[i] ) );
				
				linePoints[i] = Vector3.Lerp( linePoints[i-1] , linePoints[i] , distanceRatio );
				dirRight[i] = Vector3.Lerp( dirRight[i-1] , dirRight[i] , distanceRatio );
				dirUp[i] = Vector3.Lerp( dirUp[i-1] , dirUp[i] , distanceRatio );
			}
		}
		UpdateMesh(linePoints, dirRight, dirUp);
	}

	Transform GetTarget ()
	{
		if (Target != null)
			return Target;
		else
			return transform;
	}

	public void setTarget(Transform Target)
	{
		target = Target;
	}
	/// <summary>
	/// Creates a mesh.
	/// </summary>
	/// <param name="linePoints">Line points.</param>
	/// <param name="dirRight">Dir right.</param>
	/// <param name="dirUp">Dir up.</param>
	void CreateMesh (Vector3[] linePoints, Vector3[] dirRight, Vector3[] dirUp)
	{
		// Make line points into mesh points
		mf = GetComponent<MeshFilter> ();
		mesh = new Mesh ();
		mf.mesh = mesh;
		
		// Two vertices per sample: the even index is the left edge (minus right * width), the odd
		// index is the right edge.
		verticesArray = new Vector3[linePoints.Length * 2];
		normalsArray = new Vector3[linePoints.Length * 2];
		uvArray = new Vector2[linePoints.Length * 2];
		
		List<int> triList = new List<int> ();
		List<Color> colorList = new List<Color> ();

		for (int x = 0; x < linePoints.Length; x++) {
			Vector3 dir_WidthAdj = dirRight [x] * (width);
			verticesArray [x * 2] = linePoints [x] - dir_WidthAdj;
			normalsArray [x * 2] = dirUp [x];
			// Color fades from startColor at the head to endColor at the tail; with 11 samples,
			// sample 5 gets t = 0.5.
			Color c = Color.Lerp ( startColor,endColor,x*1.0f/(linePoints.Length-1));
			verticesArray [x * 2 + 1] = linePoints [x] + dir_WidthAdj;
			normalsArray [x * 2 + 1] = dirUp [x];
			
			colorList.Add (c);
			colorList.Add (c);
		}
		
		// Each pair of neighbouring samples forms a quad of two triangles. The break keeps x + 3
		// in range; for example, 22 vertices give 10 quads and 60 indices.
		for (int x = 0; x < verticesArray.Length; x += 2) {
			// Triangles form after the 4th point
			if (x + 3 >= verticesArray.Length) {
				break;
			}
			// 1st tri 
			triList.Add (x);
			triList.Add (x + 1);
			triList.Add (x + 3);
			// 2nd tri 
			triList.Add (x);
			triList.Add (x + 3);
			triList.Add (x + 2);
		}
		
		// Placeholder UVs; UpdateMesh overwrites all of them on the first LateUpdate.
		for (int x = 0; x < verticesArray.Length; x += 2) {
			uvArray [x] = new Vector2 (0.0f, 1.0f);
			uvArray [x + 1] = new Vector2 (1.0f, 1.0f);
		}
		mesh.vertices = verticesArray;
		mesh.normals = normalsArray;
		mesh.uv = uvArray;
		mesh.colors = colorList.ToArray ();
		mesh.triangles = triList.ToArray ();
		mesh.RecalculateBounds ();
		mesh.MarkDynamic ();
	}

    /// <summary>
    /// Writes into the arrays made by CreateMesh, so the sample count must match; colors and
    /// triangles stay as built.
    /// </summary>
    void UpdateMesh(Vector3[] lineSegmentPositions, Vector3[] lineSegmentRights, Vector3[] lineSegmentUps)
    {
        float sum = 0f;
        // u falls by 1 / move_time per second; for example, spread 5 and move_time 0.5 lower u by
        // 2 every second.
        sum_distance -= Time.deltaTime * (spread / (move_time));
        float sum2 = sum + sum_distance;
        for (int i = 0; i < lineSegmentPositions.Length; i++)
        {
            Vector3 posRightVectorAdj = lineSegmentRights[i] * width;
            verticesArray[i * 2] = lineSegmentPositions[i] - posRightVectorAdj;
            normalsArray[i * 2] = lineSegmentUps[i];

            verticesArray[i * 2 + 1] = lineSegmentPositions[i] + posRightVectorAdj;
            normalsArray[i * 2 + 1] = lineSegmentUps[i];

            // u is the path length walked from the head plus the scroll offset, over spread, so
            // the texture follows the real curve rather than the sample index.
            sum2 += i == 0 ? 0f : Vector3.Distance(lineSegmentPositions[i], lineSegmentPositions[i - 1]);
            uvArray[i * 2] = new Vector2(sum2 / spread, 0f);
            uvArray[i * 2 + 1] = new Vector2(sum2 / spread, 1f);
            
        }
        mesh.vertices = verticesArray;
        mesh.normals = normalsArray;
        mesh.uv = uvArray;
        mesh.RecalculateBounds();
    }

    public void reset()
    {
		// Needs Start to have run, since it allocates the arrays. Collapses every sample onto the
		// target, so the trail restarts at zero length.
		if (!gameObject.activeSelf)
			return;
        for (int i = 0; i < linePoints.Length; i++)
        {
            linePoints[i] = Target.position;
            dirRight[i] = Target.right;
            dirUp[i] = Target.up;
        }
        UpdateMesh(linePoints, dirRight, dirUp);
    }

    public void draw()
    {
        reset();
        if (shape != preShape)
        {
            changePath();
        }
        this.isDraw = true;
    }

    public void stop()
    {
        this.isDraw = false;
    }

	public void setPreShape(Shape shape)
	{
		preShape = shape;
		changePath();
	}

	/// <summary>
	/// Copies preShape into shape and colors the material from trail_colors in enum order,
	/// RECTANGLE 0 through STAR 3.
	/// </summary>
	private void changePath()
    {
		if (material == null) {
			material = GetComponent<MeshRenderer>().material;
		}
		shape = preShape;
		switch (shape)
		{
			case Shape.RECTANGLE:
                material.color = trail_colors[0];
				break;
			case Shape.TRIANGLE:
                material.color = trail_colors[1];
				break;
			case Shape.CIRCLE:
                material.color = trail_colors[2];
				break;
			case Shape.STAR:
                material.color = trail_colors[3];
			break;
		}
	}
	DG.Tweening.Sequence invincible_trail_sequence;
    /// <summary>
    /// Kills any running sequence first, so only one loop drives _Alpha. The new one fades to 0 and
    /// back to 1 every 0.5 s and loops forever (-1).
    /// </summary>
    public void Invincible()
    {
		if (invincible_trail_sequence != null) {
			invincible_trail_sequence.Kill();
			invincible_trail_sequence = null;
		}
		invincible_trail_sequence = DOTween.Sequence().Append(material.DOFloat(0f, "_Alpha", 0.25f))
			.Append(material.DOFloat(1f, "_Alpha", 0.25f)).
				SetLoops(-1);
    }
    public void InvincibleOff()
    {
		// Kill stops the tween where it stands, so _Alpha keeps the value it had at that moment.
		if (invincible_trail_sequence == null)
			return;
		invincible_trail_sequence.Kill();
		invincible_trail_sequence = null;
    }


	private Shape shape;
	private Shape preShape;
	Material material;
    public Texture[] texture;
	/// <summary>
	/// Indexed by Shape value in changePath, so it needs at least four entries.
	/// </summary>
	private Color[] trail_colors = new Color[] {
        //粉红
        new Color(240f/255,0f/255,68f/255), 
        //海蓝
        new Color(0f/255,209f/255,240f/255), 
        //明黄
        new Color(240f/255, 215f/255,0f/255),
        //紫色,
        new Color(160f/255,0f/255,240f/255)
    };

    public void UpdateTexture()
    {
    }
}
