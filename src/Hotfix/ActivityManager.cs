/*
 * Sends activity and event requests through NetManager and stores each reply handed back to it:
 * purchase counts keyed by activity id and uid, and the event record keyed by uid. Each stored
 * entry is replaced whole, and then OnEvent tells listeners which kind of reply came, passing the
 * reply itself. The getters give an empty result, not null, for a key with no reply yet.
 */
using System;
using System.Collections.Generic;

namespace Hotfix
{
    /// <summary>
    /// Keeps each uid's purchase counts per activity and its event record as the server last
    /// replied them, and raises OnEvent for every reply.
    /// </summary>
    public class ActivityManager
    {
        /// <summary>
        /// These ids must equal a reply's ActivityId for the getters below to find its counts.
        /// </summary>
        public int PVPSkyActivityID = 1001;
        public int CiviActivityID = 1002;
        public readonly GameEvent<ACTIVITY_TYPE_EVENT, object> OnEvent = new GameEvent<ACTIVITY_TYPE_EVENT, object>();
        /// <summary>
        /// Keyed by activity id and uid together, so one uid's counts in two activities are kept
        /// apart.
        /// </summary>
        readonly Dictionary<(int, string), Dictionary<int, int>> shopBuy = new Dictionary<(int, string), Dictionary<int, int>>();
        readonly Dictionary<string, Proto_SC_EasterEgg> easterEggs = new Dictionary<string, Proto_SC_EasterEgg>();

        public Dictionary<int, int> GetPVPSkyShopBuyByUid(string uid) => GetShopBuyByUid(PVPSkyActivityID, uid);

        public Dictionary<int, int> GetCiviShopBuyByUid(string uid) => GetShopBuyByUid(CiviActivityID, uid);

        /// <summary>
        /// A miss returns a new empty dictionary that is not stored, so changes to it are lost.
        /// </summary>
        Dictionary<int, int> GetShopBuyByUid(int activityId, string uid) => shopBuy.TryGetValue((activityId, uid), out var buy) ? buy : new Dictionary<int, int>();

        public Proto_SC_EasterEgg GetEasterEggByUid(string uid) => easterEggs.TryGetValue(uid, out var easterEgg) ? easterEgg : new Proto_SC_EasterEgg();

        public void SendPVPSkyLadder(string type, int activityId, string uid, string param, int num, int id)
        {
            Manager<NetManager>.Instance.Send(new Proto_CS_Activity { Type = type, ActivityId = activityId, Uid = uid, Param = param, Num = num, Id = id });
        }

        public void SendEasterEgg(string uid, string type, int id, int num)
        {
            Manager<NetManager>.Instance.Send(new Proto_CS_EasterEgg { Uid = uid, Type = type, Id = id, Num = num });
        }

        public void OnActivity(Proto_SC_Activity reply)
        {
            // The reply's Shop replaces the old counts without merging, and listeners are told
            // only after the store is updated, so they can read the new counts through the
            // getters.
            shopBuy[(reply.ActivityId, reply.Uid)] = reply.Shop;
            OnEvent.Invoke(ACTIVITY_TYPE_EVENT.ACTIVITY, reply);
        }

        public void OnEasterEgg(Proto_SC_EasterEgg reply)
        {
            easterEggs[reply.Uid] = reply;
            OnEvent.Invoke(ACTIVITY_TYPE_EVENT.EASTER_EGG, reply);
        }
    }

    /// <summary>
    /// Add returns a handle whose Dispose removes the handler.
    /// </summary>
    public class GameEvent<T1, T2>
    {
        Action<T1, T2> handlers;

        public IDisposable Add(Action<T1, T2> handler)
        {
            handlers += handler;
            // The handle removes this same handler; if one handler was added twice, each Dispose
            // removes one copy, the most recently added.
            return new Handle { remove = () => handlers -= handler };
        }

        /// <summary>
        /// With no handlers left, the delegate is null and the call is skipped.
        /// </summary>
        public void Invoke(T1 arg1, T2 arg2) => handlers?.Invoke(arg1, arg2);

        class Handle : IDisposable
        {
            public Action remove;

            public void Dispose() => remove();
        }
    }
}
