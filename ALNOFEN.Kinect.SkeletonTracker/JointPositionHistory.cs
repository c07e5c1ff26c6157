/*
 * Keeps a bounded, newest-first list of one joint's positions and uses it to record, store,
 * reload, compare and draw a movement. RecordPosition feeds the list, StorePositionHistory writes
 * a header line plus JSON, and LoadPositionHistory reads that back and sets HistoricNodesLength to
 * the loaded count. CompareForGesture then checks a live history against such a recording, with
 * each side offset by its own neck position. The drawing methods find canvas elements by names
 * built from GestureName and a node index, so two histories sharing a name and canvas would reuse
 * each other's elements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;

using ALNOFEN.Kinect.SkeletonTracker.Utils;

using Microsoft.Research.Kinect.Nui;
using Vector = Microsoft.Research.Kinect.Nui.Vector;
using System.IO;

namespace ALNOFEN.Kinect.SkeletonTracker
{   
    [DataContract]
    public class JointPositionHistory
    {
        /// <summary>
        /// Index 0 holds the newest position and the end holds the oldest; it is a data member so
        /// the nodes go into the JSON.
        /// </summary>
        [DataMember]
        protected List<Vector> _positionHistory;

        ////////////////////////////////////////////////////////////////
        // Public
        [DataMember]
        public JointID JointId { get; set; }

        [DataMember]
        public string GestureName { get; set; }

        /// <summary>
        /// Upper bound kept by RecordPosition; after loading it equals the recorded count, and
        /// CompareForGesture walks this many nodes of the recording.
        /// </summary>
        [DataMember]
        public int HistoricNodesLength { get; set; }

        /// <summary>
        /// Set only when storing; it is the reference point that comparisons subtract from the
        /// recorded positions.
        /// </summary>
        [DataMember]
        public Vector NeckVector { get; set; }

        /// <summary>
        /// Returns the live list itself, so anything added here (as Clone does) is not trimmed to
        /// HistoricNodesLength.
        /// </summary>
        public List<Vector> PositionNodes
        {
            get { return this._positionHistory; }
        }

        public Vector CurrentPosition
        {
            get {    
                // An empty history yields a default-constructed Vector instead of throwing.
                if (this._positionHistory.Count == 0)             
                    return new Vector();    
                else            
                    return _positionHistory[0];
            } 
        }
        ////////////////////////////////////////////////////////////////

        public JointPositionHistory(JointID jointId, string jointName, int historicNodesLength)
        {
            HistoricNodesLength = historicNodesLength;
            JointId = jointId;
            GestureName = jointName;
            // The argument is only the initial capacity and does not limit the list's size.
            _positionHistory = new List<Vector>(HistoricNodesLength);
        }

        public void RecordPosition(Vector position)
        {           
            // Example with HistoricNodesLength 3 holding [c,b,a]: recording d gives [d,c,b,a],
            // then the oldest entry a is dropped to leave [d,c,b].
            _positionHistory.Insert(0, position);

            if (_positionHistory.Count > HistoricNodesLength)
            {
                _positionHistory.RemoveAt(_positionHistory.Count - 1);
            }
        }

        public void StorePositionHistory(string gesturePath, Vector neckVector, string jointNameOverride = "")
        {
            // The writer replaces any existing file at the path, and disposing it flushes the
            // text.
            using (StreamWriter streamWriter = new StreamWriter(gesturePath))
            {                
                this.StorePositionHistory(streamWriter, neckVector, jointNameOverride);
            }
        }

        public void StorePositionHistory(StreamWriter stream, Vector neckVector, string jointNameOverride = "")
        {
            // The header line lets LoadPositionHistory tell this format apart.
            stream.WriteLine("JointPositionHistory");
            
            NeckVector = neckVector;
            // The name is swapped only for serialization so the JSON carries the override while
            // this object keeps its own name afterward.
            string tmpJointName = GestureName;
            if (!String.IsNullOrEmpty(jointNameOverride))
                GestureName = jointNameOverride;
            string str = JsonSerializer<JointPositionHistory>.ToJson(this);
            GestureName = tmpJointName;
            stream.WriteLine(str);
        }

        public static JointPositionHistory LoadPositionHistory(string gesturePath)
        {
            JointPositionHistory hist = null;
            // A missing file gives null rather than an exception.
            if (File.Exists(gesturePath))
            {
                using (StreamReader reader = new StreamReader(gesturePath))
                {

                    hist = JointPositionHistory.LoadPositionHistory(reader);
                } 
            }
            return hist;
        }

        public static JointPositionHistory LoadPositionHistory(StreamReader stream)
        {
            string firstLine = stream.ReadLine();
            // With the header, the rest of the stream is the JSON; without it, the first line
            // alone is parsed as JSON.
            if (firstLine == "JointPositionHistory")         
                firstLine = stream.ReadToEnd();
            JointPositionHistory hist = JsonSerializer<JointPositionHistory>.FromJson(firstLine);
            hist.HistoricNodesLength = hist._positionHistory.Count;
            return hist;
        }

        public bool CompareForGesture(JointPositionHistory gesture, Vector neckVector, float tolerance)
        {
            // Recordings with fewer than 5 nodes never match.
            if (gesture._positionHistory.Count < 5)
            {
                // Prevents loading strangely bad recordings.
                return false;
            }

            Vector gestureNeckVector = gesture.NeckVector;

            // A live history shorter than the recording fails here rather than matching on a
            // prefix.
            for (int i = 0; i < gesture.HistoricNodesLength; i++)
            {
                // But just to be safe... 
                if (this._positionHistory.Count <= i || gesture._positionHistory.Count <= i)
                    return false;

                Vector a = this._positionHistory[i];
                Vector b = gesture._positionHistory[i];

                // Compare each position relative to its own neck position.
                float deltaX = a.X - neckVector.X - (b.X - gestureNeckVector.X);
                // Each axis is tested on its own, so the match region is a box, not a sphere.
                // Example with tolerance 0.1: live X 0.5 minus neck 0.2 is 0.3, recorded X 0.45
                // minus neck 0.1 is 0.35, and the difference 0.05 passes.
                if (deltaX < 0)
                    deltaX = -deltaX;
                if (deltaX > tolerance)
                    return false;

                float deltaY = a.Y - neckVector.Y - (b.Y - gestureNeckVector.Y);
                if (deltaY < 0)
                    deltaY = -deltaY;
                if (deltaY > tolerance)
                    return false;

                float deltaZ = a.Z - neckVector.Z - (b.Z - gestureNeckVector.Z);
                if (deltaZ < 0)
                    deltaZ = -deltaZ;
                if (deltaZ > tolerance)
                    return false;
            }
            return true;
        }

        public JointPositionHistory Clone()
        {
            // Each node is copied into a new Vector in the same order, so the clone has its own
            // list.
            JointPositionHistory newJph = new JointPositionHistory(JointId, this.GestureName, HistoricNodesLength);
            newJph.NeckVector = this.NeckVector;
            foreach (Vector a in this.PositionNodes)
            {
                newJph.PositionNodes.Add(new Vector() { X = a.X, Y = a.Y, Z = a.Z, W = a.W });
            }
            return newJph;
        }
        
        #region Drawing
        /////////////////////////////////////////////////////////////////////////////
        // Visual Methods
        public void RenderPath(Canvas parentCanvas, int screenWidth, int screenHeight, bool renderHistory = false)
        {
            if (_positionHistory.Count > 0)
            {
                // Line used for the Rendering of the "current" path segment
                Line currentLine = GetChildElement(GetLineElementName(GestureName, 0), parentCanvas) as Line;
                if (currentLine != null)
                {
                    // The current line collapses to a single point at the newest position, and the
                    // first history segment starts from its end.
                    Vector current = _positionHistory[0].ScaleToScreen(screenWidth, screenHeight);
                    currentLine.X1 = current.X;
                    currentLine.Y1 = current.Y;
                    currentLine.X2 = current.X;
                    currentLine.Y2 = current.Y;
                    if (renderHistory)
                    {
                        Line previousLine = currentLine;
                        Line tempLine = null;
                        int pointNum = 0;
                        bool firstFrame = true;
                        foreach (Vector past in this._positionHistory)
                        {
                            Vector a = past.ScaleToScreen(screenWidth, screenHeight);                            
                            pointNum++;
                            // The newest node is skipped because the current line already covers
                            // it. pointNum is incremented before naming, so segments are named
                            // from 2 upward, and each runs from the previous endpoint to the next
                            // older node.
                            if (firstFrame) firstFrame = false;
                            else
                            {
                                string tempElementName = GetLineElementName(GestureName, pointNum);
                                tempLine = GetChildElement(tempElementName, parentCanvas) as Line;
                                // Segments found by name are reused from earlier frames; only
                                // missing ones are created.
                                if (tempLine == null)
                                {
                                    tempLine = new Line();
                                    tempLine.Name = tempElementName;
                                    tempLine.Stroke = currentLine.Stroke;
                                    tempLine.StrokeThickness = currentLine.StrokeThickness;
                                    parentCanvas.Children.Add(tempLine);
                                }

                                tempLine.X2 = a.X;
                                tempLine.Y2 = a.Y;

                                tempLine.X1 = previousLine.X2;
                                tempLine.Y1 = previousLine.Y2;

                                previousLine = tempLine;
                            }
                        }
                    }
                }
            }
        }

        public void RenderPoints(Canvas parentCanvas, int screenWidth, int screenHeight, int highlightNodeNum)
        {
            // Dots from the previous call are removed first, as long as the history length is
            // unchanged, since removal goes by current node count.
            ClearRenderedPoints(parentCanvas);
            if (_positionHistory.Count > 0)
            {
                int pointNum = 0;
                foreach (Vector b in _positionHistory)
                {
                    Vector a = b.ScaleToScreen(screenWidth, screenHeight);
                    
                    string tempElementName = GetPointElementName(GestureName, pointNum);
                    Ellipse tempPoint = new Ellipse();
                    tempPoint.Name = tempElementName;
                    tempPoint.Stroke = System.Windows.Media.Brushes.Blue;
                    // Canvas Left and Top place the ellipse's top-left corner at the point rather
                    // than centring it.
                    tempPoint.SetValue(Canvas.LeftProperty, (double)a.X);
                    tempPoint.SetValue(Canvas.TopProperty, (double)a.Y);
                    tempPoint.StrokeThickness = 2;
                    tempPoint.Width = 2;
                    tempPoint.Height = 2;
                    // An index outside 0 to Count-1 highlights no dot.
                    if (pointNum == highlightNodeNum)
                    {
                        tempPoint.StrokeThickness = 4;
                        tempPoint.Width = 4;
                        tempPoint.Height = 4;
                        tempPoint.Stroke = System.Windows.Media.Brushes.Crimson;
                    }
                    parentCanvas.Children.Add(tempPoint);
                    pointNum++;
                }
            }
        }

        public void ClearRenderedPoints(Canvas parentCanvas)
        {
            int pointNum = 0;
            if (_positionHistory.Count > 0)
            {
                foreach (Vector b in _positionHistory)
                {
                    // Dots are looked up by the same index-based names that RenderPoints assigns,
                    // starting at 0.
                    FrameworkElement element = GetChildElement(GetPointElementName(GestureName, pointNum), parentCanvas);
                    if (element != null)
                    {
                        parentCanvas.Children.Remove(element);
                    }
                    pointNum++;
                }
            }
        }

        private string GetLineElementName(string name, int segmentNo)
        {
            return String.Format("{0}JointLine{1}", name, segmentNo);
        }

        private string GetPointElementName(string name, int segmentNo)
        {
            return String.Format("{0}JointPoint{1}", name, segmentNo);
        }

        private FrameworkElement GetChildElement(string elementName, Canvas parentCanvas)
        {
            // Returns the first child with a matching name, or null when none matches.
            foreach (FrameworkElement o in parentCanvas.Children)
            {
                if (o.Name == elementName)
                {
                    return o;
                }
            }

            return null;
        }
        #endregion
    }
}
