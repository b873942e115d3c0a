/*
 * Draws red gizmo lines joining the two paths' points at equal t, every 0.1 up to the shorter
 * path's MaxT.
 */
using System.Linq;
using SplinePath;
using UnityEngine;

public class DoublePathVisualizer : MonoBehaviour
{

    public Path Path1;
    public Path Path2;

    private void OnDrawGizmos()
    {
        if (Path1 == null || Path2 == null)
            return;

        for (float i = 0; i <= Mathf.Min(Path1.MaxT, Path2.MaxT) + 0.0001f; i += 0.1f)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(Path1.Point(i), Path2.Point(i));
        }
    }
}
