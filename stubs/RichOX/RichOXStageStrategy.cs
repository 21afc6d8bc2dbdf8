// Stand-in for the RichOX Android plugin (com.lorveza.modoorichox) and its server: RichOXStageStrategy,
// the red-packet stages (percent and withdraw status), missions that add percent, and withdrawals.
// Answers go to the RichOXReceiver object through UnitySendMessage; every change sends the list again
// (RefreshStageList). State: RichOXServer (richox.json).
using System.Globalization;
using UnityEngine;

namespace com.lorveza.modoorichox
{
    public class RichOXStageStrategy
    {
        /// <summary>Sends the stage list (RefreshStageList(json)).</summary>
        public static void Init()
        {
            RichOXServer.SendStages(RichOXServer.Load());
        }

        /// <summary>Sends the stage list again.</summary>
        public static void Sync()
        {
            RichOXServer.SendStages(RichOXServer.Load());
        }

        /// <summary>The JSON array of the stages.</summary>
        public static string GetListJson()
        {
            return RichOXServer.StagesJson(RichOXServer.Load());
        }

        /// <summary>
        /// A mission adds MissionStep percent to the stage, capped at 100. Answers DoMissionSuccess(change)
        /// and the list, or DoMissionFail(message) for no user, an unknown stage, a full or a withdrawn one.
        /// </summary>
        public static void DoMission(string itemId, string missionId)
        {
            var state = RichOXServer.Load();
            var stage = state.Stages.Find(s => s.ID == itemId);
            string error = null;
            if (RichOXServer.FindUser(state, state.SessionUserId) == null) error = "not logged in";
            else if (stage == null) error = "unknown stage " + itemId;
            else if (string.IsNullOrEmpty(missionId)) error = "no mission";
            else if (stage.Status != RichOXServer.STATUS_NO) error = "stage already withdrawn";
            else if (stage.Percent >= 100f) error = "stage is full";
            if (error != null)
            {
                RichOXServer.Answer("DoMissionFail", error);
                return;
            }
            float change = System.Math.Min(RichOXServer.MissionStep, 100f - stage.Percent);
            stage.Percent += change;
            RichOXServer.Save(state);
            Debug.Log("[RichOX] mission " + missionId + " on " + itemId + ": +" + change.ToString(CultureInfo.InvariantCulture) + "%");
            RichOXServer.Answer("DoMissionSuccess", change.ToString(CultureInfo.InvariantCulture));
            RichOXServer.SendStages(state);
        }

        /// <summary>
        /// Moves a full stage, whose stage before it is full and whose TargetDegree the grade reaches, to
        /// WITHDRAW_STATUS_PROCESSING. Answers WithdrawSuccess(itemId) and the list, or WithdrawFail(message).
        /// </summary>
        public static void Withdraw(string itemId, int grade)
        {
            var state = RichOXServer.Load();
            var stage = state.Stages.Find(s => s.ID == itemId);
            var pre = stage == null ? null : state.Stages.Find(s => s.Sequence == stage.PreCondition);
            var user = RichOXServer.FindUser(state, state.SessionUserId);
            string error = null;
            if (user == null) error = "not logged in";
            else if (!user.Bound) error = "WeChat not bound";
            else if (stage == null) error = "unknown stage " + itemId;
            else if (stage.Status != RichOXServer.STATUS_NO) error = "stage already withdrawn";
            else if (stage.Percent < 100f) error = "stage not full";
            else if (pre != null && pre.Percent < 100f) error = "the stage before is not full";
            else if (grade < stage.TargetDegree) error = "reach grade " + stage.TargetDegree + " first";
            if (error != null)
            {
                RichOXServer.Answer("WithdrawFail", error);
                return;
            }
            stage.Status = RichOXServer.STATUS_PROCESSING;
            RichOXServer.Save(state);
            RichOXServer.Answer("WithdrawSuccess", itemId);
            RichOXServer.SendStages(state);
        }

        /// <summary>The stages start over. Sends the list.</summary>
        public static void clearStageData()
        {
            var state = RichOXServer.Load();
            state.Stages = RichOXServer.NewStages();
            RichOXServer.Save(state);
            RichOXServer.SendStages(state);
        }
    }
}
