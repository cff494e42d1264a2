// The Lobby scene: the lobby screen and its window control. The three room entries sit side by side
// in the room panel, the first one centred (at full scale, so it takes clicks).
using UnityEngine;
using static Start.Scenes;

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
            var windows = new GameObject("LobbyWindowControl").AddComponent<LobbyWindowControl>();
            // The window holder and the loading overlay start hidden; every window is a hidden child of the holder.
            windows.holder = Child(windows.gameObject, "holder", false);
            windows.loading = Child(windows.gameObject, "loading", false);
            // Lobby part 1: the profile, rooms, shop, bag, mail, friend and rank specifics.
            Part1.Build(lobby, windows);
            // Lobby part 2: the world message, daily dial, reward pop-up, events, PVP, upgrade, cannon skin, mart and settings specifics.
            Part2.Build(lobby, windows);
            // Login: a fork's reset-sign-in button shows the fork's text on its label.
            lobby.cancelForkAuth = Child(lobby.gameObject, "cancelForkAuth");
            Child(lobby.cancelForkAuth, "label").AddComponent<UILabel>();
        }

        // Lobby part 2: the world message spawns its barrage lines from Prefab/UI/Danmaku; the dial has ten slots and
        // a clickable holder (DialHolder) that starts hidden; the reward pop-up three items, each with its particles;
        // the events window two tabs (EventTab, NoticeTab: one group) over five event buttons (EventButton<n>: one
        // group, each showing its event in the view) and a view with three reward items and three progress stars;
        // the PVP window four fast tiers with their labels, two reward slots and four time labels, and the grand
        // standings' three rows in a horizontal list whose clip shows all three; five upgrade rows; the two cannon
        // skins (Battery<index>) with their buy and select buttons (BatteryBuy<index>, BatterySelect<index>); four
        // mart entries (MartItem<n>) that open the contact form, whose confirm button (MartConfirm) sends the order;
        // the settings window.
        static class Part2
        {
            internal static void Build(UILobby lobby, LobbyWindowControl windows)
            {
                WorldMessage(windows);

                var dial = lobby.turnTable = Child(lobby.gameObject, "turnTable").AddComponent<WindowTurntable>();
                dial.holder = Child(dial.gameObject, "DialHolder", false);
                dial.dialItems = new UITurntableItem[10];
                for (int i = 0; i < dial.dialItems.Length; i++)
                {
                    dial.dialItems[i] = Child(dial.holder, "DialItem" + (i + 1)).AddComponent<UITurntableItem>();
                }
                dial.rewardHolder = Child(dial.holder, "rewardHolder", false);
                lobby.buttonDailyDial = Child(lobby.gameObject, "buttonDailyDial", false).AddComponent<UIButton>();
                lobby.getItemControl = Child(lobby.gameObject, "getItemControl").AddComponent<UIGetItemControl>();
                lobby.getItemControl.blackholder = Child(lobby.getItemControl.gameObject, "blackholder", false);
                lobby.getItemControl.items = Items(lobby.getItemControl.gameObject, "GotItem", 3);
                foreach (var item in lobby.getItemControl.items)
                {
                    Child(item.gameObject, "particle").AddComponent<ParticleSystem>();
                }

                var events = windows.windowEvent = Child(windows.holder, "windowEvent", false).AddComponent<WindowEvent>();
                events.eventTog = Toggle(events.gameObject, "EventTab", 21, events.UpdateEvent);
                events.noticTog = Toggle(events.gameObject, "NoticeTab", 21, events.UpdateNotic);
                var view = events.view = Child(events.gameObject, "view").AddComponent<UIEventView>();
                var scroll = Child(view.gameObject, "scrollView");
                scroll.AddComponent<UIPanel>();
                view.scrollView = scroll.AddComponent<UIScrollView>();
                view.items = Items(scroll, "EventItem", 3);
                view.stars = new UISprite[3];
                view.starLabels = new UILabel[3];
                for (int i = 0; i < 3; i++)
                {
                    view.stars[i] = Child(scroll, "star" + (i + 1)).AddComponent<UISprite>();
                    view.starLabels[i] = Child(scroll, "starLabel" + (i + 1)).AddComponent<UILabel>();
                }
                events.buttons = new UIEventButton[5];
                for (int i = 0; i < events.buttons.Length; i++)
                {
                    var button = events.buttons[i] = Child(events.gameObject, "EventButton" + (i + 1)).AddComponent<UIEventButton>();
                    button.buttonTog = Toggle(button.gameObject, null, 22, () => view.ShowView(button));
                }

                var pvp = windows.windowPVP = Child(windows.holder, "windowPVP", false).AddComponent<WindowPVP>();
                pvp.pvpFastTimeLabels = Labels(pvp.gameObject, "pvpFastTime", 4);
                var fast = pvp.pvpfast = Child(pvp.gameObject, "pvpfast", false).AddComponent<UIPVPFast>();
                fast.buttons = new UIButton[4];
                for (int i = 0; i < fast.buttons.Length; i++)
                {
                    fast.buttons[i] = Child(fast.gameObject, "PvpTier" + (i + 1)).AddComponent<UIButton>();
                    Child(fast.buttons[i].gameObject, "label").AddComponent<UILabel>();
                }
                fast.rewards = Items(fast.gameObject, "PvpReward", 2);
                fast.timeLabels = Labels(fast.gameObject, "pvpTime", 4);
                fast.waitJoinHolder = Child(fast.gameObject, "waitJoinHolder", false);
                var grand = pvp.pvpgrand = Child(pvp.gameObject, "pvpgrand", false).AddComponent<UIPVPGrand>();
                grand.rankView = Child(grand.gameObject, "rankView");
                var rankClip = grand.rankView.AddComponent<UIPanel>();
                grand.rankView.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Horizontal;
                grand.manager = Child(grand.rankView, "GrandRows").AddComponent<PVPRankItemManager>();
                rankClip.baseClipRegion = new Vector4(grand.manager.itemSize, 0, 3 * grand.manager.itemSize, grand.manager.itemSize);
                grand.items = new UIGrandRankItem[3];
                for (int i = 0; i < grand.items.Length; i++)
                {
                    grand.items[i] = Child(grand.manager.gameObject, "GrandRow" + (i + 1)).AddComponent<UIGrandRankItem>();
                    grand.items[i].transform.localPosition = new Vector3(i * grand.manager.itemSize, 0, 0);
                }

                var upgrade = windows.windowUpgrade = Child(windows.holder, "windowUpgrade", false).AddComponent<WindowUpgrade>();
                upgrade.items = new UIUpgradeItem[5];
                for (int i = 0; i < upgrade.items.Length; i++)
                {
                    upgrade.items[i] = Child(upgrade.gameObject, "UpgradeItem" + (i + 1)).AddComponent<UIUpgradeItem>();
                }

                BatteryWindow(windows);

                var mart = windows.windowMart = Child(windows.holder, "windowMart", false).AddComponent<WindowMart>();
                mart.items = new UIMartItem[4];
                for (int i = 0; i < mart.items.Length; i++)
                {
                    var entry = Child(mart.gameObject, "MartItem" + (i + 1));
                    var item = mart.items[i] = entry.AddComponent<UIMartItem>();
                    entry.AddComponent<UIButton>().onClick = () => mart.ShowConnectView(item.itemInfo);
                }
                mart.connectHolder = Child(mart.gameObject, "connectHolder", false);
                mart.buttonConfirm = Button(mart.connectHolder, "MartConfirm", mart.ConfirmItem);

                SettingWindow(windows);
            }

            static UIItem[] Items(GameObject parent, string name, int count)
            {
                var items = new UIItem[count];
                for (int i = 0; i < count; i++)
                {
                    items[i] = Child(parent, name + (i + 1)).AddComponent<UIItem>();
                }
                return items;
            }

            static UILabel[] Labels(GameObject parent, string name, int count)
            {
                var labels = new UILabel[count];
                for (int i = 0; i < count; i++)
                {
                    labels[i] = Child(parent, name + (i + 1)).AddComponent<UILabel>();
                }
                return labels;
            }
        }

        // Lobby part 1: the room panel can be dragged; the first-charge, exchange and master-room panels start
        // hidden; the shop has three coin and three diamond goods and nine VIP tips; the bag twelve item slots and
        // eight avatar toggles (one group); the mail, friend and rank windows their list rows (named <List>Row<n>)
        // in scroll views, their managers off until a long list needs them; the item panels start hidden.
        static class Part1
        {
            internal static void Build(UILobby lobby, LobbyWindowControl windows)
            {
                lobby.scenePanel.gameObject.AddComponent<UIScrollView>();
                lobby.firstPayHolder = Child(lobby.gameObject, "firstPayHolder", false);
                lobby.firstPayView = Child(lobby.firstPayHolder, "firstPayView", false);
                lobby.exchangeHolder = Child(lobby.gameObject, "exchangeHolder", false);
                lobby.masterSceneHolder = Child(lobby.gameObject, "masterSceneHolder", false);

                var shop = windows.windowShop = Child(windows.holder, "windowShop", false).AddComponent<WindowShop>();
                shop.paymentHolder = Child(shop.gameObject, "paymentHolder", false);
                shop.vipTips = new GameObject[9];
                for (int i = 0; i < shop.vipTips.Length; i++)
                {
                    shop.vipTips[i] = Child(shop.gameObject, "vipTip" + (i + 1), false);
                }
                shop.coinGeneralItems = ShopItems(shop.gameObject, "CoinItem", ChargeTargetType.Coin);
                shop.diamondItems = ShopItems(shop.gameObject, "DiamondItem", ChargeTargetType.Diamond);

                var itemPrefab = Resources.Load("Prefab/UI/Item") as GameObject;
                var bag = windows.windowBag = Child(windows.holder, "windowBag", false).AddComponent<WindowBag>();
                bag.itemPrefab = itemPrefab;
                bag.grid = Child(bag.gameObject, "grid").AddComponent<UIGrid>();
                for (int i = 0; i < 12; i++)
                {
                    var slot = Object.Instantiate(itemPrefab, bag.grid.transform);
                    slot.name = "BagItem" + (i + 1);
                    bag.items.Add(slot.GetComponent<UIItem>());
                }
                bag.handleItem = HandleItem(bag.gameObject, "BagHandleItem");
                bag.changePassHolder = Child(bag.gameObject, "changePassHolder", false);
                bag.changeNameHolder = Child(bag.gameObject, "changeNameHolder", false);
                bag.bindPhoneHolder = Child(bag.gameObject, "bindPhoneHolder", false);
                bag.changeIconHolder = Child(bag.gameObject, "changeIconHolder", false);
                bag.userIcons = new UIToggle[8];
                for (int i = 0; i < bag.userIcons.Length; i++)
                {
                    bag.userIcons[i] = Child(bag.changeIconHolder, "userIcon" + (i + 1)).AddComponent<UIToggle>();
                    bag.userIcons[i].group = 7;
                    bag.userIcons[i].onChange = bag.CheckUserIcon;
                }

                var mail = windows.windowMail = Child(windows.holder, "windowMail", false).AddComponent<WindowMail>();
                Rows(mail.gameObject, "Mail", 4, out mail.scrollView, out mail.manager, out mail.items);
                Rows(mail.gameObject, "Record", 4, out mail.recordScrollView, out mail.recordManager, out mail.recordItems);
                Rows(mail.gameObject, "Annex", 3, out mail.annexScrollView, out mail.annexManager, out mail.annexItems);

                var friend = windows.windowFriend = Child(windows.holder, "windowFriend", false).AddComponent<WindowFriend>();
                Rows(friend.gameObject, "Friend", 4, out friend.friendScrollView, out friend.friendManager, out friend.friendItems);
                Rows(friend.gameObject, "Request", 4, out friend.requestScrollView, out friend.requestManager, out friend.requestItems);
                Rows(friend.gameObject, "Message", 4, out friend.messageScrollView, out friend.messageManager, out friend.messageItems);
                friend.sendMsgHolder = Child(friend.gameObject, "sendMsgHolder", false);
                friend.itemHolder = Child(friend.gameObject, "itemHolder", false);
                friend.itemPrefab = itemPrefab;
                friend.grid = Child(friend.itemHolder, "grid").AddComponent<UIGrid>();
                friend.handleItem = HandleItem(friend.itemHolder, "FriendHandleItem");

                var rank = windows.windowRank = Child(windows.holder, "windowRank", false).AddComponent<WindowRank>();
                Rows(rank.gameObject, "NewUser", 3, out rank.newUserScrollView, out rank.newManager, out rank.newItems);
                Rows(rank.gameObject, "ItemUse", 3, out rank.itemUseScrollView, out rank.useManager, out rank.useItems);
                Rows(rank.gameObject, "ItemGive", 3, out rank.itemGiveScrollView, out rank.giveManager, out rank.giveItems);
                Rows(rank.gameObject, "Coin", 3, out rank.coinScrollView, out rank.coinManager, out rank.coinItems);
                rank.selfNewItem = Child(rank.gameObject, "NewUserSelf").AddComponent<UIRankingItem>();
                rank.selfUseItem = Child(rank.gameObject, "ItemUseSelf").AddComponent<UIRankingItem>();
                rank.selfGiveItem = Child(rank.gameObject, "ItemGiveSelf").AddComponent<UIRankingItem>();
                rank.selfCoinItem = Child(rank.gameObject, "CoinSelf").AddComponent<UIRankingItem>();
            }

            static UIShopItem[] ShopItems(GameObject shop, string name, ChargeTargetType type)
            {
                var items = new UIShopItem[3];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = Child(shop, name + (i + 1)).AddComponent<UIShopItem>();
                    items[i].type = type;
                }
                return items;
            }

            static UIHandleItem HandleItem(GameObject parent, string name)
            {
                var handle = Child(parent, name, false).AddComponent<UIHandleItem>();
                handle.giveHolder = Child(handle.gameObject, "giveHolder", false);
                handle.saleHolder = Child(handle.gameObject, "saleHolder", false);
                return handle;
            }

            /// <summary>A vertical scroll view (&lt;name&gt;List) holding the manager (&lt;name&gt;Rows) and its rows.</summary>
            static void Rows<TManager, TRow>(GameObject window, string name, int count, out UIScrollView scroll, out TManager manager, out TRow[] rows)
                where TManager : UIWrapContent where TRow : Component
            {
                var view = Child(window, name + "List");
                view.AddComponent<UIPanel>();
                scroll = view.AddComponent<UIScrollView>();
                scroll.movement = UIScrollView.Movement.Vertical;
                manager = Child(view, name + "Rows").AddComponent<TManager>();
                manager.enabled = false;
                rows = new TRow[count];
                for (int i = 0; i < count; i++)
                {
                    rows[i] = Child(manager.gameObject, name + "Row" + (i + 1)).AddComponent<TRow>();
                }
            }
        }
    }
}
