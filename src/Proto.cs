using System.Collections.Generic;

public enum PVP_OPEN_TYPE
{
    pvpSky,
    wholePeople,
}

public enum ACTIVITY_TYPE_EVENT
{
    ACTIVITY,
    EASTER_EGG,
}

public class Proto_CS_Login
{
}

/// <summary>
/// Each logged-in uid with its currency counts by item id.
/// </summary>
public class Proto_SC_Login
{
    public Dictionary<string, Dictionary<int, int>> Players;
}

public class Proto_CS_Activity
{
    public string Type;
    public int ActivityId;
    public string Uid;
    public string Param;
    public int Num;
    public int Id;
}

/// <summary>
/// Shop holds the uid's purchase count of each goods id in the activity.
/// </summary>
public class Proto_SC_Activity
{
    public string Type;
    public int ActivityId;
    public string Uid;
    public Dictionary<int, int> Shop;
}

public class Proto_CS_EasterEgg
{
    public string Uid;
    public string Type;
    public int Id;
    public int Num;
}

/// <summary>
/// The uid's event record.
/// </summary>
public class Proto_SC_EasterEgg
{
    public string Type;
    public string Uid;
    public Dictionary<int, int> shop = new Dictionary<int, int>();
}
