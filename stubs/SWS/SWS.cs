// Stand-in for the Simple Waypoint System plug-in (namespace SWS): a path of waypoints, and a mover
// that walks its object from point to point at a set speed over the frame loop, forward or
// reversed, raising each waypoint's event on arrival. (The plug-in's PathIndicator is in src.)
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5f;
        public bool reverse;
        /// <summary>One event a waypoint, by the waypoint's index on the path.</summary>
        public List<UnityEvent> events = new List<UnityEvent>();

        Vector3[] points;
        int next = -1;
        bool paused;
        float pauseLeft;

        /// <summary>Places the object on the first point (the last when reversed) and walks.</summary>
        public void StartMove()
        {
            points = pathContainer.waypoints.Select(w => w.position).ToArray();
            if (reverse) System.Array.Reverse(points);
            paused = false;
            transform.position = points[0];
            next = 0;
            Arrive();
        }

        /// <summary>Stops walking for the seconds given, or until Resume when 0.</summary>
        public void Pause(float seconds = 0f)
        {
            paused = true;
            pauseLeft = seconds;
        }

        public void Resume() => paused = false;

        void Update()
        {
            if (points == null || next >= points.Length) return;
            if (paused && (pauseLeft <= 0f || (pauseLeft -= Time.deltaTime) > 0f)) return;
            paused = false;
            transform.position = Vector3.MoveTowards(transform.position, points[next], speed * Time.deltaTime);
            if (transform.position == points[next]) Arrive();
        }

        void Arrive()
        {
            int index = reverse ? points.Length - 1 - next : next;
            next++;
            if (index < events.Count) events[index]?.Invoke();
        }
    }
}
