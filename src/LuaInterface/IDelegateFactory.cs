/*
 * Contract for making C# delegates from Lua functions and for removing them, either by delegate or
 * by the Lua function they call.
 */
using System;

namespace LuaInterface
{
    public interface IDelegateFactory
    {
        void Init();
        Delegate CreateDelegate(Type t, LuaFunction func);
        Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self);
        Delegate RemoveDelegate(Delegate obj, Delegate dg);
        Delegate RemoveDelegate(Delegate obj, LuaFunction func);
    }
}
