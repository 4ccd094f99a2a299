/*
 * Draws a trail behind the object with a LineRenderer. Each frame the stored points shift back one
 * slot and the first point takes the current position. Each later point is then pulled toward the
 * point before it, so no segment is longer than length divided by (vertextCount - 1).
 */
using UnityEngine;
 
[RequireComponent(typeof(LineRenderer))]
public class TailLineRenderer : MonoBehaviour
{
    public float length = 0.0f;
    public int vertextCount = 20;
 
    private LineRenderer lineRenderer;
    private Vector3[] vertices;
     
    void Start()
    {
        // At least two points keep the (vertextCount - 1) divisor in LateUpdate above zero.
        if (vertextCount < 2)
        {
            vertextCount = 2;
        }
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(vertextCount);
        vertices = new Vector3[vertextCount];
 
        //init the vertices array & linerenderer
        for (int i = 0; i < vertextCount; i++)
        {
            // All points start at the spawn position, so the trail begins collapsed.
            vertices[i] = transform.position;
            lineRenderer.SetPosition(i, vertices[i]);            
        }
    }
 
    public void LateUpdate()
    {
        //update position
        for (int i = vertices.Length - 1; i > 0; i--)
        {
            // The shift runs from the end, so each point moves back one slot before its source is
            // overwritten.
            vertices[i] = vertices[i - 1];
        }
 
        //update length
        for (int i = 0; i < vertextCount; i++)
        {
            if (i == 0)
            {
                vertices[i] = transform.position;
            }
            else
            {
                float currentLength = Vector3.Distance(vertices[i - 1], vertices[i]);
                // For example, length 1.9 with 20 points gives 0.1 per segment. With length 0,
                // every point collapses onto the head.
                float fixedLength = length / (vertextCount - 1);
 
                if (currentLength > fixedLength)
                {
                    // For example, a 0.3 segment gives a ratio of 1/3, so the point lands 0.1 from
                    // its predecessor. Segments already short enough are left untouched.
                    float ratio = fixedLength / currentLength;
                    vertices[i] = Vector3.Lerp(vertices[i - 1], vertices[i], ratio);
                }                               
            }
            lineRenderer.SetPosition(i, vertices[i]);            
        }
    }
}
