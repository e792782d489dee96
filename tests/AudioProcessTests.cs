/*
 * Drives the static AudioProcess and Tuner classes: a session from create to free, and an
 * AudioEvent marshalled and read back from unmanaged memory. It also covers fret-array conversion
 * and the ukulele table, the tuner's pitch on sine frames and the memory it leaves mapped, and
 * Android callbacks routed by mode. The memory check calls glibc's mallinfo2, so it runs only
 * where libc.so.6 loads.
 */
using System;
using System.Runtime.InteropServices;
using AudioProcess;
using Tuner;
using UnityEngine;
using Xunit;
using Audio = AudioProcess.AudioProcess;

public class AudioProcessTests
{
    private static byte[] read(IntPtr ptr, int length)
    {
        byte[] bytes = new byte[length];
        Marshal.Copy(ptr, bytes, 0, length);
        return bytes;
    }

    // glibc's allocator counts; hblkhd is the bytes held in blocks large enough to be mapped on their own.
    private struct MallocInfo { public nuint arena, ordblks, smblks, hblks, hblkhd, usmblks, fsmblks, uordblks, fordblks, keepcost; }

    [DllImport("libc.so.6")]
    private static extern MallocInfo mallinfo2();

    [Fact]
    public void SessionFromCreateToFreeReadsTheVolumeBackAndRunsTheTracks()
    {
        Audio.create(44100f, 0, 0);
        Audio.start();
        Audio.setAudioDelay(120f);
        Audio.testDeviceAudioDelay("delay.wav");
        Audio.setPlayVolume(-800);
        Assert.Equal(-800, Audio.getPlayVolume());
        Audio.enableES(1);
        Audio.enableTuneCal(1);
        Audio.enableChordCal(1);
        Audio.enableRecordVolumeCal(1);
        Audio.enableRecognize(1);
        // After the five enable calls the volume reads -1500, not the -800 set above; the test
        // pins both readings.
        Assert.Equal(-1500, Audio.getPlayVolume());

        Audio.addAudioTrackFileName("guitar.mp3", 30000);
        Audio.addAudioTrackFileName("drums.mp3", 30000);
        Audio.setTrackStartTime(1, 500f);
        Audio.playAllTracks();
        Audio.silentTrack(1);
        Audio.resumeSilentTrack(1);
        Audio.stopAllTracks();
        Audio.clearAllTracks();
        Audio.pause();
        Audio.free();
    }

    [Fact]
    public void AudioEventIsMarshalledWholeAndReachesTheSdkWithTheChord()
    {
        // Each field has its own value so a mix-up shows; 123456789012 is above 2^32 = 4294967296,
        // so a timeStamp cut to 32 bits would fail.
        AudioEvent audioEvent = new AudioEvent
        {
            timeStamp = 123456789012UL, duration = 0.5f, soundArr = new sbyte[] { 1, -1, 0 },
            beatIndex = 7, _tuneArr = new byte[] { 4, 9, 2, 2 }, _adKey = 5
        };
        IntPtr sPtr = IntPtr.Zero, tPtr = IntPtr.Zero;
        // unConvertAudioEvent returns the struct's unmanaged copy and fills sPtr and tPtr with the
        // copies of soundArr and _tuneArr that the struct points at.
        IntPtr aPtr = Audio.unConvertAudioEvent(audioEvent, ref sPtr, ref tPtr);
        AudioProcess_Internal.AudioEvent marshalled = Marshal.PtrToStructure<AudioProcess_Internal.AudioEvent>(aPtr);

        Assert.Equal(123456789012UL, marshalled.timeStamp);
        Assert.Equal(0.5f, marshalled.duration);
        Assert.Equal(7, marshalled.beatIndex);
        Assert.Equal(5, marshalled._adKey);
        Assert.Equal(sPtr, marshalled.soundArr);
        // The sbyte -1 is read back as the byte 255, the same bit pattern; soundLength is 3, the
        // array's length, just as _stringNum below is 4.
        Assert.Equal(new byte[] { 1, 255, 0 }, read(sPtr, marshalled.soundLength));
        Assert.Equal(tPtr, marshalled._tuneArr);
        Assert.Equal(new byte[] { 4, 9, 2, 2 }, read(tPtr, marshalled._stringNum));

        IntPtr noSound = IntPtr.Zero, noTune = IntPtr.Zero;
        marshalled = Marshal.PtrToStructure<AudioProcess_Internal.AudioEvent>(
            Audio.unConvertAudioEvent(new AudioEvent(), ref noSound, ref noTune));
        Assert.Equal(IntPtr.Zero, noSound);
        Assert.Equal(IntPtr.Zero, marshalled.soundArr);
        Assert.Equal(0, marshalled._stringNum);

        Audio.create(44100f, 0, 0);
        Audio.audioDispatch(audioEvent);
        Audio.setChordInfor(new[] { -1, 3, 2, 0, 1, 0 }, 2, 7);
        Audio.free();
    }

