using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// Ordered list of 2D waypoints with a cursor that clamps at the ends rather than wrapping.
    /// </summary>
    public class Path
    {
        #region Properties
        private List<Vector2> waypoints = new List<Vector2>();
        private int currWaypoint = 0;
        public Vector2 CurrWaypoint
        {
            // Throws if the path was built with no points.
            get { return waypoints[currWaypoint]; }
        }
        public List<Vector2> Waypoints
        {
            get { return waypoints; }
        }
        #endregion
        #region Constructors
        //allows us to make a path with lots of different points as our input
        public Path(params Vector2[] points)
        {
            //pass in some points and it makes a path
            for (int i = 0; i < points.Length; i++)
            {
                // Points are copied in order. Index 0 is the starting waypoint.
                waypoints.Add(points[i]);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns false at the last point and stays there. Callers decide whether to stop or
        /// reverse.
        /// </summary>
        public bool NextWaypoint() // for enemies added based on need
        {
            if (currWaypoint + 1 < waypoints.Count)
            {
                currWaypoint++;
                return true;
            }
            else
            {                
                return false;
            }
        }

        //decrement in case we want to bounce around
        public bool PrevWaypoint() 
        {
            // Returns false at the first point without changing the cursor.
            if (currWaypoint - 1 >= 0)
            {
                currWaypoint--;
                return true;
            }
            else
            {                
                return false;
            }
        }

        public bool SetWaypoint(int newWaypoint)
        {
            // Out-of-range indexes leave the current waypoint unchanged.
            if (newWaypoint >= 0 && newWaypoint < waypoints.Count)
            {
                currWaypoint = newWaypoint;
                return true;
            }
            else
            {                
                return false;
            }
        }
        #endregion
    }
}
