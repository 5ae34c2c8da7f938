// Stand-in for the game server, which is not rebuilt here: it answers in process, keeps its
// players from players.json beside the program and the exchanges made, and checks no price,
// limit or currency.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

public class GameServer
{
    readonly Dictionary<string, Dictionary<int, int>> players = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<int, int>>>(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "players.json")));
    readonly Dictionary<(string, string), Dictionary<int, int>> exchanges = new Dictionary<(string, string), Dictionary<int, int>>();

    public object Handle(object request)
    {
        switch (request)
        {
            case Proto_CS_Activity activity:
                return new Proto_SC_Activity { Type = activity.Type, ActivityId = activity.ActivityId, Uid = activity.Uid, Shop = Exchange(activity.ActivityId.ToString(), activity.Uid, activity.Id, activity.Num) };
            case Proto_CS_EasterEgg easterEgg:
                return new Proto_SC_EasterEgg { Type = easterEgg.Type, Uid = easterEgg.Uid, shop = Exchange("EasterEgg", easterEgg.Uid, easterEgg.Id, easterEgg.Num) };
            case Proto_CS_Login _:
                return new Proto_SC_Login { Players = players };
            default:
                return null;
        }
    }

    Dictionary<int, int> Exchange(string activity, string uid, int id, int num)
    {
        if (!exchanges.TryGetValue((activity, uid), out var counts))
            exchanges[(activity, uid)] = counts = new Dictionary<int, int>();
        counts.TryGetValue(id, out int count);
        counts[id] = count + num;
        return new Dictionary<int, int>(counts);
    }
}
