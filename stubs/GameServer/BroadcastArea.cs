// Stand-in for the game server's broadcasts: the paid world speaker, the operator's system notices and the
// prize barrage, each sent to every online player.
namespace GameServer
{
    public partial class Server
    {
        /// <summary>The open sessions of logged-in players.</summary>
        public Session[] Online()
        {
            return Socket.Sessions().Where(s => s.Account != null && !s.Closed).ToArray();
        }

        /// <summary>SystemBroadcast: {userName, content}, an operator's notice to every online player.</summary>
        public void Broadcast(string content)
        {
            foreach (Session session in Online())
            {
                session.Send("SystemBroadcast", 0, new { userName = string.Empty, content });
            }
        }

        /// <summary>SystemScreenBarrage: {userName, barrageType: 1, itemId, count}, a player's prize shown to every online player.</summary>
        public void ScreenBarrage(Account winner, string itemId, int count)
        {
            foreach (Session session in Online())
            {
                session.Send("SystemScreenBarrage", 0, new { userName = winner.Nickname, barrageType = 1, itemId, count });
            }
        }
    }

    public class BroadcastArea : Area
    {
        const int WORLD_SPEAKER_LESS_DIAMOND = 261;

        Server server;

        public override void Register(Server server)
        {
            this.server = server;
            server.Socket.On("WorldSpeaker", WorldSpeaker);
        }

        /// <summary>The diamonds a world speaker message costs: the branch settings' MainBranchSetting.systemSetting.worldSpeakerCost.</summary>
        int Cost
        {
            get { return (int)GameData.Number(server.Data.Load("EvroTixAndroidPackage")["MainBranchSetting"]?["systemSetting"]?["worldSpeakerCost"]); }
        }

        /// <summary>WorldSpeaker(content): charged in diamonds, then SystemWorldSpeaker {userName, content} to every online player.</summary>
        void WorldSpeaker(Session session, Message message)
        {
            Account account = session.Account;
            if (account == null || account.Diamond < Cost)
            {
                session.Send("WorldSpeaker", WORLD_SPEAKER_LESS_DIAMOND);
                return;
            }
            account.Diamond -= Cost;
            session.SendDiamond();
            session.Send("WorldSpeaker", 0);
            foreach (Session other in server.Online())
            {
                other.Send("SystemWorldSpeaker", 0, new { userName = account.Nickname, content = message.Str(0) ?? string.Empty });
            }
        }
    }
}
