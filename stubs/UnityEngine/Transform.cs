// Stand-in for the Unity engine (not the engine itself): the hierarchy and local pose of an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();

        internal Transform()
        {
        }

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Sets the rotation from angles in degrees, turned about Z, then X, then Y.
        /// </summary>
        public Vector3 localEulerAngles
        {
            set
            {
                localRotation = Multiply(Multiply(Axis(0, 1, 0, value.y), Axis(1, 0, 0, value.x)), Axis(0, 0, 1, value.z));
            }
        }

        /// <summary>
        /// Only relinks the child and leaves its local position, rotation and scale as they were,
        /// unlike Unity, whose SetParent(parent) changes them to keep the world pose.
        /// </summary>
        public void SetParent(Transform parent)
        {
            this.parent?._children.Remove(this);
            this.parent = parent;
            parent?._children.Add(this);
            Engine.Wake(gameObject);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToList().GetEnumerator();
        }

        private static Quaternion Axis(float x, float y, float z, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float sin = (float)Math.Sin(half);
            return new Quaternion(x * sin, y * sin, z * sin, (float)Math.Cos(half));
        }

        private static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }
}
