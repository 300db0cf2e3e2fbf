#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace XNALibrary
{
    /// <summary>
    /// Camera that turns keyboard and gamepad input plus a chased object's world matrix into view
    /// and projection matrices each frame. Behaviour depends on currMode.
    /// </summary>
    public class Camera3D
    {
        #region PublicEnum
        //enum that determines the cameraMode
        //used in HandleInput and UpdateViewMatrix cases in Update()
        //fps basic first person shooter camera
        //chase- smoothly follows an object
        //orbit- (not used) orbits a point
        //smoothEuler- smoothly blends yaw, roll,and pitch
        public enum CameraMode
        {
            /// <summary>
            /// Only free and fps read input in HandleInput. orbit and any other value leave
            /// position, target and rotation unchanged.
            /// </summary>
            free, fps, chase, orbit, smoothEuler, smoothVector
        }
        #endregion

        #region ProtectedFields
        //values set in ResetCamera()
        protected Vector3 position, target;
        //yaw- "turn left/right"
        //pitch- "look up/down"
        //roll- "wheels spinning"
        //degree of movement
        protected float yaw, desiredYaw, pitch, desiredPitch, roll, desiredRoll; 
        protected Matrix cameraRotation;
        /// <summary>
        /// Public fields so callers can pass them to effects directly. viewMatrix is rebuilt on
        /// every UpdateViewMatrix call.
        /// </summary>
        public Matrix viewMatrix, projectionMatrix;

        //Vectors for specifying final destination and look at camera position
        //focused on an object
        protected Vector3 desiredPos, desiredTarget;
        //distance away from an object we are chasing
        //this gets set in ResetCamera()
        protected Vector3 offsetDistance,targetOffset;
        public Vector3 OffsetDistance
        {
            get { return offsetDistance; }
            set { offsetDistance = value; }
        }
        public Vector3 TargetOffset
        {
            get { return targetOffset; }
            set { targetOffset = value; }
        }
        #endregion

        #region PublicProperties
        /// <summary>
        /// Defaults to fps, so a new camera responds to keys and sticks without any further setup.
        /// </summary>
        public CameraMode currMode = CameraMode.fps; //current camera movement *Default- First person*
        //getter and setter funtions to allow us to set and read the position and target variables
        public Vector3 Position 
        { 
            get{ return position; } 
            // Setting Position also sets the desired position, so the smooth modes snap instead of
            // easing back to a stale goal. Use DesiredPosition to ease instead.
            set { position = value; desiredPos = value; }
        }

        public Vector3 DesiredPosition
        {
            get { return desiredPos; }
            set { desiredPos = value; }
        }

        public Vector3 Target 
        { 
            get { return target; }
            // Like Position, this moves the desired target too, so the smooth modes do not drift
            // back to the old one.
            set { target = value; desiredTarget = value; }
        }

        public Vector3 DesiredTarget
        {
            get { return desiredTarget; }
            set { desiredTarget = value; }
        }

        public float Yaw
        {
            get { return yaw; }
            // Also sets desiredYaw, so smoothEuler treats the new angle as already reached.
            set { yaw = value; desiredYaw = value; }
        }

        public float DesiredYaw
        {
            get { return desiredYaw; }
	        set { desiredYaw = value; }
        }

        public float Pitch
        {
            get { return pitch; }
            set { pitch = value; desiredPitch = value;}
        }

        public float DesiredPitch
        {
            get { return desiredPitch;}
	        set { desiredPitch = value;}
        }

        public float Roll
        {
            get { return roll; }
            set { roll = value; desiredRoll = value; }
        }

        public float DesiredRoll
        {
            get { return desiredRoll;}
            set { desiredRoll = value;}
        }
        #endregion
        //camera speed adjust as nessesary
        protected float speed = 0.15f;
        public float Speed
        {
            get { return speed;}
            set { speed = value;}
        }

        //Constructor calls reset camera
        public Camera3D()
        {
            ResetCamera();
        }

        //Sets camera back to default
        public void ResetCamera()
        {
            // Speed is reset here as well, so any custom Speed set earlier is lost on reset.
            yaw = 0.0f; pitch = 0.0f; roll = 0.0f; speed = 0.15f;
            desiredYaw = 0.0f; desiredPitch = 0.0f; desiredRoll = 0.0f;
            cameraRotation = Matrix.Identity;
            // Chase offset in the chased object's local space: 20 up and 30 back along +Z.
            // targetOffset is not reset and stays as last set.
            offsetDistance = new Vector3(0.0f, 20.0f, 30.0f);
            position = new Vector3(0.0f, 0.0f, 50.0f);
            target = new Vector3(0.0f, 0.0f, 0.0f);
            // The smooth modes ease toward these, so they take the reset values too.
            desiredPos = position;
            desiredTarget = target;
            viewMatrix = Matrix.Identity;
            // Needs GameManager.graphics to exist already, so a camera cannot be built before the
            // GameManager constructor has run.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.PiOver4, 
                GameManager.graphics.GraphicsDevice.Viewport.AspectRatio, 0.1f, 5000f);
        }

        //invokie Wsa keys to move camera forward/backward
        //and AD strafe left/right
        //used in HandleInput
        public void MoveCamera(Vector3 addedVector)
        {
            //axis, speed
            //used for fps camera and displacing target (pitch and yaw)
            position += speed * addedVector;
        }

        //HandleInput takes keyboard input and 
        //turns it into a movement speed
        //created by the virtual method "Update()"
        //Virtual allows us to override the method later in a child class
        //We override handle input so we can get input from 
        //other types of controllers and devices
        public virtual void HandleInput()
        {
            //if we are in fps or free mode than we can use the keyboard
            //to move the camera around
            if (currMode == CameraMode.fps || currMode == CameraMode.free)
            {
                //init keyboard object
                KeyboardState keyboard = Keyboard.GetState();

                //IJKLUO keys - arrows - left/right/up/down/roll
                if (keyboard.IsKeyDown(Keys.J)) yaw += 0.02f;
                // Angles change by a fixed 0.02 radians per frame while a key is held, so the turn
                // rate depends on the frame rate.
                if (keyboard.IsKeyDown(Keys.L)) yaw += -0.02f;
                if (keyboard.IsKeyDown(Keys.I)) pitch += -0.02f;
                if (keyboard.IsKeyDown(Keys.K)) pitch += 0.02f;
                if (keyboard.IsKeyDown(Keys.U)) roll += -0.02f;
                if (keyboard.IsKeyDown(Keys.O)) roll += 0.02f;

                // ButtonPressed is used for the d-pad, so whether a held button keeps moving
                // depends on how InputManager defines a press.
                if (keyboard.IsKeyDown(Keys.W) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.DPadUp)) 
                {
                    MoveCamera(cameraRotation.Forward);
                }
                if (keyboard.IsKeyDown(Keys.S) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.DPadDown)) 
                {
                    MoveCamera(-cameraRotation.Forward);
                }
                if (keyboard.IsKeyDown(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.DPadLeft)) 
                {
                    MoveCamera(-cameraRotation.Right);
                }
                if (keyboard.IsKeyDown(Keys.D) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.DPadRight)) 
                {
                    MoveCamera(cameraRotation.Right);
                }

                Vector2 leftStick = GameManager.input.ThumbStickPosition(GameManager.mainPlayer.Index, false);
                Vector2 rightStick = GameManager.input.ThumbStickPosition(GameManager.mainPlayer.Index, true);

                // ThumbStickPosition gives Y negative when the stick is pushed up, so it is negated
                // here and pushing the stick up moves the camera forwards, as W does.
                MoveCamera(cameraRotation.Forward * -leftStick.Y);
                MoveCamera(cameraRotation.Right * leftStick.X);

                // Right stick turns at 0.1 radians per frame at full deflection, five times the
                // key rate.
                yaw += rightStick.X * -0.1f;
                pitch += rightStick.Y * -0.1f;
            }
        }
        //Update, call HandleInput and then update the view matrix
        //takes world matrix of the object being chased
        public virtual void Update(Matrix chasedObjectsWorld)
        {
            //call user input
            HandleInput();
            //call calculate viewmatrix
            UpdateViewMatrix(chasedObjectsWorld);
        }

        //single most important camera feature of all
        protected virtual void UpdateViewMatrix(Matrix chasedObjectsWorld)
        {
            // Every mode ends at the shared CreateLookAt below, which uses cameraRotation.Up as
            // the up vector.
            switch (currMode)
            {
                //freelook.  Camera can move anywhere
                case CameraMode.free :
                    // Normalize works on a copy of the Forward, Up and Right row vectors, so these
                    // calls leave the matrix as it was.
                    cameraRotation.Forward.Normalize();
                    cameraRotation.Up.Normalize();
                    cameraRotation.Right.Normalize();
                    //create rotation matrix by axis and angle: pitch, then yaw about the world up
                    //as in fps, then roll about the camera's own forward axis
                    cameraRotation = Matrix.CreateFromAxisAngle(Vector3.Right, pitch);
                    cameraRotation *= Matrix.CreateFromAxisAngle(Vector3.Up, yaw);
                    // With all angles at zero the axis is -Z and the target ends up one unit in
                    // front, for example position (0,0,50) gives target (0,0,49).
                    cameraRotation *= Matrix.CreateFromAxisAngle(cameraRotation.Forward, roll);
                    //translate
                    target = position + cameraRotation.Forward;
                    break;
                //first person shooter, camera only pitches and yaws
                //'three quarter view'
                case CameraMode.fps :
                    //make rotation matrix from yaw and pitch
                    cameraRotation = Matrix.CreateRotationX(pitch) * Matrix.CreateFromAxisAngle(Vector3.Up, yaw);
                    //particle and forward vector manipulations
                    target = position + Vector3.Transform(new Vector3(0, 0, -1), cameraRotation);
                    // Roll is ignored in fps mode because only the X rotation and the world-up yaw
                    // are combined.
                    break;
                // Eases yaw, pitch, roll, target and position toward their desired values. Speed
                // is the SmoothStep amount, from 0 to 1 per frame.
                case CameraMode.smoothEuler :
                    //smooth interpolation
                    yaw = MathHelper.SmoothStep(yaw, desiredYaw, speed);
                    pitch = MathHelper.SmoothStep(pitch, desiredPitch, speed);
                    roll = MathHelper.SmoothStep(roll, desiredRoll, speed);
                    //make rotation matrix from yaw and pitch
                    cameraRotation = Matrix.CreateRotationX(pitch) * Matrix.CreateFromAxisAngle(Vector3.Up, yaw);
                    //particle and forward vector manipulations
                    desiredTarget = desiredPos + Vector3.Transform(new Vector3(0, 0, -1), cameraRotation);
                    //smooth interpolation
                    target = Vector3.SmoothStep(target, desiredTarget, speed);
                    position = Vector3.SmoothStep(position, desiredPos, speed);
                    break;
                case CameraMode.smoothVector:
                    {
                        // Eases only the vectors. Angles and cameraRotation keep their previous
                        // values.
                        target = Vector3.SmoothStep(target, desiredTarget, speed);
                        position = Vector3.SmoothStep(position, desiredPos, speed);
                        break;
                    }
                case CameraMode.chase :
                    // Rescales the chased matrix axes so a scaled model does not stretch the yaw
                    // and pitch target offsets below.
                    cameraRotation.Forward.Normalize();
                    chasedObjectsWorld.Forward = Vector3.Normalize(chasedObjectsWorld.Forward);
                    chasedObjectsWorld.Right   = Vector3.Normalize(chasedObjectsWorld.Right);
                    chasedObjectsWorld.Up      = Vector3.Normalize(chasedObjectsWorld.Up);
                    // Rebuilds the rotation from roll alone. The axis comes from the previous
                    // frame's Forward, and Up then feeds the final look-at.
                    cameraRotation = Matrix.CreateFromAxisAngle(cameraRotation.Forward, roll);

                    //lock target to chased object
                    desiredTarget = Vector3.Transform(targetOffset, chasedObjectsWorld);

                    //offset the target by yaw and pitch
                    target = desiredTarget;
                    // In this mode yaw and pitch are distances along the object's axes, not
                    // angles. A yaw of 2 shifts the target 2 units along Right.
                    target += chasedObjectsWorld.Right * yaw;
                    target += chasedObjectsWorld.Up * pitch;

                    //same as target, lock Camera to Object position
                    desiredPos = Vector3.Transform(offsetDistance, chasedObjectsWorld);
                    // Fixed 0.15 blend, so Speed has no effect on chase lag.
                    position = Vector3.SmoothStep(position, desiredPos, 0.15f);

                    //gradually decrease the speed of rotation
                    yaw = MathHelper.SmoothStep(yaw, 0.0f, 0.10f);
                    pitch = MathHelper.SmoothStep(pitch, 0.0f, 0.10f);
                    roll = MathHelper.SmoothStep(roll, 0.0f, 0.20f);
                    break;
                case CameraMode.orbit :
                    break;
                default :
                    break;
            }
            //build the view matrix
            viewMatrix = Matrix.CreateLookAt(position, target, cameraRotation.Up);
        }

        //ProtectedFunctions
        protected void PointTowards(Vector3 pos)
        {
            //normalized vector from object to camera
            Vector3 from = position - pos;
            // If pos equals position this normalizes a zero vector.
            from.Normalize();

            //angle between camera and objects normalized vectors
            float angle = (float)Math.Acos(Vector3.Dot(from, Vector3.Up));
            //cross product to get rotation axis
            Vector3 axis = Vector3.Cross(Vector3.Up, from);
            // When from is parallel to Up the cross product is zero and the axis cannot be
            // normalized.
            axis.Normalize();

            //make into a quaternion
            Quaternion cameraRot = Quaternion.CreateFromAxisAngle(axis, angle);
        }
    }
}
