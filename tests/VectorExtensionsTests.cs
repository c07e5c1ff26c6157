/*
 * Checks the Vector extensions with worked numbers. ScaleToScreen maps onto a 640 by 480 screen
 * with Y turned over and values clamped to the edges. ScaleToScreenAccurate shrinks x as depth
 * grows and falls back to the flat mapping at zero depth. GetDist measures in all three axes.
 */
using ALNOFEN.Kinect.SkeletonTracker.Utils;
using Microsoft.Research.Kinect.Nui;
using Xunit;
using static ALNOFEN.Kinect.SkeletonTracker.Tests.JointPositionHistoryTests;

namespace ALNOFEN.Kinect.SkeletonTracker.Tests
{
    public class VectorExtensionsTests
    {
        [Fact]
        public void ScaleToScreen_MapsOntoPixelsWithYTurnedOverAndClamps()
        {
            // x 0.5 lands three quarters across, at 480 of 640. y 0.5, turned over, lands a
            // quarter down, at 120 of 480. Z passes through unchanged.
            Vector inside = V(0.5f, 0.5f, 2).ScaleToScreen(640, 480);
            Assert.Equal(480, inside.X);
            Assert.Equal(120, inside.Y);
            Assert.Equal(2, inside.Z);

            Vector outside = V(2, 2, 0).ScaleToScreen(640, 480);
            Assert.Equal(640, outside.X);
            Assert.Equal(0, outside.Y);
        }

        [Fact]
        public void ScaleToScreenAccurate_DividesByZ_AndTakesFlatMappingAtZeroZ()
        {
            Assert.Equal(400, V(0.5f, 0, 4).ScaleToScreenAccurate(640, 480, 1, 1).X);
            // At z 0 the result matches ScaleToScreen's 480 for x 0.5.
            Assert.Equal(480, V(0.5f, 0, 0).ScaleToScreenAccurate(640, 480, 1, 1).X);
        }

        [Fact]
        public void GetDist_IsThreeDimensional()
        {
            // sqrt(1 + 4 + 4) = 3, compared to five decimal places.
            Assert.Equal(3, V(1, 2, 2).GetDist(V(0, 0, 0)), 5);
        }
    }
}
