// Stand-in for the game server's mail: system mail with attachments and the private messages friends send.

namespace GameServer
{
    /// <summary>One mail in an account's box. Type 0 is system mail, 1 a friend's message.</summary>
    public class Mail
    {
        public string Id;
        public int Type;
        public Account Sender;
        public DateTime Time = DateTime.Now;
        public string Title;
        public string Content;
        public int Coin;
        public int Diamond;
        /// <summary>Attached items (besides coins and diamonds): item id -> count.</summary>
        public Dictionary<string, int> Items = new Dictionary<string, int>();
        public bool IsRead;
        public bool IsGet;
    }

    public partial class Account
    {
        /// <summary>The mailbox; null until first used (State.MailsOf), when the welcome mail is put in.</summary>
        public List<Mail> Mails;
    }

    public partial class State
    {
        private int mailCount;

        /// <summary>The account's mailbox; a new one starts with the welcome mail.</summary>
        public List<Mail> MailsOf(Account account)
        {
            if (account.Mails == null)
            {
                account.Mails = new List<Mail>();
                AddMail(account, new Mail { Title = "Welcome", Content = "Welcome aboard! Here is a small gift to start with.", Coin = 2000, Items = { { "TORPEDO_1", 1 }, { "TORPEDO_2", 1 } } });
            }
            return account.Mails;
        }

        /// <summary>Puts a mail in the account's box, giving it an id.</summary>
        public void AddMail(Account account, Mail mail)
        {
            mailCount++;
            mail.Id = "M" + mailCount;
            MailsOf(account).Add(mail);
        }
    }

    public partial class Server
    {
        /// <summary>Mails a system or friend message to an account, pushing it when the account is online.</summary>
        public void SendMail(Account to, Mail mail)
        {
            State.AddMail(to, mail);
            SessionOf(to)?.SendMailList(new[] { mail });
        }
    }

    public partial class Session
    {
        /// <summary>
        /// MailList: {all, mail_list:[ServerMailInfo]}; all tells the whole mailbox (at login) from new
        /// mail; items is the JSON text of {items:[{id,count}]}.
        /// </summary>
        public void SendMailList(IEnumerable<Mail> mails, bool all = false)
        {
            Send("MailList", 0, new
            {
                all,
                mail_list = mails.Select(m => new
                {
                    id = m.Id,
                    sendName = m.Sender == null ? "System" : m.Sender.Nickname,
                    sendUserId = m.Sender == null ? string.Empty : m.Sender.UserId,
                    sendPuid = m.Sender == null ? string.Empty : m.Sender.Puid,
                    recName = Account.Nickname,
                    recUserId = Account.UserId,
                    betweenTime = m.Time.ToString("yyyy-MM-dd HH:mm:ss"),
                    isRead = m.IsRead ? 1 : 0,
                    isGet = m.IsGet ? 1 : 0,
                    items = Session.Json(new { items = m.Items.Select(i => new { id = i.Key, count = i.Value }) }),
                    coin = m.Coin,
                    diamond = m.Diamond,
                    emailTitle = m.Title,
                    emailContent = m.Content,
                    mailType = m.Type,
                }).ToArray(),
            });
        }
    }

    public class MailArea : Area
    {
        const int MAIL_SEND_WRONG_PUID = 241; // ErrorDefine.MAIL_SEND_WRONG_PUID

        public override void Register()
        {
            server.LoggedIn += session => session.SendMailList(server.State.MailsOf(session.Account), true);
            server.Socket.On("MailRead", MailRead);
            server.Socket.On("MailGet", MailGet);
            server.Socket.On("MailDelete", MailDelete);
            server.Socket.On("MailSend", MailSend);
        }

        Mail find(Session session, Message message)
        {
            return server.State.MailsOf(session.Account).FirstOrDefault(m => m.Id == message.Str(0));
        }

        /// <summary>MailRead(id): {id}.</summary>
        void MailRead(Session session, Message message)
        {
            Mail mail = find(session, message);
            if (mail == null)
            {
                session.Send("MailRead", WRONG_PARAM);
                return;
            }
            mail.IsRead = true;
            session.Send("MailRead", 0, new { id = mail.Id });
        }

        /// <summary>MailGet(id): the attachment is credited (coins and diamonds pushed), then {id}.</summary>
        void MailGet(Session session, Message message)
        {
            Mail mail = find(session, message);
            if (mail == null || mail.IsGet)
            {
                session.Send("MailGet", WRONG_PARAM);
                return;
            }
            Account account = session.Account;
            mail.IsGet = true;
            mail.IsRead = true;
            foreach (KeyValuePair<string, int> item in mail.Items)
            {
                account.Items[item.Key] = account.Items.GetValueOrDefault(item.Key) + item.Value;
            }
            if (mail.Coin > 0)
            {
                session.Give("COIN", mail.Coin);
            }
            if (mail.Diamond > 0)
            {
                session.Give("DIAMOND", mail.Diamond);
            }
            session.Send("MailGet", 0, new { id = mail.Id });
        }

        /// <summary>MailDelete(id): {id}.</summary>
        void MailDelete(Session session, Message message)
        {
            Mail mail = find(session, message);
            if (mail == null)
            {
                session.Send("MailDelete", WRONG_PARAM);
                return;
            }
            session.Account.Mails.Remove(mail);
            session.Send("MailDelete", 0, new { id = mail.Id });
        }

        /// <summary>MailSend(puid, title, content): a friend message into the recipient's box.</summary>
        void MailSend(Session session, Message message)
        {
            Account to = server.State.FindByPuid(message.Str(0) ?? string.Empty);
            if (to == null)
            {
                session.Send("MailSend", MAIL_SEND_WRONG_PUID);
                return;
            }
            server.SendMail(to, new Mail { Type = 1, Sender = session.Account, Title = message.Str(1), Content = message.Str(2) });
            session.Send("MailSend");
        }
    }
}
