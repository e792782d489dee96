/*
 * Drives one toggleable string button. Awake looks up the child objects, and Start routes taps
 * through EventTriggerListener and fills in any missing accidental sprites from the shared sprite
 * set. A tap flips the checked state, reports the index and the new state to the stringClick
 * delegate, then redraws. setEnable blocks taps and dims the button to 0.4 alpha.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UtilExtend;

public class StringButton : MonoBehaviour {

    private GameObject nameObj;

    private GameObject name1Obj;

    private GameObject bgImgObj;

    private GameObject selectedFlagObj;

    private GameObject subNameObj;

    public Sprite spUncheck;

    public Sprite spChecked;

    public Sprite sp_b_l;
    public Sprite sp_sharp;

    private bool isAuto = false;

    private bool isEnable = true;
    private bool isChecked = false;
    private bool isSelected = false;

    private int StringIndex = 1;

    private string nameStr = null;

    private onStringClick stringClick = null;

    /// <summary>
    /// This field is static, so setSpriteSet on any instance replaces the set for every button. It
    /// must be assigned before Start or a non-empty setStringName runs, because both of them read
    /// from it.
    /// </summary>
    public static CCStaveSpriteSet spriteSet = null;


    public void setSpriteSet(CCStaveSpriteSet spriteset)
    {
        spriteSet = spriteset;
    }

    public bool isCheck
    {
        get { return isChecked; }
    }

    public int index
    {
        set { StringIndex = value; }
        get { return StringIndex; }
    }

    public onStringClick clickImpl
    {
        set { stringClick = value; }
    }
    public bool getIsSelected() { return isSelected; }



    /// <summary>
    /// While disabled, taps change nothing. The callback gets the already-flipped state before
    /// check redraws the button.
    /// </summary>
    public void OnClick(GameObject obj, PointerEventData pointerEventData)
    {
        if (isEnable)
        {
            isChecked = !isChecked;
            if (stringClick != null)
            {
                stringClick(StringIndex, isChecked);
            }
            check(isChecked);
        }
    }

    /// <summary>
    /// 设置弦名
    /// </summary>
    public void setStringName(string name)
    {
        string letter = name;
        nameStr = name;
        // These lookups repeat the ones in Awake, so a name can be set even if Awake has not run
        // yet, for example on an object that has never been active.
        if (nameObj == null)
        {
            nameObj = GameObjectPanelExtend.getChildByName(this.gameObject, "name");
        }

        if (name1Obj == null)
        {
            name1Obj = GameObjectPanelExtend.getChildByName(this.gameObject, "name1");
        }
        if (subNameObj == null)
        {
            subNameObj = GameObjectPanelExtend.getChildByName(name1Obj, "Image");
        }

        if (!string.IsNullOrEmpty(name))
        {
            // For a name such as "Eb", "E" is drawn on name1 and the flat sprite on its Image
            // child. Any second character other than "b" gets the sharp sprite, and characters
            // after the second are ignored.
            if (name.Length > 1)
            {
                letter = name.Substring(0, 1);
                string accidental = name.Substring(1, 1);
                Sprite tempSp = GameObjectPanelExtend.clone<Sprite>(spriteSet.getTunerSprite(letter));
                GameObjectPanelExtend.setSpriteWithoutChangeSize(name1Obj, tempSp);

                if (accidental.Equals("b"))
                {
                    GameObjectPanelExtend.setSprite(subNameObj, sp_b_l, true);
                }
                else
                {
                    GameObjectPanelExtend.setSprite(subNameObj, sp_sharp, true);
                }
                GameObjectPanelExtend.setVisible(name1Obj, true);
                GameObjectPanelExtend.setVisible(nameObj, false);
            }
            else
            {
                Sprite tempSp = GameObjectPanelExtend.clone<Sprite>(spriteSet.getTunerSprite(letter));
                GameObjectPanelExtend.setSpriteWithoutChangeSize(nameObj, tempSp);

                GameObjectPanelExtend.setVisible(nameObj, true);
                GameObjectPanelExtend.setVisible(name1Obj, false);
            }
        }
        else
        {
            // For a null or empty name, only the sprite is cleared, and the visibility of name and
            // name1 stays as it was.
            GameObjectPanelExtend.setSpriteWithoutChangeSize(nameObj, spriteSet.transparent);
        }
    }

    public void setSelect(bool selected)
    {
        // Without a flag image the selection is not stored either, so getIsSelected keeps its old
        // value.
        if (selectedFlagObj == null) return;

        isSelected = selected;
        GameObjectPanelExtend.setVisible(selectedFlagObj, selected);
    }

    public void setEnable(bool enable)
    {
        isEnable = enable;
        if (isEnable)
        {
            GameObjectPanelExtend.setAlphaAll(nameObj, 1.0f);
            GameObjectPanelExtend.setAlphaAll(name1Obj, 1.0f);
            GameObjectPanelExtend.setAlphaAll(bgImgObj, 1.0f);
        }
        else
        {
            GameObjectPanelExtend.setAlphaAll(nameObj, 0.4f);
            GameObjectPanelExtend.setAlphaAll(name1Obj, 0.4f);
            GameObjectPanelExtend.setAlphaAll(bgImgObj, 0.4f);
        }
    }

    public void check(bool check)
    {
        isChecked = check;
        // The checked state is always stored, but the visuals only update while the button is
        // active, so an inactive button keeps its old look until check is called again.
        if (this.isActiveAndEnabled)
        {
            if (check)
            {
                GameObjectPanelExtend.setSpriteWithoutChangeSize(bgImgObj, spChecked);
                GameObjectPanelExtend.setColor(nameObj, Color.black);
                GameObjectPanelExtend.setColorAll(name1Obj, Color.black);
            }
            else
            {
                GameObjectPanelExtend.setSpriteWithoutChangeSize(bgImgObj, spUncheck);
                GameObjectPanelExtend.setColor(nameObj, Util.hexToColor("7ECFF4FF"));
                GameObjectPanelExtend.setColorAll(name1Obj, Util.hexToColor("7ECFF4FF"));
            }
        }
    }

    // Use this for initialization
    void Awake()
    {
        bgImgObj = GameObjectPanelExtend.getChildByName(this.gameObject, "bgImg");
        nameObj = GameObjectPanelExtend.getChildByName(this.gameObject, "name");
        name1Obj = GameObjectPanelExtend.getChildByName(this.gameObject, "name1");
        selectedFlagObj = GameObjectPanelExtend.getChildByName(bgImgObj, "SelectedFlagImg");
        
    }

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(this.gameObject).onClick = OnClick;
        initRes();
    }

    void initRes()
    {
        // Only sprites left unassigned on the component are loaded from the sprite set.
        if (sp_b_l == null) sp_b_l = spriteSet.getChordNameSprite("b");
        if (sp_sharp == null) sp_sharp = spriteSet.getChordNameSprite("#");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public delegate void onStringClick(int index, bool check);


}
