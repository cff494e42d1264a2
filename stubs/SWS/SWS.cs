// Replacement for the Simple Waypoint System (namespace SWS: PathManager, WaypointManager,
// splineMove): our own small replacement written from the callers in src/. A path's waypoints are
// the child transforms of its PathManager object, in order. A splineMove runs its object along the
// path's world points, straight from point to point at `speed` units per second, turning the
// object's forward (+z) along the way; at the last point it stops and, when sendReachMessage is
// set, sends the "ReachedEnd" message to its object.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public int size
        {
            get { return transform.childCount; }
        }

        /// <summary>The waypoints' world positions (every caller asks for world points: local is false).</summary>
        public Vector3[] GetPathPoints(bool local)
        {
            Vector3[] points = new Vector3[transform.childCount];
            for (int i = 0; i < points.Length; i++)
                points[i] = transform.GetChild(i).position;
            return points;
        }
    }

    public static class WaypointManager
    {
        public static float GetPathLength(Vector3[] waypoints)
        {
            float length = 0f;
            for (int i = 1; i < waypoints.Length; i++)
                length += Vector3.Distance(waypoints[i - 1], waypoints[i]);
            return length;
        }
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5f;
        public bool sendReachMessage = false;

        private Vector3[] points;
        private int nextPoint;
        private bool moving;
        private bool paused;
        private float pauseLeft;

        /// <summary>
        /// Puts the object on the path's first point and starts it along the path.
        /// </summary>
        public void StartMove()
        {
            points = pathContainer.GetPathPoints(false);
            moving = points.Length > 0;
            paused = false;
            nextPoint = 1;
            if (moving)
                transform.position = points[0];
        }

        public void Stop()
        {
            moving = false;
            paused = false;
        }

        /// <summary>
        /// Holds the object where it is: for `seconds` when above zero, otherwise until Resume.
        /// </summary>
        public void Pause(float seconds)
        {
            paused = true;
            pauseLeft = seconds;
        }

        public void Resume()
        {
            paused = false;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        protected void OnDisable()
        {
            Stop();
        }

        protected void Update()
        {
            if (!moving)
                return;
            if (paused)
            {
                if (pauseLeft <= 0f)
                    return;
                pauseLeft -= Time.deltaTime;
                if (pauseLeft > 0f)
                    return;
                paused = false;
            }
            float distance = speed * Time.deltaTime;
            Vector3 position = transform.position;
            while (nextPoint < points.Length)
            {
                Vector3 toNext = points[nextPoint] - position;
                float left = toNext.magnitude;
                if (left > 0.0001f)
                    transform.rotation = Quaternion.LookRotation(toNext, Vector3.up);
                if (distance < left)
                {
                    position += toNext * (distance / left);
                    break;
                }
                distance -= left;
                position = points[nextPoint];
                nextPoint++;
            }
            transform.position = position;
            if (nextPoint >= points.Length)
            {
                moving = false;
                if (sendReachMessage)
                    SendMessage("ReachedEnd", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
