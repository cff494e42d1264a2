// Stand-in for the game server's friends: friend lists, friend requests and their answers.
namespace GameServer
{
    /// <summary>A friend request waiting for To's answer.</summary>
    public class FriendRequest
    {
        public string Id;
        public Account From;
        public Account To;
    }

    public partial class Account
    {
        public List<Account> Friends = new List<Account>();
    }

    public partial class State
    {
        public List<FriendRequest> FriendRequests = new List<FriendRequest>();
        private int requestCount;

        public FriendRequest AddFriendRequest(Account from, Account to)
        {
            requestCount++;
            FriendRequest request = new FriendRequest { Id = "R" + requestCount, From = from, To = to };
            FriendRequests.Add(request);
            return request;
        }
    }

    public class FriendArea : Area
    {
        const int ADD_FRIEND_WRONG_PUID = 212;      // ErrorDefine.ADD_FRIEND_WRONG_PUID
        const int ADD_FRIEND_ALREADY_FRIEND = 213;  // ErrorDefine.ADD_FRIEND_ALREADY_FRIEND
        const int ADD_FRIEND_ALREADY_INVITED = 214; // ErrorDefine.ADD_FRIEND_ALREADY_INVITED

        public override void Register()
        {
            server.Socket.On("UserFriendsList", UserFriendsList);
            server.Socket.On("UserAddFriend", UserAddFriend);
            server.Socket.On("UserRequestList", UserRequestList);
            server.Socket.On("UserRequestDeal", UserRequestDeal);
            server.Socket.On("UserRemoveFriend", UserRemoveFriend);
        }

        /// <summary>UserFriendsList(page, size): {friendsList:[ServerFriendInfo]}; a friend's id is its user id.</summary>
        void UserFriendsList(Session session, Message message)
        {
            session.Send("UserFriendsList", 0, new
            {
                friendsList = session.Account.Friends.Select(f => new
                {
                    id = f.UserId,
                    friendPuid = f.Puid,
                    friendUserName = f.Nickname,
                    friendVip = f.Vip,
                    friendAvatar = f.AvatarIndex,
                }).ToArray(),
            });
        }

        /// <summary>UserAddFriend(puid): a request to that player.</summary>
        void UserAddFriend(Session session, Message message)
        {
            Account account = session.Account;
            Account to = server.State.FindByPuid(message.Str(0) ?? string.Empty);
            if (to == null || to == account)
            {
                session.Send("UserAddFriend", ADD_FRIEND_WRONG_PUID);
            }
            else if (account.Friends.Contains(to))
            {
                session.Send("UserAddFriend", ADD_FRIEND_ALREADY_FRIEND);
            }
            else if (server.State.FriendRequests.Any(r => r.From == account && r.To == to))
            {
                session.Send("UserAddFriend", ADD_FRIEND_ALREADY_INVITED);
            }
            else
            {
                server.State.AddFriendRequest(account, to);
                session.Send("UserAddFriend");
            }
        }

        /// <summary>UserRequestList(page, size): {requestList:[ServerRequestInfo]}, the requests to this player.</summary>
        void UserRequestList(Session session, Message message)
        {
            session.Send("UserRequestList", 0, new
            {
                requestList = server.State.FriendRequests.Where(r => r.To == session.Account).Select(r => new
                {
                    id = r.Id,
                    reqType = 0,
                    fromPuid = r.From.Puid,
                    fromUserName = r.From.Nickname,
                    fromVip = r.From.Vip,
                    fromAvatar = r.From.AvatarIndex,
                }).ToArray(),
            });
        }

        /// <summary>UserRequestDeal(id, 1|0): accepted requests make both players friends; {id, isConfirm}.</summary>
        void UserRequestDeal(Session session, Message message)
        {
            FriendRequest request = server.State.FriendRequests.FirstOrDefault(r => r.Id == message.Str(0) && r.To == session.Account);
            if (request == null)
            {
                session.Send("UserRequestDeal", WRONG_PARAM);
                return;
            }
            bool isConfirm = message.Int(1) == 1;
            server.State.FriendRequests.Remove(request);
            if (isConfirm && !request.To.Friends.Contains(request.From))
            {
                request.To.Friends.Add(request.From);
                request.From.Friends.Add(request.To);
            }
            session.Send("UserRequestDeal", 0, new { id = request.Id, isConfirm });
        }

        /// <summary>UserRemoveFriend(id): both players stop being friends; {id}.</summary>
        void UserRemoveFriend(Session session, Message message)
        {
            Account friend = session.Account.Friends.FirstOrDefault(f => f.UserId == message.Str(0));
            if (friend == null)
            {
                session.Send("UserRemoveFriend", WRONG_PARAM);
                return;
            }
            session.Account.Friends.Remove(friend);
            friend.Friends.Remove(session.Account);
            session.Send("UserRemoveFriend", 0, new { id = friend.UserId });
        }
    }
}
