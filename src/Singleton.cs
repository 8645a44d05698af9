// The game's base for plain (non-component) managers: one lazily created instance per type.
using System;

public class Singleton<T> where T : class
{
    private static T instance;

    /// <summary>
    /// Created on first use. A public static property: LocalDataManager finds it by reflection
    /// on each class's base type.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return instance;
        }
    }

    /// <summary>Reads the manager's LocalData tables (a "Init" data routine).</summary>
    public virtual void InitLocalData()
    {
    }

    /// <summary>Subscribes the manager to the events it handles (a "InitEventListener" data routine).</summary>
    public virtual void InitEventListener()
    {
    }

    /// <summary>Sets the defaults of a newly created hero.</summary>
    public virtual void InitNewHeroData()
    {
    }

    /// <summary>Sets up the manager's own state when it is constructed.</summary>
    public virtual void InitClassData()
    {
    }
}
