/*
 * Pins down JointPositionHistory. These tests cover newest-first recording trimmed to the length
 * limit, gesture matching relative to a neck position and its length and tolerance limits, copying
 * by Clone, and loading from a missing file. V and Swipe are internal helpers that other test
 * classes import with using static.
 */
using System.IO;
using ALNOFEN.Kinect.SkeletonTracker;
using Microsoft.Research.Kinect.Nui;
using Xunit;

namespace ALNOFEN.Kinect.SkeletonTracker.Tests
{
    public class JointPositionHistoryTests
    {
        internal static Vector V(float x, float y, float z)
        {
            return new Vector() { X = x, Y = y, Z = z };
        }

        /// <summary>
        /// A short swipe to the right, oldest frame first, shifted by (dx, dy, dz).
        /// </summary>
        internal static JointPositionHistory Swipe(int length, float dx, float dy, float dz, int frames = 5)
        {
            JointPositionHistory history = new JointPositionHistory(JointID.HandRight, "Swipe", length);
            // With the default five frames, x runs 0, 0.1, 0.2, 0.3, 0.4 plus dx, at a fixed y and
            // z.
            for (int i = 0; i < frames; i++)
                history.RecordPosition(V(0.1f * i + dx, 0.2f + dy, 1.5f + dz));
            // The neck moves by the same shift as the hand, so every shifted swipe traces the same
            // path relative to its own neck.
            history.NeckVector = V(dx, 0.5f + dy, 2 + dz);
            return history;
        }

        [Fact]
        public void RecordPosition_KeepsNewestFirstAndTrimsToLength()
        {
            JointPositionHistory history = new JointPositionHistory(JointID.HandRight, "Hand", 2);
            // A history with nothing recorded reports the default Vector, all zeros.
            Assert.Equal(new Vector(), history.CurrentPosition);

            history.RecordPosition(V(1, 0, 0));
            history.RecordPosition(V(2, 0, 0));
            // The oldest node equals the newest: the trim must still drop the oldest.
            history.RecordPosition(V(1, 0, 0));

            // Three records into a length of 2: the first (1,0,0) is dropped, leaving the newest
            // first.
            Assert.Equal(new[] { V(1, 0, 0), V(2, 0, 0) }, history.PositionNodes);
            Assert.Equal(V(1, 0, 0), history.CurrentPosition);
        }

        [Fact]
        public void CompareForGesture_MatchesSamePathAroundAnotherNeck()
        {
            JointPositionHistory gesture = Swipe(5, 0, 0, 0);
            JointPositionHistory live = Swipe(30, 0.3f, -0.2f, 0.4f);

            // The live swipe is shifted 0.3, -0.2 and 0.4, but its neck carries the same shift, so
            // even a 0.01 tolerance matches.
            Assert.True(live.CompareForGesture(gesture, live.NeckVector, 0.01f));
        }

        [Theory]
        [InlineData(0.2f, 0, 0)]
        [InlineData(0, 0.2f, 0)]
        [InlineData(0, 0, 0.2f)]
        public void CompareForGesture_FailsWhenOneAxisIsOffByMoreThanTolerance(float dx, float dy, float dz)
        {
            JointPositionHistory gesture = Swipe(5, 0, 0, 0);
            JointPositionHistory live = Swipe(30, dx, dy, dz);

            // Here the gesture's own neck is used, not the shifted live one, so the 0.2 shift on
            // one axis stays and exceeds the 0.1 tolerance.
            Assert.False(live.CompareForGesture(gesture, gesture.NeckVector, 0.1f));
        }

        [Fact]
        public void CompareForGesture_FailsForGestureOfFewerThanFiveNodes()
        {
            // Tolerance 100 accepts any distance, so the failure can come only from the four-node
            // count.
            JointPositionHistory gesture = Swipe(4, 0, 0, 0, 4);
            JointPositionHistory live = Swipe(30, 0, 0, 0, 4);

            Assert.False(live.CompareForGesture(gesture, live.NeckVector, 100));
        }

        [Fact]
        public void CompareForGesture_FailsWhenLiveHistoryIsShorterThanGesture()
        {
            // A six-node gesture against five live nodes; tolerance 100 again rules out distance
            // as the cause.
            JointPositionHistory gesture = Swipe(6, 0, 0, 0, 6);
            JointPositionHistory live = Swipe(30, 0, 0, 0, 5);

            Assert.False(live.CompareForGesture(gesture, live.NeckVector, 100));
        }

        [Fact]
        public void Clone_CopiesNodesAndLeavesSourceAlone()
        {
            JointPositionHistory source = Swipe(5, 0, 0, 0);
            JointPositionHistory copy = source.Clone();

            Assert.Equal(source.PositionNodes, copy.PositionNodes);
            Assert.Equal(source.NeckVector, copy.NeckVector);
            Assert.Equal(source.GestureName, copy.GestureName);
            Assert.Equal(source.HistoricNodesLength, copy.HistoricNodesLength);

            // The copy already holds five nodes at length 5, so this record trims one. The source
            // still ends on its last swipe node, (0.4, 0.2, 1.5).
            copy.RecordPosition(V(9, 9, 9));
            Assert.Equal(5, copy.PositionNodes.Count);
            Assert.Equal(V(0.4f, 0.2f, 1.5f), source.CurrentPosition);
        }

        [Fact]
        public void LoadPositionHistory_OfMissingFile_IsNull()
        {
            // A random name under the temp folder, never created, so no file exists there.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            Assert.Null(JointPositionHistory.LoadPositionHistory(path));
        }
    }
}
