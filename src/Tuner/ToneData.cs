namespace Tuner
{
    /// <summary>
    /// What the native tuner returns, laid out as it does.
    /// </summary>
    public struct ToneData
    {
        public float fre;   // Hz
    }
}
