using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ALNOFEN.Kinect.SkeletonTracker;
using Microsoft.Research.Kinect.Nui;
using PowerPoint.SlideShow;

namespace SlideShowExample
{
    /// <summary>
    /// Plays the host program's part: turns slides with a "next" and a "previous" recording while a
    /// session is fed in frame by frame. Each file holds one frame a line,
    /// "handX handY handZ neckX neckY neckZ" in metres.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: SlideShowExample.exe next.txt previous.txt session.txt");
                return 2;
            }

            JointPositionHistory nextGesture = Record(ReadFrames(args[0]), "Next");
            JointPositionHistory previousGesture = Record(ReadFrames(args[1]), "Previous");

            SlideShowStandIn slideShow = new SlideShowStandIn();
            GestureHandler handler = new GestureHandler(slideShow.Window, nextGesture, previousGesture, 0.1f);

            JointPositionHistory live = new JointPositionHistory(JointID.HandRight, "Live", 30);
            Vector[][] session = ReadFrames(args[2]);
            for (int frame = 0; frame < session.Length; frame++)
            {
                live.RecordPosition(session[frame][0]);
                if (handler.HandleGesture(live, session[frame][1]))
                    Console.WriteLine("frame {0}: slide {1}", frame + 1, slideShow.CurrentSlide);
            }
            Console.WriteLine("final slide: {0}", slideShow.CurrentSlide);
            return 0;
        }

        static JointPositionHistory Record(Vector[][] frames, string name)
        {
            JointPositionHistory history = new JointPositionHistory(JointID.HandRight, name, frames.Length);
            foreach (Vector[] frame in frames)
                history.RecordPosition(frame[0]);
            history.NeckVector = frames.Last()[1];
            return history;
        }

        /// <summary>
        /// Each frame is its hand and its neck position.
        /// </summary>
        static Vector[][] ReadFrames(string path)
        {
            return File.ReadAllLines(path)
                .Where(line => line.Trim().Length > 0)
                .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .Select(number => float.Parse(number, CultureInfo.InvariantCulture)).ToArray())
                .Select(n => new[] {
                    new Vector() { X = n[0], Y = n[1], Z = n[2] },
                    new Vector() { X = n[3], Y = n[4], Z = n[5] } })
                .ToArray();
        }
    }
}
