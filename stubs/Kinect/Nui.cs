// Stand-in for the Kinect SDK (Microsoft.Research.Kinect.Nui), which no registry serves and which
// drives a device: only the types and members that the tracker, its tests and example use.
namespace Microsoft.Research.Kinect.Nui
{
    public struct Vector
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float W { get; set; }
    }

    /// <summary>
    /// At the SDK's numbers, since gesture files store a JointId as a number.
    /// </summary>
    public enum JointID
    {
        HandRight = 11
    }
}
