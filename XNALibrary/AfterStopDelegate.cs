/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace XNALibrary
{
    public delegate void AfterStopDelegate();
}
