// Stand-in for the game server's promo events: notices, links, shortcuts into the game's windows, and reward
// events whose targets a player reaches and draws one by one.
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>One promo event (the fields PromoEventStatus reads). Type: 0 notice, 1 website, 2 internal action, 3 draw reward.</summary>
    public class PromoEvent
    {
        public string Id;
        public int Type;
        public int Action;
        public string Title = string.Empty;
        public string SubTitle = string.Empty;
        public string Desc = string.Empty;
        public string ButtonText = string.Empty;
        public string WebUrl = string.Empty;
        public bool Hot;
        public DateTime Start = DateTime.Today.AddDays(-7);
        public DateTime End = DateTime.Today.AddDays(30);
        /// <summary>Draw reward: the targets in ascending order and each target's prizes.</summary>
        public int[] Targets = new int[0];
        public (string ItemId, int Count)[][] Prizes = new (string, int)[0][];
        /// <summary>Draw reward: a player's progress toward the targets.</summary>
        public Func<Account, int> Progress = account => 0;
    }

    public partial class Account
    {
        /// <summary>Event id -> targets drawn so far.</summary>
        public Dictionary<string, int> PromoDrawn = new Dictionary<string, int>();
        /// <summary>The events the player acted on (links visited, shortcuts taken), in order.</summary>
        public List<string> PromoActions = new List<string>();
    }

    public partial class State
    {
        public List<PromoEvent> PromoEvents = new List<PromoEvent>
        {
            new PromoEvent
            {
                Id = "GUN", Type = 3, Hot = true, Title = "Cannon milestones", SubTitle = "Cannon milestones",
                Desc = "Unlock stronger cannons and draw a reward at each milestone.", ButtonText = "Draw",
                Targets = new[] { 10, 50, 100 },
                Prizes = new[] { new[] { ("DIAMOND", 10), ("COIN", 1000) }, new[] { ("DIAMOND", 20) }, new[] { ("TORPEDO_1", 1) } },
                Progress = account => account.MaxGunValue,
            },
            new PromoEvent
            {
                Id = "UPGRADE", Type = 2, Action = 9, Title = "Upgrade week", SubTitle = "Upgrade week",
                Desc = "Every upgrade pays coins back.", ButtonText = "Upgrade",
            },
            new PromoEvent
            {
                Id = "SITE", Type = 1, Title = "Our website", SubTitle = "Website",
                Desc = "News and guides.", ButtonText = "Visit", WebUrl = "http://localhost/",
            },
            new PromoEvent { Id = "WELCOME", Type = 0, Title = "Welcome", SubTitle = "Welcome", Desc = "Good fishing!" },
            new PromoEvent { Id = "SERVICE", Type = 0, Title = "Service times", SubTitle = "Service", Desc = "Support answers 9:00-21:00." },
        };
    }

    public class PromoArea : Area
    {
        const int PROMO_EVENT_DRAW_AFTER_END = 331;

        public override void Register()
        {
            server.Socket.On("PromoEventsInit", PromoEventsInit);
            server.Socket.On("PromoEventUpdate", PromoEventUpdate);
            server.Socket.On("PromoEventAction", PromoEventAction);
            server.Socket.On("PromoEventDraw", PromoEventDraw);
        }

        PromoEvent Find(string id)
        {
            return server.State.PromoEvents.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>A player's state in an event: the next target (-1: all drawn), the progress, and whether the next target can be drawn.</summary>
        static (int Target, int Progress, bool Ready) StatusOf(PromoEvent promo, Account account)
        {
            if (promo.Type != 3)
            {
                return (0, 0, false);
            }
            int drawn = account.PromoDrawn.GetValueOrDefault(promo.Id);
            int target = drawn < promo.Targets.Length ? promo.Targets[drawn] : -1;
            int progress = promo.Progress(account);
            return (target, progress, target != -1 && progress >= target);
        }

        object Brief(PromoEvent promo, Account account)
        {
            var (target, progress, ready) = StatusOf(promo, account);
            return new { eventId = promo.Id, isReady = ready, nowTarget = target, nowProgress = progress };
        }

        /// <summary>PromoEventsInit: {events: "&lt;JSON array of the events as PromoEventStatus reads them&gt;"}.</summary>
        void PromoEventsInit(Session session, Message message)
        {
            Account account = session.Account;
            JsonArray events = new JsonArray();
            foreach (PromoEvent promo in server.State.PromoEvents)
            {
                var (target, progress, ready) = StatusOf(promo, account);
                JsonObject item = new JsonObject
                {
                    ["eventId"] = promo.Id,
                    ["startDate"] = promo.Start.ToString("yyyy-MM-dd"),
                    ["endDate"] = promo.End.ToString("yyyy-MM-dd"),
                    ["mainTitle"] = promo.Title,
                    ["subTitle"] = promo.SubTitle,
                    ["eventDesc"] = promo.Desc,
                    ["imgAddress"] = string.Empty,
                    ["webUrl"] = promo.WebUrl,
                    ["actionButtonText"] = promo.ButtonText,
                    ["isHotEvent"] = promo.Hot ? 1 : 0,
                    ["imageSize"] = 0,
                    ["actionType"] = promo.Action,
                    ["eventType"] = promo.Type,
                    ["isReady"] = ready ? 1 : 0,
                };
                if (promo.Type == 3)
                {
                    item["nowTarget"] = target;
                    item["nowProgress"] = progress;
                    item["targetList"] = string.Join(",", promo.Targets);
                    item["prizeList"] = string.Join(",", promo.Prizes.Select(p => string.Join("&", p.Select(g => g.ItemId + "|" + g.Count))));
                }
                events.Add(item);
            }
            session.Send("PromoEventsInit", 0, new { events = Session.Json(events) });
        }

        /// <summary>PromoEventUpdate: {briefs: [{eventId, isReady, nowTarget, nowProgress}]} of the reward events.</summary>
        void PromoEventUpdate(Session session, Message message)
        {
            session.Send("PromoEventUpdate", 0, new { briefs = server.State.PromoEvents.Where(e => e.Type == 3).Select(e => Brief(e, session.Account)).ToArray() });
        }

        /// <summary>PromoEventAction(eventId): a link visited or a shortcut taken, recorded; no answer.</summary>
        void PromoEventAction(Session session, Message message)
        {
            PromoEvent promo = Find(message.Str(0));
            if (promo != null)
            {
                session.Account.PromoActions.Add(promo.Id);
            }
        }

        /// <summary>PromoEventDraw(eventId): the next target's prizes, credited; {eventId, isReady, nowTarget, nowProgress, items: [{id, count}]}.</summary>
        void PromoEventDraw(Session session, Message message)
        {
            Account account = session.Account;
            PromoEvent promo = Find(message.Str(0));
            if (promo == null || !StatusOf(promo, account).Ready)
            {
                session.Send("PromoEventDraw", WRONG_PARAM);
                return;
            }
            if (DateTime.Now >= promo.End)
            {
                session.Send("PromoEventDraw", PROMO_EVENT_DRAW_AFTER_END);
                return;
            }
            int drawn = account.PromoDrawn.GetValueOrDefault(promo.Id);
            var prizes = promo.Prizes[drawn];
            account.PromoDrawn[promo.Id] = drawn + 1;
            foreach (var (itemId, count) in prizes)
            {
                session.Give(itemId, count);
            }
            var (target, progress, ready) = StatusOf(promo, account);
            session.Send("PromoEventDraw", 0, new
            {
                eventId = promo.Id,
                isReady = ready,
                nowTarget = target,
                nowProgress = progress,
                items = prizes.Select(p => new { id = p.ItemId, count = p.Count }).ToArray(),
            });
        }
    }
}
