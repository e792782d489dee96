/*
 * Wires the panel's three buttons when it starts: close hides the whole panel, open copies hbDesc
 * and hbAmount into the name and amount texts, shows the close button and turns on the animator,
 * and go opens hbUrl through NativeBridgeHelper.
 */
using UnityEngine;
using UnityEngine.UI;

public class HongBaoPanel : MonoBehaviour
{
    public Button closeBtn;
    public Button openBtn;
    public Button goBtn;
    public Text amountText;
    public Text nameText;

    public string hbUrl = "http://api.musicapp.example/d?c=kalimbaHB";
    public string hbAmount;
    public string hbDesc;
    
    public Animator anim;
	// Start is called before the first frame update
	void Start()
	{
		ClickListener.Get(closeBtn.gameObject).onClick = (GameObject go) =>
		{
			this.gameObject.SetActive(false);  
		};
		
		ClickListener.Get(openBtn.gameObject).onClick = (GameObject go) =>
		{
			openHongBao();
		};
		
		ClickListener.Get(goBtn.gameObject).onClick = (GameObject go) =>
		{
			NativeBridgeHelper.OpenURL(hbUrl);
			// The flag is written only after the link has been opened, and this panel never reads
			// it back.
			PlayerPrefs.SetInt("HONGBAO_HASOPEN",1);
		};

	}

    // Update is called once per frame
    void Update()
    {
        
    }

    private void openHongBao()
    {
	    nameText.text = hbDesc;
	    amountText.text = hbAmount;
	    closeBtn.gameObject.SetActive(true);
	    anim.enabled = true;
    }
}
