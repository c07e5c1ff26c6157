using ALNOFEN.Kinect.SkeletonTracker;
using PowerPoint.SlideShow;
using Xunit;
using static ALNOFEN.Kinect.SkeletonTracker.Tests.JointPositionHistoryTests;

namespace ALNOFEN.Kinect.SkeletonTracker.Tests
{
    public class GestureHandlerTests
    {
        /// <summary>
        /// The "previous" gesture: the swipe going back, oldest frame first.
        /// </summary>
        static JointPositionHistory SwipeBack(int length, float dx)
        {
            JointPositionHistory history = new JointPositionHistory(Microsoft.Research.Kinect.Nui.JointID.HandRight, "Back", length);
            // i runs 4 down to 0, so x goes from 0.4 + dx to dx: Swipe's path walked backwards.
            for (int i = 4; i >= 0; i--)
                history.RecordPosition(V(0.1f * i + dx, 0.2f, 1.5f));
            history.NeckVector = V(dx, 0.5f, 2);
            return history;
        }

        [Fact]
        public void HandleGesture_TurnsOnAndBackAndEmptiesHistory()
        {
            SlideShowStandIn slideShow = new SlideShowStandIn();
            GestureHandler handler = new GestureHandler(slideShow.Window, Swipe(5, 0, 0, 0), SwipeBack(5, 0), 0.1f);

            // Hand and neck are both shifted 0.3 on x, so the path seen from the neck is the same
            // as the five-node "next" gesture.
            JointPositionHistory live = Swipe(30, 0.3f, 0, 0);
            Assert.True(handler.HandleGesture(live, live.NeckVector));
            Assert.Equal(2, slideShow.CurrentSlide);
            Assert.Empty(live.PositionNodes);

            live = SwipeBack(30, 0.3f);
            Assert.True(handler.HandleGesture(live, live.NeckVector));
            Assert.Equal(1, slideShow.CurrentSlide);
        }

        [Fact]
        public void HandleGesture_OffPathTurnsNothing()
        {
            SlideShowStandIn slideShow = new SlideShowStandIn();
            GestureHandler handler = new GestureHandler(slideShow.Window, Swipe(5, 0, 0, 0), SwipeBack(5, 0), 0.1f);

            JointPositionHistory live = Swipe(30, 0, 0, 0);
            // The neck given here is at y 0.8, against the swipe's own 0.5, so seen from it the
            // path is 0.3 off on y, more than the 0.1 tolerance.
            Assert.False(handler.HandleGesture(live, V(0, 0.8f, 2)));
            Assert.Equal(1, slideShow.CurrentSlide);
            // With no match, all five recorded nodes stay in place.
            Assert.Equal(5, live.PositionNodes.Count);
        }

        [Fact]
        public void HandleGesture_SkipsNullGesture()
        {
            SlideShowStandIn slideShow = new SlideShowStandIn();
            GestureHandler handler = new GestureHandler(slideShow.Window, null, SwipeBack(5, 0), 0.1f);

            JointPositionHistory live = SwipeBack(30, 0.3f);
            Assert.True(handler.HandleGesture(live, live.NeckVector));
            Assert.Equal(0, slideShow.CurrentSlide);
        }
    }
}
