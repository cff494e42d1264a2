// The Lobby scene: the lobby screen and its window control. The three room entries sit side by side
// in the room panel, the first one centred (at full scale, so it takes clicks).
using UnityEngine;

namespace Start
{
    public static class LobbyScene
    {
        public static void Build()
        {
            var lobby = new GameObject("UILobby").AddComponent<UILobby>();
            var rooms = new GameObject("scenePanel");
            lobby.scenePanel = rooms.AddComponent<UIPanel>();
            SceneDetailType[] types = { SceneDetailType.PVENewbie, SceneDetailType.PVEMiddle, SceneDetailType.PVEPro };
            for (int i = 0; i < types.Length; i++)
            {
                var room = new GameObject(types[i].ToString()).AddComponent<UIScene>();
                room.type = types[i];
                room.transform.SetParent(rooms.transform, false);
                room.transform.localPosition = new Vector3(i * 1.2f, 0, 0);
                lobby.scenes[i] = room;
            }
            new GameObject("LobbyWindowControl").AddComponent<LobbyWindowControl>();
        }
    }
}
