// Stand-in for the PathCreation package: the path is a polyline through its creator's child
// points (or a straight line ahead of it when it has none).
using System.Collections.Generic;
using UnityEngine;

namespace PathCreation
{
    public enum EndOfPathInstruction { Loop, Reverse, Stop }

    public class VertexPath
    {
        readonly List<Vector3> points;
        readonly List<float> distances = new List<float>();
        public VertexPath(List<Vector3> points)
        {
            this.points = points;
            float d = 0;
            for (int i = 0; i < points.Count; i++) { if (i > 0) d += Vector3.Distance(points[i - 1], points[i]); distances.Add(d); }
        }
        public float length => distances[distances.Count - 1];

        float Wrap(float d, EndOfPathInstruction end)
        {
            if (end == EndOfPathInstruction.Loop) return Mathf.Repeat(d, length);
            if (end == EndOfPathInstruction.Reverse) return Mathf.PingPong(d, length);
            return Mathf.Clamp(d, 0, length);
        }
        int Segment(float d)
        {
            int i = 1;
            while (i < points.Count - 1 && distances[i] < d) i++;
            return i;
        }
        public Vector3 GetPointAtDistance(float d, EndOfPathInstruction end = EndOfPathInstruction.Loop)
        {
            d = Wrap(d, end);
            int i = Segment(d);
            float seg = distances[i] - distances[i - 1];
            return Vector3.Lerp(points[i - 1], points[i], seg > 0 ? (d - distances[i - 1]) / seg : 0);
        }
        public Quaternion GetRotationAtDistance(float d, EndOfPathInstruction end = EndOfPathInstruction.Loop)
        {
            int i = Segment(Wrap(d, end));
            return Quaternion.LookRotation(points[i] - points[i - 1]);
        }
    }

    public class PathCreator : MonoBehaviour
    {
        /// <summary>
        /// Built anew on each read from the children's current positions, unlike the package, which
        /// keeps one path and rebuilds it only when the path is edited.
        /// </summary>
        public VertexPath path
        {
            get
            {
                var pts = new List<Vector3>();
                foreach (Transform c in transform) pts.Add(c.position);
                if (pts.Count < 2) pts = new List<Vector3> { transform.position, transform.position + transform.forward * 100f };
                return new VertexPath(pts);
            }
        }
    }
}

namespace PathCreation.Examples { class PackageMarker { } }
