using System;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    public static class Movement
    {
        /// <summary>
        /// Shared static written by MoveTarget and IsAtTarget, so concurrent users overwrite each
        /// other's value.
        /// </summary>
        public static float dir;
        //Get the direction towards a target
        public static float FaceTarget(Vector2 objectPos, Vector2 targetPos)
        {
            //get the distance between two vectors2
            float dx = objectPos.X - targetPos.X;
            float dy = objectPos.Y - targetPos.Y;

            //return the arctan of the distances
            return (float)Math.Atan2(dy, dx);
        }

        public static Vector2 DirToVector(float dir)
        {
            return new Vector2((float)Math.Cos(dir), (float)Math.Sin(dir));
        }

        public static float TurnToTarget(Vector2 objectPos, Vector2 targetPos, float objectRot, float turnSpeed)
        {
            //get the distance between two vectors2
            float dx = objectPos.X - targetPos.X;
            float dy = objectPos.Y - targetPos.Y;

            //get direction as an angle
            float rotation = (float)Math.Atan2(dy, dx);

            //make sure angle doesnt wind up or down
            float turn = WrapAngle(rotation - objectRot);

            //clamp angle based on turn speed
            turn = MathHelper.Clamp(turn, -turnSpeed, turnSpeed);

            return objectRot + turn;
        }

        private static float WrapAngle(float radians)
        {
            // Loops instead of using a modulo, so very large inputs take many passes.
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }

            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }
        //Given a direction, get the velocity; the speed is negated because FaceTarget() points from the target to the object
        public static Vector2 MoveDirection(float direction, float speed)
        {
            return new Vector2((float)Math.Cos(direction) * -speed, (float)Math.Sin(direction) * -speed);
        }
        public static Vector2 MoveTarget(Vector2 pos, Vector2 target, float speed)
        {
            dir = FaceTarget(pos, target);
            pos += MoveDirection(dir, speed);
            return pos;
        }
        public static bool IsAtTarget(Vector2 pos, Vector2 target, float speed)
        {
            dir = FaceTarget(pos, target);
            Vector2 vel = MoveDirection(dir, speed);
            // Reports arrival when the remaining distance is no more than one step. Because it
            // uses <=, a speed of 0 counts as arrived only at the exact spot.
            if ((pos - target).Length() > vel.Length())
                return false;
            else
                return true;
        }
        /// <summary>
        /// Builds a rotation whose rows are right, then upAxis, then backward. The translation row
        /// stays zero, so the result is orientation only.
        /// </summary>
        public static Matrix FaceTarget3D(Vector3 pos, Vector3 target, Vector3 up)
        {
            Vector3 away = pos - target;
            // If pos - target is parallel to up, right is zero and its normalization fails.
            Vector3 right = Vector3.Cross(up, away);

            Vector3.Normalize(ref right, out right);
            Vector3 backward = Vector3.Cross(right, up);
            Vector3.Normalize(ref backward, out backward);

            Vector3 upAxis = Vector3.Cross(backward, right);

            return new Matrix(right.X, right.Y, right.Z, 0f,
                              upAxis.X, upAxis.Y, upAxis.Z, 0f,
                              backward.X, backward.Y, backward.Z, 0f,
                              0f, 0f, 0f, 1f);
        }
        public static Vector3 MoveTarget3D(Vector3 pos, Vector3 target, float speed)
        {
            // Checks the length before normalizing so that equal points give zero velocity instead
            // of NaN.
            if ((target - pos).Length() > 0)
                return Vector3.Normalize(target - pos) * speed;
            else
                return Vector3.Zero;
        }
        public static bool IsAtTarget3D(Vector3 pos, Vector3 target, float speed)
        {
            Vector3 vel = MoveTarget3D(pos, target, speed);
            if ((pos - target).Length() > vel.Length())
                return false;
            else
                return true;
        }
    }

}
