/*
 * Turns a Lua function, with an optional self table, into a C# Action or Action<int> by looking up
 * a maker for the target type. It also removes such delegates from a multicast chain by the Lua
 * function they call. Init must run before CreateDelegate.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// Created by name from DelegateFactoryProxy.Init. Each delegate calls its Lua function through a
/// LuaDelegate, whose func lets RemoveDelegate find every delegate made for one function.
/// </summary>
public class DelegateFactory : IDelegateFactory
{
    readonly Dictionary<Type, Func<LuaDelegate, Delegate>> dict = new Dictionary<Type, Func<LuaDelegate, Delegate>>();

    public void Init()
    {
        // Each maker binds a method of a new LuaDelegate, so the delegate's Target is that
        // LuaDelegate, which RemoveDelegate inspects.
        dict[typeof(Action)] = target => (Action)target.Call;
        dict[typeof(Action<int>)] = target => (Action<int>)target.Call;
    }

    public Delegate CreateDelegate(Type t, LuaFunction func)
    {
        return CreateDelegate(t, func, null);
    }

    public Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self)
    {
        // A type with no maker throws KeyNotFoundException; only Action and Action<int> are
        // filled.
        return dict[t](new LuaDelegate { func = func, self = self });
    }

    public Delegate RemoveDelegate(Delegate obj, Delegate dg)
    {
        return Delegate.Remove(obj, dg);
    }

    public Delegate RemoveDelegate(Delegate obj, LuaFunction func)
    {
        // GetInvocationList returns an array taken once, so Remove inside the loop doesn't change
        // what is walked; every delegate made for the same function is removed.
        foreach (Delegate dg in obj.GetInvocationList())
        {
            if (dg.Target is LuaDelegate target && target.func.Equals(func))
            {
                obj = Delegate.Remove(obj, dg);
            }
        }

        return obj;
    }

    class LuaDelegate
    {
        public LuaFunction func;
        public LuaTable self;

        public void Call()
        {
            // When a self table is given, it goes in as the first argument.
            if (self == null) func.Call(); else func.Call(self);
        }

        public void Call(int param0)
        {
            if (self == null) func.Call(param0); else func.Call(self, param0);
        }
    }
}
