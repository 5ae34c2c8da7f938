using System;
using LuaInterface;

/// <summary>
/// Created by name from LuaBinderProxy.Init; lets Lua write System.Action(f) to hold a C# delegate.
/// </summary>
public class LuaBinder : ILuaBinder
{
    public void Bind(LuaState L)
    {
        L.BeginModule("System");
        L.RegFunction("Action", func => DelegateFactoryProxy.CreateDelegate(typeof(Action), func));
        L.RegFunction("Action_int", func => DelegateFactoryProxy.CreateDelegate(typeof(Action<int>), func));
        L.EndModule();
    }
}
