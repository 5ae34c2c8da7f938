using Hotfix;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Starts the game: loads the config tables, logs in, and starts Lua with C# bound into it.
/// </summary>
public class GameLauncher : MonoBehaviour
{
    public LuaState luaState;

    void Awake()
    {
        Manager<ConfigManager>.Instance.Load();
        Manager<NetManager>.Instance.Send(new Proto_CS_Login());
        luaState = new LuaState();
        DelegateFactoryProxy.Init();
        LuaBinderProxy.Init();
        LuaBinderProxy.Bind(luaState);
    }
}
