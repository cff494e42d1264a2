// Stand-in for the game server's broadcasts: the paid world speaker, the operator's system notices and the
// prize barrage, each sent to every online player.
namespace GameServer
{
    public partial class Server
    {
        /// <summary>Sends to the open session of every logged-in player.</summary>
        public void SendAll(string type, object fields)
        {
            foreach (Session session in Socket.Sessions().Where(s => s.Account != null && !s.Closed))
            {
                session.Send(type, 0, fields);
            }
        }

        /// <summary>SystemBroadcast: {userName, content}, an operator's notice to every online player.</summary>
        public void Broadcast(string content)
        {
            SendAll("SystemBroadcast", new { userName = string.Empty, content });
        }

        /// <summary>SystemScreenBarrage: {userName, barrageType: 1, itemId, count}, a player's prize shown to every online player.</summary>
        public void ScreenBarrage(Account winner, string itemId, int count)
        {
            SendAll("SystemScreenBarrage", new { userName = winner.Nickname, barrageType = 1, itemId, count });
        }
    }

    public class BroadcastArea : Area
    {
        const int WORLD_SPEAKER_LESS_DIAMOND = 261;

        public override void Register()
        {
            server.Socket.On("WorldSpeaker", WorldSpeaker);
        }

        /// <summary>WorldSpeaker(content): charged in diamonds (the branch settings' systemSetting.worldSpeakerCost), then SystemWorldSpeaker {userName, content} to every online player.</summary>
        void WorldSpeaker(Session session, Message message)
        {
            if (!session.Pay("DIAMOND", (int)GameData.Number(server.Data.Branch["systemSetting"]?["worldSpeakerCost"])))
            {
                session.Send("WorldSpeaker", WORLD_SPEAKER_LESS_DIAMOND);
                return;
            }
            session.Send("WorldSpeaker", 0);
            server.SendAll("SystemWorldSpeaker", new { userName = session.Account.Nickname, content = message.Str(0) ?? string.Empty });
        }
    }
}
