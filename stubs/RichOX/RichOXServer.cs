// Stand-in for the RichOX Android plugin (com.lorveza.modoorichox) and its server: the server's state.
// The users, the session and the red-packet stages live in a small JSON file beside the PlayerPrefs
// (<persistentDataPath>/richox.json), read and written on every call, so they survive restarts as a
// server's would.
using System.Collections.Generic;
using System.IO;
using com.unity3d.player;
using Newtonsoft.Json;
using UnityEngine;

namespace com.lorveza.modoorichox
{
    /// <summary>A user of the server: a visitor or a WeChat user, and whether WeChat is bound.</summary>
    internal class RichOXUser
    {
        public string UserId;
        public string Type;     // "visitor" or "wechat": how the user registered
        public bool Bound;      // WeChat bound (always for a WeChat user)
        public string Name;
        public string Avatar = "";
        public bool RealName;   // real-name check done
    }

    /// <summary>A red-packet stage, with the field names of the game's StageItem.</summary>
    internal class RichOXStage
    {
        public int Sequence;
        public string ID;
        public string Title;
        public string WithdrawType;
        public int PreCondition;    // the Sequence of the stage that must be full first, 0 for none
        public int TargetDegree;    // the grade the player must have reached to withdraw
        public string Detail;
        public float Percent;
        public string Status;
    }

    internal class RichOXState
    {
        public string DeviceId;
        public string SessionUserId;   // the user logged in, null after Logout
        public string WxCode;          // the code of the last WeChat login, used once
        public List<RichOXUser> Users = new List<RichOXUser>();
        public List<RichOXStage> Stages = RichOXServer.NewStages();
    }

    internal static class RichOXServer
    {
        public const string Receiver = "RichOXReceiver";
        public const string STATUS_NO = "WITHDRAW_STATUS_NO";
        public const string STATUS_PROCESSING = "WITHDRAW_STATUS_PROCESSING";
        /// <summary>Percent a mission adds to a stage (capped at 100).</summary>
        public const float MissionStep = 10f;

        static string FilePath => Path.Combine(Application.persistentDataPath, "richox.json");

        public static RichOXState Load()
        {
            if (!File.Exists(FilePath)) return new RichOXState();
            return JsonConvert.DeserializeObject<RichOXState>(File.ReadAllText(FilePath),
                new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace }) ?? new RichOXState();
        }

        public static void Save(RichOXState state)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(state, Formatting.Indented));
        }

        /// <summary>The stages a new player starts with: each needs the one before it and a higher grade.</summary>
        public static List<RichOXStage> NewStages()
        {
            var stages = new List<RichOXStage>();
            string[] yuan = { "0.3", "1", "5" };
            int[] degree = { 0, 1, 3 };
            for (int i = 0; i < yuan.Length; i++)
            {
                stages.Add(new RichOXStage
                {
                    Sequence = i + 1,
                    ID = "stage" + (i + 1),
                    Title = yuan[i] + " yuan",
                    WithdrawType = "WECHAT",
                    PreCondition = i,
                    TargetDegree = degree[i],
                    Detail = "Fill to 100% at grade " + degree[i] + " or above to withdraw " + yuan[i] + " yuan to WeChat",
                    Percent = 0f,
                    Status = STATUS_NO,
                });
            }
            return stages;
        }

        public static RichOXUser FindUser(RichOXState state, string userId)
        {
            return string.IsNullOrEmpty(userId) ? null : state.Users.Find(u => u.UserId == userId);
        }

        public static string UserName(string type, string userId)
        {
            string tail = userId.Length > 4 ? userId.Substring(userId.Length - 4) : userId;
            return (type == "wechat" ? "WeChat user " : "Guest ") + tail;
        }

        public static string StagesJson(RichOXState state)
        {
            return JsonConvert.SerializeObject(state.Stages);
        }

        /// <summary>Answers as the Java side does: delivered to the receiver object on the next frame.</summary>
        public static void Answer(string method, string arg = "")
        {
            UnityPlayer.UnitySendMessage(Receiver, method, arg ?? "");
        }

        public static void SendStages(RichOXState state)
        {
            Answer("RefreshStageList", StagesJson(state));
        }
    }
}
