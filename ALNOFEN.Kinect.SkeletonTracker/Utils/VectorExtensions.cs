/*
 * Maps Kinect skeleton coordinates to pixel positions, either directly or with a perspective
 * divide by depth, and measures straight-line distance between two vectors. Both mappings go
 * through Scale, which puts raw 0 at the screen's centre, negates Y for screen coordinates and
 * clamps the result to the screen.
 */
using System;
using Microsoft.Research.Kinect.Nui;

namespace ALNOFEN.Kinect.SkeletonTracker.Utils
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Numerator of the perspective factor, so a point at depth 2 keeps its raw X and Y.
        /// </summary>
        const float projectionPlaneDist = 2;

        public static Vector ScaleToScreen(this Vector vector, int maxPixelX, int maxPixelY, float maxRawX, float maxRawY)
        {            
            Vector newVector = new Vector()
            {
                X = Scale(maxPixelX, maxRawX, vector.X),
                Y = Scale(maxPixelY, maxRawY, -vector.Y),
                Z = vector.Z,
                W = vector.W
            };
            return newVector;
        }

        public static Vector ScaleToScreenAccurate(this Vector vector, int maxPixelX, int maxPixelY, float maxRawX, float maxRawY)
        {
            // Zero depth would divide by zero, so it falls back to the flat mapping.
            if (vector.Z == 0.0f) return ScaleToScreen(vector, maxPixelX, maxPixelY, maxRawX, maxRawY);

            // Example: Z 4 gives factor 0.5, so raw X 0.4 projects to 0.2.
            float projectionScale = projectionPlaneDist / vector.Z;
            float projectionX = vector.X * projectionScale;
            float projectionY = -vector.Y * projectionScale;

            Vector newVector = new Vector()
            {
                X = Scale(maxPixelX, maxRawX, projectionX),
                Y = Scale(maxPixelY, maxRawY, projectionY),
                Z = vector.Z,
                W = vector.W
            };
            return newVector;
        }

        public static Vector ScaleToScreen(this Vector vector, int maxPixelX, int maxPixelY)
        {
            // Assumes raw coordinates span -1 to 1.
            return vector.ScaleToScreen(maxPixelX, maxPixelY, 1, 1);
        }

        private static float Scale(int maxPixel, float maxSkeleton, float position)
        {
            // Example with 640 pixels and range 1: position 0.5 gives 320·0.5 + 320 = 480, and -1
            // gives 0. Values outside the range are clamped, and maxPixel/2 is integer division,
            // so 641 centres at 320.
            float value = ((maxPixel / maxSkeleton) / 2 * position) + (maxPixel / 2);

            if (value > maxPixel)
            {
                return maxPixel;
            }

            if (value < 0)
                return 0;
            return value;
        }

        #region GetDist

        /// <summary>
        /// The two square roots in turn give the same result as sqrt(x²+y²+z²).
        /// </summary>
        public static float GetDist(this Vector vectorA, Vector vectorB)
        {
            float x = vectorA.X - vectorB.X;
            float y = vectorA.Y - vectorB.Y;
            float z = vectorA.Z - vectorB.Z;
            // Square and add...
            double r1 = Math.Sqrt(x * x + y * y);
            // Take the square root of the resulting value...
            double r2 = Math.Sqrt(r1 * r1 + z * z);
            // Return R2, our resulting distance.
            return (float)r2;
        }
        #endregion
    }
}
