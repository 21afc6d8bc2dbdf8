// Stand-in for the RichOX Android plugin (com.lorveza.modoorichox) and its server: RichOXActivity, the
// device and app side (device id, restart, real-name check). State: RichOXServer (richox.json).
using System;
using UnityEngine;

namespace com.lorveza.modoorichox
{
    public class RichOXActivity
    {
        /// <summary>The device's id, made once and kept.</summary>
        public static string GetDeviceId()
        {
            var state = RichOXServer.Load();
            if (string.IsNullOrEmpty(state.DeviceId))
            {
                state.DeviceId = "dev" + Guid.NewGuid().ToString("N").Substring(0, 16);
                RichOXServer.Save(state);
            }
            return state.DeviceId;
        }

        /// <summary>Ends the app; the next start is the restarted one.</summary>
        public static void restartApplication(int mode)
        {
            Debug.Log("[RichOX] restartApplication " + mode);
            Application.Quit();
        }

        /// <summary>Opens the plugin's real-name page; the player fills it in there (nothing to answer).</summary>
        public static void openRealName()
        {
            Debug.Log("[RichOX] real-name page opened");
        }

        /// <summary>Records the real-name check for the user.</summary>
        public static void loginRealName(string userId)
        {
            var state = RichOXServer.Load();
            var user = RichOXServer.FindUser(state, userId);
            if (user == null)
            {
                Debug.Log("[RichOX] real name: no user " + userId);
                return;
            }
            user.RealName = true;
            RichOXServer.Save(state);
            Debug.Log("[RichOX] real name done for " + userId);
        }
    }
}
