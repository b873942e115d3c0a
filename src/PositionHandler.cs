using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using SplinePath;

// positionhandler controls a set of points, where we want to calculate the average and min/max

[ExecuteInEditMode]
public class PositionHandler : MonoBehaviour {
    public Path path;

    public List<Transform> Transforms;
    public Transform Average, Midpoint, Distance, Leftmost, Righttmost;

    private void Start() {
        if (path == null) Debug.LogWarning("PositionHandler has no assigned path");
    }

    void LateUpdate() {
        // get object points
        Vector3 sum = Vector3.zero;
        var trans = Transforms.Where(t => t != null && t.gameObject.activeSelf);
        // if this is a path - calc path position
        var objs = (path != null) ? trans.Select(x => path.ClosestPosition(x.position, Vector3.one)) : trans.Select(x => x.position);
        var pos_list = objs as IList<Vector3> ?? objs.ToList();
        if (pos_list.Count() == 0) return;

        foreach (var pos in pos_list) sum += pos;

        Average.position = sum / pos_list.Count();

        float maxdist = 0;
        var dir = Vector3.zero;

        var origin = Average.position;

        //find the two most distant candidates
        foreach (var pos in pos_list) {
            // project onto right axis of camera...
            var line = Vector3.Project(pos - Average.position, Camera.main.transform.right);
            var linemagnitude = line.magnitude;

            if (linemagnitude > maxdist) {
                maxdist = linemagnitude;
                dir = line;
                origin = pos;
            }
        }


        // if there is only one item - return it
        if (pos_list.Count() <= 1) {
            // no min / max points - only one unique spot
            Midpoint.position = origin;
            Distance.position = new Vector3(5, 0, 0);
            Leftmost.position = origin;
            Righttmost.position = origin;
        } else {
            maxdist = 0;
            var second = origin;

            foreach (var pos in pos_list) {
                // project onto right axis of camera...
                var line = Vector3.Project(pos - origin, Camera.main.transform.right);
                var linemagnitude = line.magnitude;

                if (linemagnitude > maxdist) {
                    maxdist = linemagnitude;
                    second = pos;
                }
            }

            // if path - snap midpoint to the path
            Midpoint.position = (path != null) ? path.ClosestPosition((origin + second) / 2, Vector3.one) : (origin + second) / 2;

            Distance.position = new Vector3(Vector3.Distance(origin, Midpoint.position), 0, 0);


            Leftmost.position = (Vector3.Dot(dir, Camera.main.transform.right) > 0) ? second : origin;
            Righttmost.position = (Vector3.Dot(dir, Camera.main.transform.right) > 0) ? origin : second;
        }
    }

    // debug check
    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(Midpoint.position, 1f);
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(Average.position, 1f);

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(Leftmost.position, 0.5f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(Righttmost.position, 0.5f);
    }

}
