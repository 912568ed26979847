// Stand-in of the Urho engine binding: input state and events. The host raises the events with the
// Raise… methods and sets held keys/buttons with SetKeyDown/SetMouseButtonDown (see Application.cs).
namespace Urho
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Tracks held keys, held mouse buttons, the mouse position and the last point of each touch.
    /// Each Raise call becomes the matching event, with deltas taken from the previous position.
    /// MouseMove adds up across moves until EndFrame resets it.
    /// </summary>
    [Flags]
    public enum MouseButton { None = 0, Left = 1, Middle = 2, Right = 4 }

    public enum Key
    {
        Unknown = 0, Backspace = 8, Tab = 9, Return = 13, Esc = 27, Space = 32,
        A = 'a', B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public class MouseButtonDownEventArgs
    {
        public int Button { get; set; }
        public int Buttons { get; set; }
        public int Qualifiers { get; set; }
    }

    public class MouseMovedEventArgs
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int DX { get; set; }
        public int DY { get; set; }
        public int Buttons { get; set; }
        public int Qualifiers { get; set; }
    }

    public class TouchBeginEventArgs
    {
        public int TouchID { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public float Pressure { get; set; }
    }

    public class TouchMoveEventArgs
    {
        public int TouchID { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int DX { get; set; }
        public int DY { get; set; }
        public float Pressure { get; set; }
    }

    public class Input
    {
        readonly HashSet<Key> keysDown = new HashSet<Key>();
        readonly Dictionary<int, IntVector2> touches = new Dictionary<int, IntVector2>();
        MouseButton buttonsDown;

        public event Action<MouseButtonDownEventArgs> MouseButtonDown;
        public event Action<MouseMovedEventArgs> MouseMoved;
        public event Action<TouchBeginEventArgs> TouchBegin;
        public event Action<TouchMoveEventArgs> TouchMove;

        public bool MouseVisible { get; private set; }
        public IntVector2 MousePosition { get; private set; }
        /// <summary>Mouse movement since the last frame.</summary>
        public IntVector2 MouseMove { get; private set; }

        /// <summary>
        /// suppressEvent is ignored, because this stub has no mouse-visibility event to send.
        /// </summary>
        public void SetMouseVisible(bool enable, bool suppressEvent) => MouseVisible = enable;

        public bool GetKeyDown(Key key) => keysDown.Contains(key);

        public bool GetMouseButtonDown(MouseButton button) => (buttonsDown & button) != 0;

        public void SetKeyDown(Key key, bool down)
        {
            if (down)
                keysDown.Add(key);
            else
                keysDown.Remove(key);
        }

        public void SetMouseButtonDown(MouseButton button, bool down)
        {
            if (down)
                buttonsDown |= button;
            else
                buttonsDown &= ~button;
        }

        public void RaiseMouseButtonDown(MouseButton button, int x, int y)
        {
            MousePosition = new IntVector2(x, y);
            SetMouseButtonDown(button, true);
            MouseButtonDown?.Invoke(new MouseButtonDownEventArgs { Button = (int)button, Buttons = (int)buttonsDown });
        }

        public void RaiseMouseMoved(int x, int y)
        {
            int dx = x - MousePosition.X, dy = y - MousePosition.Y;
            MousePosition = new IntVector2(x, y);
            MouseMove = new IntVector2(MouseMove.X + dx, MouseMove.Y + dy);
            MouseMoved?.Invoke(new MouseMovedEventArgs { X = x, Y = y, DX = dx, DY = dy, Buttons = (int)buttonsDown });
        }

        public void RaiseTouchBegin(int touchId, int x, int y)
        {
            touches[touchId] = new IntVector2(x, y);
            // Pressure is fixed at 1 here, while Urho reports the value the device gives.
            TouchBegin?.Invoke(new TouchBeginEventArgs { TouchID = touchId, X = x, Y = y, Pressure = 1f });
        }

        public void RaiseTouchMove(int touchId, int x, int y)
        {
            IntVector2 last = touches.TryGetValue(touchId, out IntVector2 position) ? position : new IntVector2(x, y);
            touches[touchId] = new IntVector2(x, y);
            TouchMove?.Invoke(new TouchMoveEventArgs { TouchID = touchId, X = x, Y = y, DX = x - last.X, DY = y - last.Y, Pressure = 1f });
        }

        internal void EndFrame()
        {
            MouseMove = new IntVector2();
        }
    }
}
