// Stand-in for the Unity engine (not Unity): key codes used by the scripts.
namespace UnityEngine
{
    public enum KeyCode
    {
        Tab = 9, Return = 13,
        Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53,
        KeypadMinus = 269, KeypadPlus = 270, LeftShift = 304
    }
}
