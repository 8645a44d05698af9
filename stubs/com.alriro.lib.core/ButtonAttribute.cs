// Stand-in for com.alriro.lib.core's [Button] attribute (shows a method as a button in the Unity inspector; no effect here).
using System;

namespace com.alriro.lib.core
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
    }
}
