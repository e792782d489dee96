public delegate void CallBackDelegate(int beatIndex, int status);
public delegate void TuneCallBackDelegate(float fre);
public delegate void RecordVolumeDelegate(float volume);

/// <summary>
/// Keeps the audio callbacks that AudioProcess registers on Android, and the mode in force, and hands
/// each result that the Android audio plugin reports on to its callback.
/// </summary>
public class AndroidCallbackHelper
{
    public const int NoneMode = 0;
    public const int StaveMode = 1;
    public const int TunerMode = 2;

    public static readonly AndroidCallbackHelper instance = new AndroidCallbackHelper();

    private int audioMode = NoneMode;
    private CallBackDelegate staveCallback;
    private TuneCallBackDelegate tunerCallback;
    private RecordVolumeDelegate volumeCallback;

    public void setAudioMode(int mode)
    {
        audioMode = mode;
    }

    public void setStaveCallback(CallBackDelegate callback)
    {
        staveCallback = callback;
    }

    public void setTunerCallback(TuneCallBackDelegate callback)
    {
        tunerCallback = callback;
    }

    public void setVolumeCallback(RecordVolumeDelegate callback)
    {
        volumeCallback = callback;
    }

    public void onStaveResult(int beatIndex, int status)
    {
        if (audioMode == StaveMode && staveCallback != null)
            staveCallback(beatIndex, status);
    }

    public void onTuneResult(float fre)
    {
        if (audioMode == TunerMode && tunerCallback != null)
            tunerCallback(fre);
    }

    public void onRecordVolume(float volume)
    {
        if (volumeCallback != null)
            volumeCallback(volume);
    }
}
