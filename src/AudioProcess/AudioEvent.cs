using System;

namespace AudioProcess
{
    /// <summary>
    /// One event of a score, as AudioProcess.audioDispatch hands it to the SDK.
    /// </summary>
    public class AudioEvent
    {
        public UInt64 timeStamp;
        public float duration;
        public sbyte[] soundArr;
        public int beatIndex;
        public byte[] _tuneArr;
        public int _adKey;
    }
}
