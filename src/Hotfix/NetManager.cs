namespace Hotfix
{
    /// <summary>
    /// Sends every request to the server and hands each reply to its manager.
    /// </summary>
    public class NetManager
    {
        readonly GameServer server = new GameServer();

        public void Send(object request)
        {
            switch (server.Handle(request))
            {
                case Proto_SC_Login reply:
                    Manager<PlayerManager>.Instance.OnLogin(reply);
                    break;
                case Proto_SC_Activity reply:
                    Manager<ActivityManager>.Instance.OnActivity(reply);
                    break;
                case Proto_SC_EasterEgg reply:
                    Manager<ActivityManager>.Instance.OnEasterEgg(reply);
                    break;
            }
        }
    }
}
