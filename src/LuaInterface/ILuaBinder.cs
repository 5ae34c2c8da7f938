/*
 * Contract for registering C# members into a LuaState.
 */
namespace LuaInterface
{
    public interface ILuaBinder
    {
        void Bind(LuaState L);
    }
}
