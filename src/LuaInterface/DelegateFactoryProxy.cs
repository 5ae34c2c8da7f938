/*
 * Forwards creation and removal of delegates bound to Lua functions to one shared
 * IDelegateFactory. Init must run first, because the other methods use the static field without a
 * null check.
 */
using System;

namespace LuaInterface
{

    public class DelegateFactoryProxy
    {
		static IDelegateFactory factory = null;
		
		public static void Init() 
		{
			if( factory == null )
			{
				factory = (IDelegateFactory)Activator.CreateInstance(Type.GetType("DelegateFactory"));
			}

			// Runs on every Init call, even when the factory already exists.
			factory.Init();
		}

		public static Delegate CreateDelegate(Type t, LuaFunction func)
		{
			return factory.CreateDelegate(t, func);
		}

		public static Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self)
		{
			return factory.CreateDelegate(t, func, self);
		}

		public static Delegate RemoveDelegate(Delegate obj, Delegate dg)
		{
			return factory.RemoveDelegate(obj, dg);
		}

		public static Delegate RemoveDelegate(Delegate obj, LuaFunction func)
		{
			return factory.RemoveDelegate(obj, func);
		}
    }
}
