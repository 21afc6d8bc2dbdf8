using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    /// <summary>
    /// Gives screen facts from the native library; a single shared instance is used because it
    /// holds no state.
    /// </summary>
    public class ScreenUtilClient : IScreenUtilClient
    {
        private ScreenUtilClient()
        {
        }
        
        private static ScreenUtilClient sInstance = new ScreenUtilClient();

        /// <summary>
        /// Singleton ScreenUtilClient.
        /// </summary>
        public static ScreenUtilClient Instance
        {
            get => sInstance;
        }
        
        /// <returns>The current screen orientation is portrait or otherwise.</returns>
        public bool IsPortrait()
        {
            // Asks native code on every call, so a change in rotation shows up straight away.
            return Externs.TXADScreen_IsPortrait();
        }

        /// <returns>Whether the current device is a tablet or not.</returns>
        public bool IsTablet()
        {
            return Externs.TXADScreen_IsTablet();
        }
    }
}
