/*
 * Stand-in for CMouseHookCore, the wrapper of the device's touch hook (the maker's SmartMouseHooKing
 * driver, which the licence extracts on a real device). There is no touch panel here: Start and Stop
 * keep only the running state, and no mouse event ever arrives.
 */
namespace CalnoRix
{
    internal class CMouseHookCore
    {
        public enum MouseState { Down, Up, Move }

        public struct MouseEventInfo
        {
            public MouseState eMouseState;
            public int iXpos;
            public int iYPos;
        }

        public delegate void MouseEventHandler(MouseEventInfo mouseEventInfo);

        public event MouseEventHandler OnMouseEvent;

        public bool IsRunning { get; private set; }

        public void Start()
        {
            IsRunning = true;
        }

        public void Stop()
        {
            IsRunning = false;
        }
    }
}
