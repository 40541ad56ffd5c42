/*
 * Enumerations naming the active input scheme and the mouse buttons, wheel and axes a mapping can
 * bind.
 */
namespace Engine.Input
{
    public enum InputType
    {
        MouseKeyboard,
        Controller
    }

    public enum MouseButtons
    {
        LeftButton,
        MiddleButton,
        RightButton,
        ScrollWheel,
        X,
        Y,
        XY,
        XButton1,
        XButton2
    }
}
