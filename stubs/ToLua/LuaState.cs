// Stand-in for tolua's runtime, which no registry serves: LuaState, LuaFunction and LuaTable with
// only the members this program calls, handing Lua itself on to NLua.
using System;
using System.Linq;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        readonly NLua.Lua lua = new NLua.Lua();
        string module;

        public LuaState()
        {
            // Lua's print goes to the engine's log.
            lua.RegisterFunction("print", typeof(UnityEngine.Debug).GetMethod("Log"));
        }

        public object[] DoString(string chunk)
        {
            return lua.DoString(chunk);
        }

        public LuaFunction GetFunction(string name)
        {
            return new LuaFunction(lua.GetFunction(name));
        }

        public void BeginModule(string name)
        {
            module = module == null ? name : module + "." + name;
            lua.NewTable(module);
        }

        /// <summary>
        /// tolua's RegFunction takes a LuaCSFunction that reads its arguments from the Lua stack;
        /// this stub instead takes a function of the Lua function passed in and registers it under
        /// the current module through NLua.
        /// </summary>
        public void RegFunction(string name, Func<LuaFunction, Delegate> func)
        {
            Func<NLua.LuaFunction, Delegate> call = f => func(new LuaFunction(f));
            lua.RegisterFunction(module + "." + name, call.Target, call.Method);
        }

        public void EndModule()
        {
            int dot = module.LastIndexOf('.');
            module = dot < 0 ? null : module.Substring(0, dot);
        }

        public void Dispose()
        {
            lua.Dispose();
        }
    }

    public class LuaFunction
    {
        readonly NLua.LuaFunction func;

        public LuaFunction(NLua.LuaFunction func)
        {
            this.func = func;
        }

        public object[] Call(params object[] args)
        {
            return func.Call(args.Select(a => a is LuaTable t ? t.table : a).ToArray());
        }

        public override bool Equals(object obj)
        {
            return obj is LuaFunction other && func.Equals(other.func);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }

    public class LuaTable
    {
        internal readonly NLua.LuaTable table;

        public LuaTable(NLua.LuaTable table)
        {
            this.table = table;
        }
    }
}
