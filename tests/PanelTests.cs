/*
 * Checks ClickListener, clicks the HongBaoPanel's buttons and calls the consent panel's handlers.
 * It then checks their state, PlayerPrefs and the console lines the engine prints for opened
 * pages, the microphone request and quitting; output is caught by swapping Console.Out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The engine's stand-in and the SDK are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PanelTests
{
    /// <summary>
    /// SetOut swaps the writer for the whole process and nothing here sets it back, so later output
    /// in the run also lands in the last writer returned.
    /// </summary>
    internal static StringWriter captureOutput()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    private static void click(Component button)
    {
        ClickListener.Get(button.gameObject).OnPointerClick(new PointerEventData());
    }

    [Fact]
    public void ClickListenerIsAddedOnceAndCallsOnClickThenTheAction()
    {
        GameObject go = new GameObject("button");
        List<string> calls = new List<string>();
        ClickListener listener = ClickListener.Get(go);
        listener.onClick = clicked => calls.Add("onClick " + clicked.name);
        listener.onClickAction = () => calls.Add("action");

        Assert.Same(listener, ClickListener.Get(go));
        listener.OnPointerClick(new PointerEventData());
        // onClick gets the GameObject and runs before onClickAction.
        Assert.Equal(new[] { "onClick button", "action" }, calls);
    }

    [Fact]
    public void HongBaoPanelOpensTheEnvelopeGoesToThePageAndCloses()
    {
        HongBaoPanel panel = Scene.hongBaoPanel("Happy tuning", "8.88");

        click(panel.openBtn);
        Assert.Equal("Happy tuning", panel.nameText.text);
        Assert.Equal("8.88", panel.amountText.text);
        Assert.True(panel.closeBtn.gameObject.activeSelf);
        Assert.True(panel.anim.enabled);

        // Output is caught before the go click, so the printed page line holding hbUrl lands in
        // the writer.
        StringWriter output = captureOutput();
        click(panel.goBtn);
        Assert.Contains(panel.hbUrl, output.ToString());
        // PlayerPrefs lives in static memory, so this key stays 1 for later tests in the same run.
        Assert.Equal(1, PlayerPrefs.GetInt("HONGBAO_HASOPEN"));

        click(panel.closeBtn);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void ConsentPanelStoresConsentQuitsOnCancelAndOpensBothPages()
    {
        GameObject root = new GameObject("MobileAgreementPanel");
        MobileAgreementPanel panel = root.AddComponent<MobileAgreementPanel>();
        StringWriter output = captureOutput();

        panel.onOkButton();
        Assert.False(root.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("android_mobile_agreement"));
        Assert.Contains("Microphone", output.ToString());

        panel.onCancelButton();
        // Quit only prints here, so the test goes on after cancel.
        Assert.Contains("quits", output.ToString());

        panel.onMaskButton();
        panel.onUserAgreementClick();
        Assert.Contains("tunerPrivacyExplain.html", output.ToString());
        Assert.Contains("tunerAgreement.html", output.ToString());
    }
}
