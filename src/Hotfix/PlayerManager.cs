using System.Collections.Generic;
using System.Linq;

namespace Hotfix
{
    /// <summary>
    /// The logged-in uids and their currency counts by item id, from the login reply.
    /// </summary>
    public class PlayerManager
    {
        public Dictionary<string, Dictionary<int, int>> Players = new Dictionary<string, Dictionary<int, int>>();

        public List<string> Uids => Players.Keys.ToList();

        public void OnLogin(Proto_SC_Login reply)
        {
            Players = reply.Players;
        }
    }
}
