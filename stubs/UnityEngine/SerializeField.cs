// Stand-in for Unity's SerializeField attribute (marks a private field the prefab data fills).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
