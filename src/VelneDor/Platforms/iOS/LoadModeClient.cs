/*
 * Reads a native load-mode handle: it maps the numeric id to LoadMode.Mode, forwards the count and
 * cache flag, and wraps the auto-load config handle.
 */
using System;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class LoadModeClient : ILoadModeClient
    {
        private IntPtr mLoadMode;

        public LoadModeClient(IntPtr loadMode)
        {
            mLoadMode = loadMode;
        }

        public LoadMode.Mode GetMode()
        {
            int mode = Externs.TXADGetLoadModeId(mLoadMode);
            // 2 maps to Parallel, 3 to Shuffle and 4 to AutoLoad. 1 and any other value, such as 0
            // or 7, fall through to Serial.
            switch (mode)
            {
                case 2:
                    return LoadMode.Mode.Parallel;
                case 3:
                    return LoadMode.Mode.Shuffle;
                case 4:
                    return LoadMode.Mode.AutoLoad;
                case 1:
                default:
                    return LoadMode.Mode.Serial;
            }
        }

        public Int32 GetParallelCount()
        {
            return Externs.TXADGetLoadModeParallelCount(mLoadMode);
        }

        public Boolean IsUseWaterfallCacheFirst()
        {
            return Externs.TXADGetLoadModeIsUseWaterfallCacheFirst(mLoadMode);
        }

        public AutoLoadConfig GetAutoLoadConfig()
        {
            // Wraps the returned handle in AutoLoadConfigClient for the AutoLoadConfig getters.
            return new AutoLoadConfig(new AutoLoadConfigClient(Externs.TXADGetLoadModeAutoLoadConfig(mLoadMode)));
        }
    }
}
