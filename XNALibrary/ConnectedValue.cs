/*
 * Stores whatever object is passed to the constructor alongside two Keyframe lists, floats and
 * vector2s, which both start empty.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
#endregion

namespace XNALibrary
{
    public class ConnectedValue
    {
        public List<Keyframe> floats = new List<Keyframe>();
        public List<Keyframe> vector2s = new List<Keyframe>();
        public object value;
        public ConnectedValue(Object connectThis)
        {
            value = connectThis;
        }
    }
}
