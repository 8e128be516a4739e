/*
 * Stand-in for CMouseHookCore, the wrapper of the device's touch hook (the maker's SmartMouseHooKing
 * driver, which the licence extracts on a real device). There is no touch panel here: Start and Stop
 * have nothing to hook, and no mouse event ever arrives.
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

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
