/*
 * Extension methods that split a 4x4 transform matrix into a rotation and a position. Each
 * quaternion component's size comes from the matrix diagonal. Then x, y and z take their signs
 * from off-diagonal differences, and w stays non-negative.
 */
using UnityEngine;

namespace LIV.SDK.Unity {

    public static class Extensions {

        private static float _copysign (float sizeval, float signval) {
            return Mathf.Sign(signval) == 1 ? Mathf.Abs(sizeval) : -Mathf.Abs(sizeval);
        }

        public static Quaternion GetRotation(this Matrix4x4 matrix) {
            Quaternion quaternion = new Quaternion() {
                w = Mathf.Sqrt( Mathf.Max( 0, 1 + matrix.m00 + matrix.m11 + matrix.m22 ) ) / 2,
                x = Mathf.Sqrt( Mathf.Max( 0, 1 + matrix.m00 - matrix.m11 - matrix.m22 ) ) / 2,
                y = Mathf.Sqrt( Mathf.Max( 0, 1 - matrix.m00 + matrix.m11 - matrix.m22 ) ) / 2,
                z = Mathf.Sqrt( Mathf.Max( 0, 1 - matrix.m00 - matrix.m11 + matrix.m22 ) ) / 2
            };
            // Sqrt yields only magnitudes, so the sign of m21 - m12 sets x. For a 90° turn about
            // Z, m10 = 1 and m01 = -1, so z ends at +0.707.
            quaternion.x = _copysign(quaternion.x, matrix.m21 - matrix.m12);
            quaternion.y = _copysign(quaternion.y, matrix.m02 - matrix.m20);
            quaternion.z = _copysign(quaternion.z, matrix.m10 - matrix.m01);

            return quaternion;
        }

        public static Vector3 GetPosition(this Matrix4x4 matrix) {
            return new Vector3(matrix.m03, matrix.m13, matrix.m23);
        }
    }
}
