namespace Hotfix
{
    /// <summary>
    /// One instance per manager type.
    /// </summary>
    public static class Manager<T> where T : new()
    {
        public static readonly T Instance = new T();
    }
}
