using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace XNALibrary
{
    /// <summary>
    /// Stateless helpers: each returns a velocity or matrix and changes none of its inputs.
    /// </summary>
    public class Steering
    {
        #region Seek
        //Creates a velocity that goes toward the target point with speed value
        public Vector3 Seek(Vector3 pos, Vector3 target, float speed)
        {
            // When pos equals target, a zero vector is normalized and the components come out NaN.
            return Vector3.Normalize(target - pos) * speed;
        }

        //Smoothly turns the current velocity to the target velocity
        public Vector3 SmoothSeek(Vector3 pos, Vector3 target,
            Vector3 currVelocity, float speed, float turnSpeed)
        {
            // Normalizing drops the speed from Seek so only its direction is blended; speed is
            // applied again at the end.
            Vector3 desVelocity = Vector3.Normalize(Seek(pos, target, speed));
            //this is so that it doesn't divide by zero
            Vector3 currVel = Vector3.Zero;
            if (currVelocity != Vector3.Zero) currVel = Vector3.Normalize(currVelocity);
            //turns the vector towards the desired velocity
            Vector3 velocity = Vector3.Normalize(
                Vector3.SmoothStep(currVel, desVelocity, turnSpeed)
            );

            // turnSpeed is the SmoothStep blend amount: 0 keeps the current heading, 1 takes the
            // desired one. The result always has length speed.
            return velocity * speed;
        }
        #endregion

        #region Flee
        //Creates a velocity that goes away from the target point with speed value
        public Vector3 Flee(Vector3 pos, Vector3 target, float speed)
        {
            // Same as Seek with the direction reversed, pointing from target to pos.
            return Vector3.Normalize(pos - target) * speed;
        }

        //Smoothly turns the current velocity to the target velocity
        public Vector3 SmoothFlee(Vector3 pos, Vector3 target,
            Vector3 currVelocity, float speed, float turnSpeed)
        {
            Vector3 desVelocity = Vector3.Normalize(Flee(pos, target, speed));
            Vector3 currVel = Vector3.Zero;
            if (currVelocity != Vector3.Zero) currVel = Vector3.Normalize(currVelocity);
            //turns the vector towards the desired velocity
            Vector3 velocity = Vector3.Normalize(
                Vector3.SmoothStep(currVel, desVelocity, turnSpeed)
            );

            return velocity * speed;
        }
        #endregion

        #region Arrive
        //Creates a velocity that goes towards the target point but slowly comes to a stop
        //distance is the radius that it will stop at
        public Vector3 Arrive(Vector3 pos, Vector3 target, float distance, float speed)
        {
            Vector3 velocity = Vector3.Normalize(target - pos) * speed;
            float len = (target - pos).Length();
            if (len > distance)
            {
                return velocity;
            }
            else if (len == 0)
            {
                // Arrived: there is no direction left to normalize.
                return Vector3.Zero;
            }
            else
            {
                // Inside the radius speed falls linearly with distance. For example, distance 10,
                // remaining 4 and speed 5 give a velocity of length 2.
                float ratio = len / distance;
                return Vector3.Lerp(Vector3.Zero, velocity, ratio);
            }
        }

        //Smoothly turns the current velocity to the target velocity
        //but comes to a stop at movement length or distance defined
        public Vector3 SmoothArrive(Vector3 pos, Vector3 target,
            Vector3 currVelocity, float distance, float speed, float turnSpeed)
        {
            // Only the direction is blended, as in SmoothSeek; speed is applied at the end.
            Vector3 desVelocity = Vector3.Normalize(target - pos);
            Vector3 currVel = Vector3.Zero;
            if (currVelocity != Vector3.Zero) currVel = Vector3.Normalize(currVelocity);
            float len = (target - pos).Length();
            if (len > distance)
            {
                Vector3 velocity = Vector3.Normalize(
                Vector3.SmoothStep(currVel, desVelocity, turnSpeed)
                );
                return velocity * speed;
            }
            else if (len == 0)
            {
                return Vector3.Zero;
            }
            else
            {
                float ratio = len / distance;
                Vector3 velocity = Vector3.Normalize(
                Vector3.SmoothStep(currVel, desVelocity, turnSpeed)
                );
                // Same linear slowdown as Arrive, applied after the turn.
                return Vector3.Lerp(Vector3.Zero, velocity * speed, ratio);
            }
        }
        #endregion

        #region Misc.
        //builds a rotation matrix that faces the target
        public Matrix FaceTarget(Vector3 pos, Vector3 target, Vector3 up)
        {
            // Rows follow XNA's right, up, backward layout. backward is the part of pos - target at
            // right angles to up, and upAxis lies along up, so the matrix only turns about up
            // and ignores any height difference.
            Vector3 away = pos - target;
            // A target straight along up from pos makes side zero, and the matrix comes out NaN.
            Vector3 side = Vector3.Cross(up, away);
            Vector3.Normalize(ref side, out side);
            Vector3 backward = Vector3.Cross(side, up);
            Vector3.Normalize(ref backward, out backward);
            Vector3 upAxis = Vector3.Cross(backward, side);
            return new Matrix(
                side.X, side.Y, side.Z, 0,
                upAxis.X, upAxis.Y, upAxis.Z, 0,
                backward.X, backward.Y, backward.Z, 0,
                0, 0, 0, 1);
        }

        //will check if the object is at the target location
        public bool AtTarget( Vector3 pos, Vector3 target, float speed)
        {
            // Counts as arrived once the remaining distance is no longer than the step
            // MoveTarget3D returns.
            Vector3 move = Movement.MoveTarget3D(pos, target, speed);
            if((pos-target).Length() > move.Length())
                return false;

            return true;
        }
        #endregion

    }
}
