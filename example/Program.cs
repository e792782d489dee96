/*
 * Runs four sections in order on objects it builds itself and prints what a user or the SDK would
 * show after each step. The sections share only static state: the PlayerPrefs keys the panels
 * write, the audio session, and Application.platform. The audio section opens the session with
 * create and start. It then works through tracks, a chord, fret conversion, the tuner and an
 * Android callback, and closes the session with pause and free.
 */
using System;
using AudioProcess;
using Tuner;
using UnityEngine;
using UnityEngine.EventSystems;
using Audio = AudioProcess.AudioProcess;

/// <summary>
/// The start: does Unity's part (builds the objects, wakes and starts them, sends the clicks) and
/// drives each part of the app and its audio SDK once, printing one line per result.
/// </summary>
public static class Program
{
    public static void Main()
    {
        runHongBaoPanel();
        runConsentPanel();
        runStringButton();
        // runAudio leaves Application.platform at Android, so a section placed after it would run
        // with the phone's platform.
        runAudio();
    }

    private static void click(Component button)
    {
        ClickListener.Get(button.gameObject).OnPointerClick(new PointerEventData());
    }

    /// <summary>
    /// Scene builds the panel with closeBtn hidden and the animator off, so the first line shows
    /// whether opening turned both on.
    /// </summary>
    private static void runHongBaoPanel()
    {
        HongBaoPanel panel = Scene.hongBaoPanel("Happy tuning", "8.88");

        click(panel.openBtn);
        Console.WriteLine("hongbao open: name=" + panel.nameText.text + " amount=" + panel.amountText.text
            + " closeBtn shown=" + panel.closeBtn.gameObject.activeSelf + " anim enabled=" + panel.anim.enabled);
        click(panel.goBtn);
        // GetInt gives 0 for a key never stored, so 0 here means the go click stored nothing.
        Console.WriteLine("hongbao go: HONGBAO_HASOPEN=" + PlayerPrefs.GetInt("HONGBAO_HASOPEN"));
        click(panel.closeBtn);
        Console.WriteLine("hongbao close: panel shown=" + panel.gameObject.activeSelf);
    }

    private static void runConsentPanel()
    {
        GameObject root = new GameObject("MobileAgreementPanel");
        MobileAgreementPanel panel = root.AddComponent<MobileAgreementPanel>();
        // The panel's methods are what its Unity Buttons call.
        panel.onMaskButton();
        panel.onUserAgreementClick();
        panel.onOkButton();
        Console.WriteLine("consent ok: panel shown=" + root.activeSelf
            + " android_mobile_agreement=" + PlayerPrefs.GetInt("android_mobile_agreement"));
        // Cancel runs last; Application.Quit only prints a line here, so Main goes on to the next
        // section.
        panel.onCancelButton();
    }

    private static void runStringButton()
    {
        StringButton button = Scene.stringButton();
        GameObject root = button.gameObject;
        button.index = 6;
        button.clickImpl = (index, check) => Console.WriteLine("string click: index=" + index + " checked=" + check);

        button.setStringName("E");
        Console.WriteLine("string name E: name=" + Scene.image(button, "name").sprite.name);
        button.setStringName("Eb");
        Console.WriteLine("string name Eb: name1=" + Scene.image(button, "name1").sprite.name + " accidental=" + Scene.image(button, "Image").sprite.name);
        button.setStringName("F#");
        Console.WriteLine("string name F#: name1=" + Scene.image(button, "name1").sprite.name + " accidental=" + Scene.image(button, "Image").sprite.name);
        button.setStringName("");
        Console.WriteLine("string name empty: name=" + Scene.image(button, "name").sprite.name);

        // Clicks for this button go to the EventTriggerListener on its root; two in a row show the
        // checked and then the unchecked look.
        EventTriggerListener.Get(root).OnPointerClick(new PointerEventData());
        Console.WriteLine("string checked: bg=" + Scene.image(button, "bgImg").sprite.name + " colour=" + Scene.image(button, "name1").color);
        EventTriggerListener.Get(root).OnPointerClick(new PointerEventData());
        Console.WriteLine("string unchecked: bg=" + Scene.image(button, "bgImg").sprite.name + " colour=" + Scene.image(button, "name1").color);
        button.setEnable(false);
        EventTriggerListener.Get(root).OnPointerClick(new PointerEventData());
        Console.WriteLine("string disabled: checked=" + button.isCheck + " alpha=" + Scene.image(button, "bgImg").color.a);
        button.setSelect(true);
        Console.WriteLine("string selected: flag shown=" + Scene.image(button, "SelectedFlagImg").gameObject.activeSelf);
    }

    private static void runAudio()
    {
        Audio.create(44100f, 0, 0);
        Audio.start();
        Audio.setPlayVolume(-800);
        Console.WriteLine("volume read back: " + Audio.getPlayVolume());

        Audio.addAudioTrackFileName("guitar.mp3", 30000);
        Audio.addAudioTrackFileName("drums.mp3", 30000);
        Audio.setTrackStartTime(1, 500f);
        Audio.playAllTracks();
        Audio.silentTrack(1);
        Audio.resumeSilentTrack(1);
        Audio.stopAllTracks();
        Audio.clearAllTracks();

        // C major on a guitar, low string first, -1 muted.
        sbyte[] shape = { -1, 3, 2, 0, 1, 0 };
        Audio.setChordInfor(Array.ConvertAll(shape, fret => (int)fret), 0, 0);
        Audio.audioDispatch(new AudioEvent
        {
            timeStamp = 1000, duration = 0.5f, soundArr = shape, beatIndex = 1,
            _tuneArr = new byte[] { 4, 9, 2, 7, 11, 4 }, _adKey = 0
        });
        // Muted strings are dropped and the rest become string, fret pairs numbered from 1, so
        // this prints 2,3,3,2,4,0,5,1,6,0.
        Console.WriteLine("fretArrToDataArr: " + string.Join(",", Audio.fretArrToDataArr(shape)));
        // With the extra 0 the string numbers start at 0, so the four-string shape gives
        // 0,0,1,0,2,0,3,3.
        int[] ukuleleC = Audio.fretArrToDataArr(new sbyte[] { 0, 0, 0, 3 }, 0);
        Console.WriteLine("isInUkuleleArr(string 3, fret 3): " + Audio.isInUkuleleArr(ukuleleC, 3, 3));

        // 4096 samples of a 440 Hz sine at 44100 Hz make about 40.9 periods; the tests accept
        // 435.6 to 444.4 Hz for this frame.
        float[] frame = new float[4096];
        for (int i = 0; i < frame.Length; i++)
            frame[i] = MathF.Sin(2 * MathF.PI * 440f * i / 44100f);
        RecognizeData recData = new RecognizeData { data = frame, frameLength = frame.Length, sampleRate = 44100f };
        Console.WriteLine("tuner on a 440 Hz frame: " + Tuner.Tuner.audio_tune(recData).fre + " Hz");

        // On Android, audioCallBackWith hands the callback and TunerMode to AndroidCallbackHelper.
        // The onTuneResult call below plays the plugin's report and reaches the callback only
        // while TunerMode is in force.
        Application.platform = RuntimePlatform.Android;
        Audio.audioCallBackWith<TuneCallBackDelegate>(fre => Console.WriteLine("tuner callback: " + fre + " Hz"), AndroidCallbackHelper.TunerMode);
        AndroidCallbackHelper.instance.onTuneResult(440f);

        Audio.pause();
        Audio.free();
    }
}
