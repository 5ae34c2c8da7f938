/*
 * Creates one ILuaBinder by reflection on the first Init and forwards Bind to it, so Init must
 * come before Bind.
 */
using System;

namespace LuaInterface
{

    public class LuaBinderProxy
    {
        static ILuaBinder bind = null;

        public static void Init()
        {
			if( bind == null )
			{
				bind = (ILuaBinder)Activator.CreateInstance(Type.GetType("LuaBinder"));
			}
        }

        public static void Bind(LuaState L) 
		{
			bind.Bind(L);
		}
    }
}
