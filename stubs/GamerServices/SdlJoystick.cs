// Stands in for a game controller on a machine without one, with VirtualGamePad and
// GamerServicesComponent: the joystick functions of the SDL2 library that MonoGame.Framework has
// already loaded, for attaching and pressing virtual game controllers.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// SDL2's joystick and virtual joystick functions, taken from the copy of SDL2 MonoGame uses,
    /// so that MonoGame's GamePad sees the controllers attached here.
    /// </summary>
    internal static class SdlJoystick
    {
        /// <summary>
        /// SDL_JOYSTICK_TYPE_GAMECONTROLLER.
        /// </summary>
        public const int typeGameController = 1;

        /// <summary>
        /// The file names MonoGame loads SDL2 by (Windows, Linux, macOS).
        /// </summary>
        static readonly string[] LibraryNames = { "SDL2.dll", "libSDL2-2.0.so.0", "libSDL2-2.0.0.dylib" };

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int NumJoysticksFunction();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int IsGameControllerFunction(int deviceIndex);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int AttachVirtualFunction(int type, int naxes, int nbuttons, int nhats);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr OpenFunction(int deviceIndex);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int SetVirtualAxisFunction(IntPtr joystick, int axis, short value);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int SetVirtualButtonFunction(IntPtr joystick, int button, byte value);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr GetErrorFunction();

        /// <summary>SDL_NumJoysticks: how many joysticks are attached.</summary>
        public static readonly NumJoysticksFunction NumJoysticks;

        /// <summary>SDL_IsGameController: whether SDL has a game-controller mapping for the joystick.</summary>
        public static readonly IsGameControllerFunction IsGameController;

        /// <summary>SDL_JoystickAttachVirtual: attaches a virtual joystick; gives its device index, or -1.</summary>
        public static readonly AttachVirtualFunction AttachVirtual;

        /// <summary>SDL_JoystickOpen: opens a joystick by device index.</summary>
        public static readonly OpenFunction Open;

        /// <summary>SDL_JoystickSetVirtualAxis: sets an axis of an open virtual joystick.</summary>
        public static readonly SetVirtualAxisFunction SetVirtualAxis;

        /// <summary>SDL_JoystickSetVirtualButton: sets a button of an open virtual joystick.</summary>
        public static readonly SetVirtualButtonFunction SetVirtualButton;

        static readonly GetErrorFunction getError;

        static SdlJoystick()
        {
            IntPtr library = NativeLibrary.Load(LoadedLibraryPath());

            NumJoysticks = Function<NumJoysticksFunction>(library, "SDL_NumJoysticks");
            IsGameController = Function<IsGameControllerFunction>(library, "SDL_IsGameController");
            AttachVirtual = Function<AttachVirtualFunction>(library, "SDL_JoystickAttachVirtual");
            Open = Function<OpenFunction>(library, "SDL_JoystickOpen");
            SetVirtualAxis = Function<SetVirtualAxisFunction>(library, "SDL_JoystickSetVirtualAxis");
            SetVirtualButton = Function<SetVirtualButtonFunction>(library, "SDL_JoystickSetVirtualButton");
            getError = Function<GetErrorFunction>(library, "SDL_GetError");
        }

        /// <summary>
        /// SDL_GetError: the message of SDL's last error.
        /// </summary>
        public static string GetError()
        {
            return Marshal.PtrToStringUTF8(getError());
        }

        /// <summary>
        /// The path of the SDL2 library loaded into this process. Loading that same path again
        /// gives the same library rather than a second copy.
        /// </summary>
        static string LoadedLibraryPath()
        {
            foreach (ProcessModule module in Process.GetCurrentProcess().Modules)
            {
                if (Array.IndexOf(LibraryNames, module.ModuleName) >= 0)
                    return module.FileName;
            }

            throw new InvalidOperationException("MonoGame has not loaded SDL2.");
        }

        static T Function<T>(IntPtr library, string name)
        {
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(library, name));
        }
    }
}
