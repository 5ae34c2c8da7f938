/*
 * Tests check the Lua bridge: delegates built from Lua functions with and without a self table,
 * removal from combined delegates, a launcher-made Lua state and DownloadPackage JSON reading.
 */
using System;
using Elravex.Hotfix;
using LuaInterface;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LuaInterfaceTests
{
    readonly LuaState L = new LuaState();

    public LuaInterfaceTests()
    {
        DelegateFactoryProxy.Init();
        // add raises n by x, or by 1 when called without an argument; addSelf raises self.n by x.
        L.DoString("n = 0 function add(x) n = n + (x or 1) end function addSelf(self, x) self.n = self.n + x end");
    }

    [Fact]
    public void CreateDelegateCallsTheLuaFunctionWithAndWithoutSelf()
    {
        ((Action)DelegateFactoryProxy.CreateDelegate(typeof(Action), L.GetFunction("add")))();
        var self = new LuaTable((NLua.LuaTable)L.DoString("t = { n = 0 } return t")[0]);
        ((Action<int>)DelegateFactoryProxy.CreateDelegate(typeof(Action<int>), L.GetFunction("addSelf"), self))(5);
        // Lua numbers come back as long: n is 1 after the call with no argument, and t.n is 5.
        Assert.Equal(new object[] { 1L, 5L }, L.DoString("return n, t.n"));
        Assert.ThrowsAny<Exception>(() => DelegateFactoryProxy.CreateDelegate(typeof(Action<string>), L.GetFunction("add")));
    }

    [Fact]
    public void RemoveDelegateLeavesOnlyTheOthers()
    {
        Action other = () => { };
        Delegate add = DelegateFactoryProxy.CreateDelegate(typeof(Action), L.GetFunction("add"));
        Delegate all = Delegate.Combine(add, other, DelegateFactoryProxy.CreateDelegate(typeof(Action), L.GetFunction("add")));
        // Removing by the Lua function drops both delegates built from add, leaving only the other
        // delegate.
        Assert.Equal(new Delegate[] { other }, DelegateFactoryProxy.RemoveDelegate(all, L.GetFunction("add")).GetInvocationList());
        Assert.Equal(new Delegate[] { add }, DelegateFactoryProxy.RemoveDelegate(Delegate.Combine(add, other), other).GetInvocationList());
    }

    [Fact]
    public void LuaStartedByTheLauncherBuildsSystemActionDelegates()
    {
        LuaState state = new UnityEngine.GameObject().AddComponent<GameLauncher>().luaState;
        var action = (Action)state.DoString("n = 0 return System.Action(function() n = n + 1 end)")[0];
        action();
        Assert.Equal(1L, state.DoString("return n")[0]);
    }

    [Fact]
    public void DownloadPackageIsReadFromJson()
    {
        var package = JsonConvert.DeserializeObject<DownloadPackage>("{\"updateUrl\":\"http://localhost/patch\",\"build\":\"42\"}");
        Assert.Equal(("http://localhost/patch", "42"), (package.updateUrl, package.build));
    }
}
