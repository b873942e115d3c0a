/*
 * Evaluates a cubic Bezier spline whose nodes and handle arms are stored relative to the object's
 * own position, so moving the object moves the whole curve. A parameter t picks a segment by its
 * integer part and the place inside that segment by its fraction. Point is the single evaluator
 * that ClosestPoint, ClosestPosition and the gizmo all go through. GetNode wraps indices, so a
 * looping path gains a last segment from the final node back to the first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SplinePath
{
    /// <summary>
    /// Is a Vector3 based cubic bezier spline
    /// </summary>
    [Serializable]
    public class Path : MonoBehaviour
    {
        /// <summary>
        /// A list of Points on the path
        /// </summary>
        [SerializeField]public
            List<PathNode> Nodes;
        /// <summary>
        /// When true, MaxT equals NodeCount and adds the closing segment: with four nodes MaxT is 4
        /// looped and 3 open.
        /// </summary>
        public bool Loop;

        /// <summary>
        /// Amount of nodes on the path
        /// </summary>
        public int NodeCount { get { return Nodes.Count; } }

        /// <summary>
        /// The max value of t
        /// </summary>
        public float MaxT { get { return NodeCount - (Loop ? 0 : 1); } }


        /// <summary>
        /// Returns t of the closest point on the path with respects to a given relation
        /// </summary>
        public float ClosestPoint( Vector3 pos , Vector3 mask )
        {
            // Scaling both sides by the mask lets callers ignore axes: a mask of (1,0,1) compares
            // only x and z.
            pos.Scale(mask);
            int nIndex=0;
            float lDistance = float.MaxValue;
            for (int i = 0; i < Nodes.Count; i++)
            {
                var dist = Vector3.Distance(pos, Vector3.Scale(Nodes[i].Position + transform.position, mask));

                if (dist < lDistance)
                {
                    lDistance = dist;
                    nIndex    = i;
                }
            }

            lDistance = float.MaxValue;
            float result = 0.0f;
            // Refines around the nearest node by sampling one segment either side in steps of
            // 0.001; with nearest node 3 that is t from 2 to 4, about 2000 calls to Point. An open
            // path cuts the window at 0 and MaxT; a looped one wraps it, so node 0 also samples
            // the closing segment from MaxT - 1 to MaxT.
            for (float i = Loop ? nIndex - 1 : Mathf.Max(0, nIndex - 1); i <= (Loop ? nIndex + 1 : Mathf.Min(MaxT, nIndex + 1)); i += 0.001f)
            {
                float t = Loop ? (i + MaxT) % MaxT : i;
                Vector3 p = Point(t);
                p.Scale(mask);
                var dist = (pos - p).sqrMagnitude;

                if (dist < lDistance)
                {
                    result = t;
                    lDistance = dist;
                }
            }
            
            return result;

        }

        /// <summary>
        /// Returns the closest point on the path with respects to a given relation
        /// </summary>
        public Vector3 ClosestPosition(Vector3 pos, Vector3 mask)
        {
            return Point(ClosestPoint(pos, mask));
        }

        /// <summary>
        /// Returns a PathNode, given an index
        /// </summary>
        public PathNode GetNode(int i)
        {
            // Adding Count before the modulo maps -1 to the last node, and a looping Point asking
            // for index Count gets node 0.
            return Nodes[(i + Nodes.Count) % Nodes.Count];
        }

        /// <summary>
        /// Returns the Vector3 of the path, given t;
        /// </summary>
        public Vector3 Point(float t)
        {
            //Return the end nodes when t is outside a non-looping path
            if (t < 0 && !Loop)
            {
                // On open paths, t below 0 or at or beyond the last segment returns an end node,
                // so t past MaxT yields the last node.
                return Nodes.First().Position + transform.position;
            }
            if ((int)t >= Nodes.Count - 1 && !Loop)
            {
                return Nodes.Last().Position + transform.position;
            }
            // With four nodes, t = 1.25 uses nodes 1 and 2; each arm is an offset added to its
            // node, giving the two inner control points.
            var p1 = GetNode((int)t).Position + transform.position;
            var p1Right = GetNode((int)t).RightArm + p1;
            var p2 = GetNode((int)t + 1).Position + transform.position;
            var p2Left = GetNode((int)t + 1).LeftArm + p2;

            // Only the fraction is kept: 1.25 becomes 0.25, weighting the four points by 0.421875,
            // 0.421875, 0.140625 and 0.015625.
            t %= 1;
            return (float)Math.Pow(1 - t, 3) * p1 + 3 * (float)Math.Pow(1 - t, 2) * t * p1Right + 3 * (1 - t) * t * t * p2Left + t * t * t * p2;
		}

    #region Gizmo


        private void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            for (float i = 0; i < MaxT; i += 0.01f)
            {
                Gizmos.DrawLine(Point(i), Point(i + 0.01f));
            }

        }

    #endregion
	
	}
}
