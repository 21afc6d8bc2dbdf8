/*
 * Reads a native segment's id, priority, channel and condition through Externs on every call,
 * using the pointer given to the constructor. Nothing is cached, so every getter relies on that
 * pointer.
 */
using System;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class SegmentClient : ISegmentClient
    {
        public SegmentClient(IntPtr segment)
        {
            mSegment = segment;
        }

        public string GetId()
        {
            return Externs.TXADGetSegmentId(mSegment);
        }

        public int GetPriority()
        {
            return Externs.TXADGetSegmentPriority(mSegment);
        }

        public string GetChannel()
        {
            return Externs.TXADGetSegmentChannel(mSegment);
        }

        public string GetCondition()
        {
            return Externs.TXADGetSegmentCondition(mSegment);
        }

        private IntPtr mSegment;
    }
}