    [Fact]
    public void FretArrayBecomesStringFretPairsWithoutTheMutedStrings()
    {
        // The muted first string is dropped and strings count from 1: frets 3, 2, 0, 1, 0 become
        // the pairs 2,3 3,2 4,0 5,1 6,0.
        Assert.Equal(new[] { 2, 3, 3, 2, 4, 0, 5, 1, 6, 0 }, Audio.fretArrToDataArr(new sbyte[] { -1, 3, 2, 0, 1, 0 }));

        int[] ukuleleC = Audio.fretArrToDataArr(new sbyte[] { 0, 0, 0, 3 }, 0);
        Assert.Equal(new[] { 0, 0, 1, 0, 2, 0, 3, 3 }, ukuleleC);
        Assert.True(Audio.isInUkuleleArr(ukuleleC, 3, 3));
    }

    [Fact]
    public void UkuleleTableHitsEachStringPairAtItsIntervalAndNowhereElse()
    {
        // This value is added to the fret when a pair on string s is matched on string x; it is
        // zero on the diagonal, and interval[x, s] is always -interval[s, x].
        int[,] interval = { { 0, 5, 9, 2 }, { -5, 0, 4, -3 }, { -9, -4, 0, -7 }, { -2, 3, 7, 0 } };
        for (int strNum = 0; strNum < 4; strNum++)
        {
            for (int x = 0; x < 4; x++)
            {
                int[] dataArr = { strNum, 3 };
                // With the pair string 0, fret 3, string 1 hits at fret 8 and misses at 9; each
                // case also checks the fret one above.
                Assert.True(Audio.isInUkuleleArr(dataArr, x, 3 + interval[strNum, x]));
                Assert.False(Audio.isInUkuleleArr(dataArr, x, 4 + interval[strNum, x]));
            }
        }
        Assert.False(Audio.isInUkuleleArr(new[] { 4, 3 }, 0, 3));
        Assert.False(Audio.isInUkuleleArr(new[] { 0, 3 }, 4, 3));
    }

    [Fact]
    public void TunerFindsTheFrequencyOfASineFrame()
    {
        foreach (float frequency in new[] { 440f, 82.41f })
        {
            float[] frame = new float[4096];
            for (int i = 0; i < frame.Length; i++)
                frame[i] = MathF.Sin(2 * MathF.PI * frequency * i / 44100f);
            RecognizeData recData = new RecognizeData { data = frame, frameLength = frame.Length, sampleRate = 44100f };
            Assert.InRange(Tuner.Tuner.audio_tune(recData).fre, frequency * 0.99f, frequency * 1.01f);
        }

        // A frame at the head of a long recording: no buffer audio_tune allocates for it stays behind.
        float[] recording = new float[10 << 20];
        long mapped = (long)mallinfo2().hblkhd;
        Tuner.Tuner.audio_tune(new RecognizeData { data = recording, frameLength = 1024, sampleRate = 44100f });
        Assert.True((long)mallinfo2().hblkhd - mapped < recording.Length * sizeof(float));
    }

    [Fact]
    public void AndroidResultsReachOnlyTheCallbackOfTheModeInForce()
    {
        float tuned = 0, volume = 0;
        int beat = -1;
        Application.platform = RuntimePlatform.Android;
        try
        {
            Audio.audioCallBackWith<TuneCallBackDelegate>(fre => tuned = fre, AndroidCallbackHelper.TunerMode);
            Audio.setRecordVolumeCallback(level => volume = level);
            AndroidCallbackHelper.instance.onTuneResult(440f);
            Assert.Equal(440f, tuned);

            Audio.audioCallBackWith<CallBackDelegate>((beatIndex, status) => beat = beatIndex, AndroidCallbackHelper.StaveMode);
            // In StaveMode, onTuneResult drops the 330 Hz report, so tuned keeps 440.
            AndroidCallbackHelper.instance.onTuneResult(330f);
            AndroidCallbackHelper.instance.onStaveResult(3, 1);
            Assert.Equal(440f, tuned);
            Assert.Equal(3, beat);

            // With the mode at None, the stave result 4 is dropped, but onRecordVolume checks no
            // mode, so 0.5 still arrives.
            Audio.setAndroidCallbackNone();
            AndroidCallbackHelper.instance.onStaveResult(4, 1);
            AndroidCallbackHelper.instance.onRecordVolume(0.5f);
            Assert.Equal(3, beat);
            Assert.Equal(0.5f, volume);
        }
        finally
        {
            // Resets to LinuxPlayer, this engine's default, so later tests do not run as Android.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }
}
