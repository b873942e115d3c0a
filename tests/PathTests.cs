/*
 * Checks the SplinePath Bezier path and its nodes, and the camera and position components that
 * read paths or transforms. Line makes a Path at an origin with one node per point, each with
 * one-unit arms to the left and right, so a path along the x axis stays on that axis; CombatTests
 * and AnimationTests reuse it. T makes a bare marker Transform for the components to write their
 * results to.
 */
using System.Linq;
using SplinePath;
using UnityEngine;
using Xunit;

public class PathTests : Scene
{
    internal static Path Line(Vector3 origin, params Vector3[] points)
    {
        var path = Add<Path>("path");
        path.transform.position = origin;
        foreach (var p in points) path.Nodes.Add(new PathNode(p) { LeftArm = Vector3.left, RightArm = Vector3.right });
        return path;
    }

    [Fact]
    public void PathEvaluatesItsBezierAndFindsTheClosestT()
    {
        var path = Line(new Vector3(0, 0, 1), Vector3.zero, new Vector3(3, 0, 0), new Vector3(6, 0, 0));
        // Point adds the path's origin, so t 1, node 1 at (3, 0, 0), gives (3, 0, 1).
        Near(new Vector3(3, 0, 1), path.Point(1));
        Near(new Vector3(4.5f, 0, 1), path.Point(1.5f));
        // The second argument evidently masks out y, so the query acts as (1.5, 0, 1) and lands
        // halfway along the first segment, t 0.5.
        Assert.InRange(path.ClosestPoint(new Vector3(1.5f, 5, 1), new Vector3(1, 0, 1)), 0.49f, 0.51f);
        path.GetNode(1).RightArm = Vector3.up;
        // Segment 1 now has the control points (3,0,0), (3,1,0), (5,0,0) and (6,0,0); at t 0.5 the
        // weights 1, 3, 3, 1 over 8 give x 33/8 = 4.125 and y 3/8 = 0.375.
        Near(new Vector3(4.125f, 0.375f, 1), path.Point(1.5f));
        Assert.Equal(2, path.MaxT);
        // A query past the last node clamps to the end point (6, 0, 1).
        Near(new Vector3(6, 0, 1), path.ClosestPosition(new Vector3(9, 0, 1), Vector3.one));
        Assert.Same(path.Nodes[2], path.GetNode(-1));
        path.Loop = true;
        Assert.Equal(3, path.MaxT);
        // Looping adds a closing segment from node 2 back to node 0 with the control points 6, 7,
        // -1 and 0 in x; at t 0.5 that gives (6 + 21 - 3 + 0) / 8 = 3.
        Near(new Vector3(3, 0, 1), path.Point(2.5f));
        Assert.InRange(path.ClosestPoint(path.Point(2.9f) + Vector3.up, new Vector3(1, 0, 1)), 2.89f, 2.91f);
    }

    [Fact]
    public void SettingOneArmTurnsTheOtherOppositeUnlessBroken()
    {
        var node = new PathNode(Vector3.zero);
        node.RightArm = new Vector3(0, 0, 2);
        // LeftArm turns opposite the new right arm but keeps its own length of 5, not 2.
        Near(new Vector3(0, 0, -5), node.LeftArm);
        node.Broken = true;
        node.LeftArm = Vector3.up;
        // Once Broken is set, changing one arm leaves the other unchanged.
        Near(new Vector3(0, 0, 2), node.RightArm);
    }

    static Transform T() => new GameObject("marker").transform;

    [Fact]
    public void PositionHandlerSpansTheActiveTransforms()
    {
        MainCamera(new Vector3(0, 0, -10));
        var handler = Add<PositionHandler>();
        foreach (var x in new[] { 0f, 4f, 10f, 50f })
        {
            handler.Transforms.Add(new GameObject("player").transform);
            handler.Transforms.Last().position = new Vector3(x, 0, 0);
        }
        handler.Transforms[3].gameObject.SetActive(false);
        (handler.Average, handler.Midpoint, handler.Distance, handler.Leftmost, handler.Righttmost) = (T(), T(), T(), T(), T());
        Steps(1);
        // The inactive transform at 50 is ignored, so the average is (0 + 4 + 10) / 3 = 14/3 and
        // the midpoint of the extremes is 5.
        Near(new Vector3(14 / 3f, 0, 0), handler.Average.position);
        Near(new Vector3(5, 0, 0), handler.Midpoint.position);
        Near(new Vector3(5, 0, 0), handler.Distance.position);
        Near(Vector3.zero, handler.Leftmost.position);
        Near(new Vector3(10, 0, 0), handler.Righttmost.position);
        handler.path = Line(new Vector3(0, 0, 2), Vector3.zero, new Vector3(12, 0, 0));
        Steps(1);
        // With a path set, Righttmost is placed on the path, whose origin is at z 2, so it reads
        // (10, 0, 2).
        Near(new Vector3(10, 0, 2), handler.Righttmost.position);
        handler.Transforms.ForEach(t => t.gameObject.SetActive(false));
        Steps(1);
        // With no transform active, the markers keep their last positions.
        Near(new Vector3(10, 0, 2), handler.Righttmost.position);
    }

