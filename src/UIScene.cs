/*
 * Lobby tile for one scene type. It shows the scene's minimum gun value once at start and, for the
 * three PvE types, refreshes the room player count every frame. A click opens the game, the PvP
 * window or the master-scene chooser. Every click path first requires the tile's scale to be
 * exactly one.
 */
using UnityEngine;

public class UIScene : MonoBehaviour {
    public SceneDetailType type;
    public UISprite sceneSp;
    public UILabel needGunValueLabel;
    public UILabel peopleNumLabel;



    void Start()
    {
        needGunValueLabel.text = GameCenter.GD.GetSceneInfo(type).minGunValue.ToString();
    }

    void Update()
    {
        // Only PvE tiles refresh the player count; other types keep whatever text their label had.
        if (type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle || type == SceneDetailType.PVEPro)
        {
            SetInfo();
        }
    }
    public void SetInfo()
    {

        peopleNumLabel.text = GameCenter.GetRoomPlayerCount(type).ToString();

        
        
    }

    
    public void OnClick()
    {
        if (type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle)
        {
            // A scale of exactly one counts as the active state; a tile at any other scale ignores
            // clicks.
            if (transform.localScale == Vector3.one)
            {
                GameCenter.GotoGameScene(type);
            }
            
        }
        else if(type == SceneDetailType.PVPGrandPrize)
        {
            if(transform.localScale == Vector3.one)
            {
                GameCenter.WINDOW.gameObject.GetComponent<LobbyWindowControl>().openWindowPVP();
            }
            
        }
        else if(type == SceneDetailType.PVEPro)
        {
            if (transform.localScale == Vector3.one)
            {
                // If either master mode is on and the sprite is untinted white, the master-scene
                // chooser opens and returns; otherwise the pro scene loads directly.
                if (GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI || GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII)
                {
                    if (sceneSp.color == Color.white)
                    {
                        GameCenter.UILOBBY.ShowMasterScene();
                        return;
                    }
 
                }

                GameCenter.GotoGameScene(type);
            }
       }

        
    }
}
