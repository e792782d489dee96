namespace Tuner
{
    /// <summary>
    /// One frame of recorded samples for Tuner.audio_tune.
    /// </summary>
    public class RecognizeData
    {
        public float[] data;
        public int frameLength;
        public float sampleRate;
    }
}
