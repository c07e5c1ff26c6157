using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Research.Kinect.Nui;

namespace ALNOFEN.Kinect.SkeletonTracker
{
    /// <summary>
    /// Turns the slide show one slide on or back when the live joint history matches the "next" or
    /// the "previous" gesture. A null gesture (a gesture file that was missing) is skipped.
    /// </summary>
    public class GestureHandler
    {
        protected SlideShowWindow _slideShowWindow;
        protected JointPositionHistory _nextGesture;
        protected JointPositionHistory _previousGesture;
        protected float _tolerance;

        /// <summary>
        /// The window is taken as object, since embedded interop types can't be named from another
        /// assembly.
        /// </summary>
        public GestureHandler(object slideShowWindow, JointPositionHistory nextGesture, JointPositionHistory previousGesture, float tolerance)
        {
            _slideShowWindow = (SlideShowWindow)slideShowWindow;
            _nextGesture = nextGesture;
            _previousGesture = previousGesture;
            _tolerance = tolerance;
        }

        public bool HandleGesture(JointPositionHistory jointHistory, Vector neckVector)
        {
            if (_nextGesture != null && jointHistory.CompareForGesture(_nextGesture, neckVector, _tolerance))
                _slideShowWindow.View.Next();
            else if (_previousGesture != null && jointHistory.CompareForGesture(_previousGesture, neckVector, _tolerance))
                _slideShowWindow.View.Previous();
            else
                return false;

            // One movement turns one slide: the matched path is dropped.
            jointHistory.PositionNodes.Clear();
            return true;
        }
    }
}
