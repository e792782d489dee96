using UnityEngine;

public class MobileAgreementPanel : MonoBehaviour {

    void OnEnable () {
        
    }

    public void onOkButton () {
        gameObject.SetActive(false);

        // Records acceptance by storing 1 under this PlayerPrefs key, then asks the native side
        // for audio permission.
        PlayerPrefs.SetInt("android_mobile_agreement", 1);
        NativeBridgeHelper.requesetAudioPermission();
    }

    /// <summary>
    /// Declining the agreement quits the application.
    /// </summary>
    public void onCancelButton() {
        Application.Quit();
    }

    /// <summary>
    /// Opens the privacy explanation page outside the app.
    /// </summary>
    public void onMaskButton () {
        Application.OpenURL("https://s.tunerapp.example/tunerPrivacyExplain.html");
    }

    public void onUserAgreementClick () {
        Application.OpenURL("https://s.tunerapp.example/tunerAgreement.html");
    }
}
