// Stand-in for the RichOX Android plugin (com.lorveza.modoorichox) and its server: UserActivity, the
// users (visitor or WeChat, bound flag, name) and the session. Answers go to the RichOXReceiver object
// through UnitySendMessage. State: RichOXServer (richox.json).
using System;

namespace com.lorveza.modoorichox
{
    public class UserActivity
    {
        /// <summary>Registers (or finds) the visitor and logs it in. Answers RegisterVisitorSuccess(userId) or RegisterFail(message).</summary>
        public static void RegisterVisitor(string userId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                RichOXServer.Answer("RegisterFail", "no user id");
                return;
            }
            var state = RichOXServer.Load();
            var user = RichOXServer.FindUser(state, userId);
            if (user == null)
            {
                user = new RichOXUser { UserId = userId, Type = "visitor", Name = RichOXServer.UserName("visitor", userId) };
                state.Users.Add(user);
            }
            state.SessionUserId = userId;
            RichOXServer.Save(state);
            RichOXServer.Answer("RegisterVisitorSuccess", userId);
        }

        /// <summary>The WeChat app authorises the login and hands back a code, good for one register or bind. Answers LoginSuccess(wxCode).</summary>
        public static void LoginWeChat()
        {
            var state = RichOXServer.Load();
            state.WxCode = "wx" + Guid.NewGuid().ToString("N").Substring(0, 16);
            RichOXServer.Save(state);
            RichOXServer.Answer("LoginSuccess", state.WxCode);
        }

        /// <summary>Registers (or finds) the user as a WeChat user and logs it in. Answers RegisterSuccess(userId) or RegisterFail(message).</summary>
        public static void RegisterWechat(string wxCode, string userId)
        {
            var state = RichOXServer.Load();
            if (string.IsNullOrEmpty(wxCode) || wxCode != state.WxCode)
            {
                RichOXServer.Answer("RegisterFail", "invalid WeChat code");
                return;
            }
            if (string.IsNullOrEmpty(userId))
            {
                RichOXServer.Answer("RegisterFail", "no user id");
                return;
            }
            state.WxCode = null;
            var user = RichOXServer.FindUser(state, userId);
            if (user == null)
            {
                user = new RichOXUser { UserId = userId, Type = "wechat" };
                state.Users.Add(user);
            }
            BindUser(user);
            state.SessionUserId = userId;
            RichOXServer.Save(state);
            RichOXServer.Answer("RegisterSuccess", userId);
        }

        /// <summary>Binds the logged-in user to the WeChat account of the last LoginWeChat. Answers BindSuccess(userId) or BindFail(message).</summary>
        public static void BindWeChat()
        {
            var state = RichOXServer.Load();
            var user = RichOXServer.FindUser(state, state.SessionUserId);
            if (user == null)
            {
                RichOXServer.Answer("BindFail", "not logged in");
                return;
            }
            if (string.IsNullOrEmpty(state.WxCode))
            {
                RichOXServer.Answer("BindFail", "WeChat not logged in");
                return;
            }
            state.WxCode = null;
            BindUser(user);
            RichOXServer.Save(state);
            RichOXServer.Answer("BindSuccess", user.UserId);
        }

        /// <summary>Ends the server session. Answers LogoutSuccess.</summary>
        public static void Logout()
        {
            var state = RichOXServer.Load();
            state.SessionUserId = null;
            state.WxCode = null;
            RichOXServer.Save(state);
            RichOXServer.Answer("LogoutSuccess");
        }

        public static string GetUserName()
        {
            var state = RichOXServer.Load();
            return RichOXServer.FindUser(state, state.SessionUserId)?.Name ?? "";
        }

        public static string GetUserAvatar()
        {
            var state = RichOXServer.Load();
            return RichOXServer.FindUser(state, state.SessionUserId)?.Avatar ?? "";
        }

        static void BindUser(RichOXUser user)
        {
            user.Bound = true;
            user.Name = RichOXServer.UserName("wechat", user.UserId);
            user.Avatar = "avatar/" + user.UserId + ".png";
        }
    }
}
