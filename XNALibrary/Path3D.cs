/*
 * Keeps an ordered list of 3D points and a cursor into it; a move that would leave the list
 * returns false and leaves the cursor unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    public class Path3D
    {
        public Vector3 CurrWaypoint
        {
            // With no waypoints, index 0 is out of range and the list indexer throws.
            get { return waypoints[currWaypoint]; }
        }

        public List<Vector3> Waypoints
        {
            get { return waypoints; }
        }

        /// <summary>
        /// The field initializer has already created the list before this body runs.
        /// </summary>
        public Path3D(params Vector3[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                waypoints.Add(points[i]);
            }
        }

        public static Path3D Copy(Path3D copy)
        {
            // MemberwiseClone gives the copy its own cursor but the same waypoints list, so points
            // added through either are seen by both.
            return (Path3D)copy.MemberwiseClone();
        }

        public bool NextWaypoint()
        {
            if (currWaypoint + 1 < waypoints.Count)
            {
                currWaypoint++;
                return true;
            }
            return false;
        }

        public bool PrevWaypoint()
        {
            if (currWaypoint - 1 >= 0)
            {
                currWaypoint--;
                return true;
            }
            return false;
        }

        public bool SetWaypoint(int newWaypoint)
        {
            if (newWaypoint >= 0 && newWaypoint < waypoints.Count)
            {
                currWaypoint = newWaypoint;
                return true;
            }
            return false;
        }

        private List<Vector3> waypoints = new List<Vector3>();
        private int currWaypoint = 0;
    }
}
