/*
 * Stores one spline node: a position relative to its path's object and two handle arms as offsets
 * from that position. Unless Broken, setting either arm turns the other to point exactly opposite
 * while keeping its own length, so the curve stays smooth through the node.
 */
using System;
using UnityEngine;

namespace SplinePath
{
    /// <summary>
    /// Is a Point on a Path Class
    /// </summary>
    [Serializable]
    public class PathNode
    {
        public Vector3 Position;
        public bool Broken;
        [SerializeField]
        private Vector3 _leftArm;
        public Vector3 LeftArm
        {
            get { return _leftArm; }
            set
            {
                if (_leftArm == value) return;
                _leftArm = value;
                // Example: left (-5,0,0), then right set to (0,0,2), turns left to (0,0,-5).
                if (!Broken)
                    _rightArm = Vector3.RotateTowards(_rightArm, -_leftArm, (float)Math.PI * 2.0f, 0);
            }
        }
        [SerializeField]
        private Vector3 _rightArm;
        public Vector3 RightArm
        {
            get { return _rightArm; }
            set
            {
                if (_rightArm == value) return;
                _rightArm = value;
                if (!Broken)
                    _leftArm = Vector3.RotateTowards(_leftArm, -_rightArm, (float)Math.PI * 2.0f, 0);
            }
        }

        public PathNode(Vector3 position)
        {
            Position = position;
            _leftArm = Vector3.left * 5.0f;
            _rightArm = Vector3.right * 5.0f;
        }
    }
}
