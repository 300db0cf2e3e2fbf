using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace JungleJam.Tests
{
    /// <summary>
    /// A game controller on PlayerIndex.One made through SDL's virtual joystick, in the SDL library
    /// that MonoGame ships and has loaded. GamePad.GetState sees a change one Update later.
    /// </summary>
    public static class VirtualPad
    {
        delegate int AttachVirtual(int type, int axes, int buttons, int hats);
        delegate IntPtr Open(int index);
        delegate int SetButton(IntPtr joystick, int button, byte value);
        delegate int SetAxis(IntPtr joystick, int axis, short value);
        delegate int DetachVirtual(int index);
        delegate void Close(IntPtr joystick);

        static IntPtr joystick;
        static int device;
        static SetButton setButton;
        static SetAxis setAxis;

        static readonly Buttons[] buttonOrder =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight
        };

        /// <summary>
        /// Plugs the pad in once; later calls do nothing.
        /// </summary>
        public static void Connect()
        {
            if (joystick != IntPtr.Zero)
                return;
            IntPtr sdl = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory,
                "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0"));
            setButton = Marshal.GetDelegateForFunctionPointer<SetButton>(NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualButton"));
            setAxis = Marshal.GetDelegateForFunctionPointer<SetAxis>(NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualAxis"));
            AttachVirtual attach = Marshal.GetDelegateForFunctionPointer<AttachVirtual>(NativeLibrary.GetExport(sdl, "SDL_JoystickAttachVirtual"));
            Open open = Marshal.GetDelegateForFunctionPointer<Open>(NativeLibrary.GetExport(sdl, "SDL_JoystickOpen"));
            GameHost.Run(() => joystick = open(device = attach(1, 6, 15, 0)));
            GameHost.Frames(3);
        }

        /// <summary>
        /// Unplugs the pad, as a player pulling the cable; the next Connect plugs it in again.
        /// </summary>
        public static void Disconnect()
        {
            if (joystick == IntPtr.Zero)
                return;
            IntPtr sdl = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory,
                "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0"));
            Close close = Marshal.GetDelegateForFunctionPointer<Close>(NativeLibrary.GetExport(sdl, "SDL_JoystickClose"));
            DetachVirtual detach = Marshal.GetDelegateForFunctionPointer<DetachVirtual>(NativeLibrary.GetExport(sdl, "SDL_JoystickDetachVirtual"));
            GameHost.Run(() =>
            {
                close(joystick);
                detach(device);
                joystick = IntPtr.Zero;
            });
            GameHost.Frames(3);
        }

        /// <summary>
        /// Holds a button down across two frames, then lets it go.
        /// </summary>
        public static void Press(Buttons button)
        {
            Hold(button, true);
            GameHost.Frames(2);
            Hold(button, false);
            GameHost.Frames(2);
        }

        public static void Hold(Buttons button, bool down)
        {
            Connect();
            GameHost.Run(() => setButton(joystick, Array.IndexOf(buttonOrder, button), (byte)(down ? 1 : 0)));
        }

        /// <summary>
        /// Sets an axis: 0 left X, 1 left Y (SDL's down is positive), 2 right X, 3 right Y,
        /// 4 left trigger, 5 right trigger; value from -32768 to 32767.
        /// </summary>
        public static void Axis(int axis, short value)
        {
            Connect();
            GameHost.Run(() => setAxis(joystick, axis, value));
        }
    }
}