    [Fact]
    public void CameraZoomMovesAlongZoomVectorByTheCurvedClampedDistance()
    {
        var zoom = Add<CameraZoom>();
        zoom.PlayerDistance = new GameObject("distance").transform;
        zoom.PlayerDistance.position = new Vector3(8, 0, 0);
        zoom.Camera = new GameObject("camera").transform;
        (zoom.ZoomVector, zoom.Scale, zoom.Speed) = (new Vector3(0, 0, -1), 1, 1);
        zoom.ZoomCurve = AnimationCurve.Linear(0, 0, 1, 1);
        zoom.SpeedCurve = AnimationCurve.Linear(0, 1, 1, 1);
        Steps(1);
        // A speed curve of constant 1 moves the camera only 0.1 along ZoomVector in one step.
        Near(new Vector3(0, 0, -0.1f), zoom.Camera.localPosition);
        zoom.SpeedCurve = new AnimationCurve();
        Steps(1);
        // An empty AnimationCurve has no keys; with it, the camera reaches (0, 0, -5) in a single
        // step.
        Near(new Vector3(0, 0, -5), zoom.Camera.localPosition);
    }

    [Fact]
    public void FollowObjectFollowsAndLookatFaces()
    {
        var target = new GameObject("target").transform;
        target.position = new Vector3(3, 0, 4);
        Add<followObject>().Target = target;
        var eye = Add<lookat>();
        eye.target = target;
        Steps(1);
        Near(target.position, Object.FindObjectOfType<followObject>().transform.position);
        // The target lies 5 units away along a 3-4-5 triangle, so the unit direction is (0.6, 0,
        // 0.8).
        Near(new Vector3(0.6f, 0, 0.8f), eye.transform.forward);
    }

    [Fact]
    public void CameraFollowsItsPathTowardTheTargetAtTheCurvesSpeed()
    {
        var mover = Add<CameraDoublePathMovement>("camera");
        mover.TrackingPath = Line(Vector3.zero, Vector3.zero, new Vector3(10, 0, 0));
        mover.CameraPath = Line(new Vector3(0, 5, -10), Vector3.zero, new Vector3(10, 0, 0));
        mover.transform.position = new Vector3(0, 5, -10);
        (mover.TargetTransform, mover.FocusOffsett) = (new GameObject("target").transform, Vector3.up);
        mover.TargetTransform.position = new Vector3(5, 0, 0);
        (mover.SpeedCurve, mover.Speed) = (AnimationCurve.Linear(0, 1, 1, 1), 10);
        Steps(1);
        // Speed 10 times the curve value 1 over a 0.1 s step moves the camera 1 unit along its
        // path, and it faces the target plus FocusOffsett, (5, 1, 0).
        Near(new Vector3(1, 5, -10), mover.transform.position);
        Near((new Vector3(5, 1, 0) - mover.transform.position).normalized, mover.transform.forward);
        Steps(10);
        // The camera stops at x 5, level with the target, instead of going on to the end of the
        // path.
        Near(new Vector3(5, 5, -10), mover.transform.position);
        (mover.Limit, mover.MaxT) = (true, 0.2f);
        Steps(10);
        // With MaxT 0.2 the camera is held at Point(0.2). Line's one-unit arms put the control
        // points at x 0, 1, 9 and 10, so that point is at x of about 1.33, not 2.
        Near(mover.CameraPath.Point(0.2f), mover.transform.position);
    }

    [Fact]
    public void FrustrumPlanesSitOnTheCamerasSidePlanes()
    {
        var cam = MainCamera(new Vector3(0, 0, -5));
        var planes = Add<FrustrumPlanes>();
        (planes.LeftPlane, planes.RightPlane, planes.LeftTarget, planes.RightTarget) = (T(), T(), T(), T());
        planes.LeftTarget.position = planes.RightTarget.position = new Vector3(0, 0, 10);
        Steps(1);
        var left = cam.WorldToScreenPoint(planes.LeftPlane.position);
        var right = cam.WorldToScreenPoint(planes.RightPlane.position);
        Assert.InRange(left.x, -0.1f, 0.1f);
        Assert.InRange(right.x, 1919.9f, 1920.1f);
        // CalculateFrustumPlanes lists the left plane first, and its normal points into the
        // frustum, so LeftPlane.up has positive x and RightPlane.up negative x.
        Near(GeometryUtility.CalculateFrustumPlanes(cam)[0].normal, planes.LeftPlane.up);
        Assert.True(planes.LeftPlane.up.x > 0.5f && planes.RightPlane.up.x < -0.5f);
    }
}
