/*
 * Shows one character slot in a deploy list: head icon, profession, level, quality stars and awake
 * decorations. RefreshContent looks up the character by role ID and either fills the slot or
 * resets every part to its empty state. It keeps the ID and character for the two input handlers.
 * A long press shows a stat tooltip built from the cached character. A click asks DeployModifer to
 * take the role off the formation.
 */
using Assets.Scripts.Common;
using Deploy;
using System.Collections.Generic;
using UnityEngine;

public class UICharacterListItem : MonoBehaviour
{
    public GameObject professionGameObject;

    public UISprite professionIcon;

    public UITexture headIcon;

    public UILabel levelLbl;

    public GameObject clickBtn;

    public GameObject selBord;

    public GameObject selFlag;

    public Transform star;

    public Vector3 tipsOffsetV;

    public int tipsFontSize;

    public Vector2 tipsSpace;

    public Color tipsColor;

    public UISprite headBorder;

    public GameObject headAdorn;

    public string propTipSep = " + ";

    /// <summary>
    /// The last roleid passed to RefreshContent, stored as given even when no character was found
    /// for it.
    /// </summary>
    public ulong mRoleID;

    /// <summary>
    /// Result of the last lookup in RefreshContent; null for an empty slot, which makes the
    /// long-press handler do nothing.
    /// </summary>
    public Character mCharacter;

    //觉醒等级
    public UILabel awakeLvLabel;

    public GameObject awakeGo;

    public GameObject juexingGo;

    /// <summary>
    /// 当前角色 Res ID
    /// </summary>
    public uint resID { get; private set; }

    private void Awake()
    {
        // The click comes only from clickBtn, while the long press is registered on the item's
        // root object.
        UIEventListener.Get(this.clickBtn).onClick = new UIEventListener.VoidDelegate(this.ClickHandler);
        UIEventListener.Get(base.gameObject).onLongPress = new UIEventListener.BoolDelegate(this.LongPressHandler);
        UIEventListener.Get(base.gameObject).longPressStopClick = true;
    }

    /// <summary>
    /// The tooltip has one line for each of the six stats, in the order they are added, with lines
    /// joined by "\n". Each line passes three arguments to the "HallDeployRoleProp" format: the
    /// stat name, the base-and-growth value, and the buff part prefixed with propTipSep. The text
    /// is built on both press and release, but it is only shown on press.
    /// </summary>
    private void LongPressHandler(GameObject go, bool state)
    {
        if (mCharacter == null)
        {
            return;
        }
        string tipText = string.Empty;
        List<BattleEnum.FightProType> fightProTypes = new List<BattleEnum.FightProType>();
        fightProTypes.Add(BattleEnum.FightProType.FP_ATTACK);
        fightProTypes.Add(BattleEnum.FightProType.FP_ELEATTACK);
        fightProTypes.Add(BattleEnum.FightProType.FP_CRIATTACK);
        fightProTypes.Add(BattleEnum.FightProType.FP_DEFENCE);
        fightProTypes.Add(BattleEnum.FightProType.FP_TOUGH);
        fightProTypes.Add(BattleEnum.FightProType.FP_MAXHP);
        for (int i = 0; i < fightProTypes.Count; i++)
        {
            BattleEnum.FightProType fightProType = fightProTypes[i];
            // Adds a newline only between lines, so the first line has no leading break.
            if (string.Empty != tipText)
            {
                tipText += "\n";
            }
            tipText += Localization.instance.Get("HallDeployRoleProp", new object[]
			{
				Equipment.GetFightProTypeString(fightProType),
				mCharacter.GetShowPropertyString(fightProType, CharacterPropFilt.BASE_AND_GROW, false, string.Empty, string.Empty),
				mCharacter.GetShowPropertyString(fightProType, CharacterPropFilt.BUFF_FALSE, true, propTipSep, string.Empty)
			});
        }
        if (state)
        {
            Debug.LogWarning("tip pos:" + base.transform.position.ToString());
            // Copies the position so that clamping changes only the tooltip anchor and not the
            // item. For example, x = -1.4 becomes -1 and x = 0.3 stays as it is.
            Vector3 pos = new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z);
            if (base.transform.position.x < -1f)
            {
                pos.x = -1f;
            }
            // The tooltip pivots at its bottom, so tipsOffsetV moves it relative to the item's
            // world position.
            MonoSingleton<UICommonManager>.GetInstance().pressTipControl.ShowTip(tipText, pos, this.tipsOffsetV, UIWidget.Pivot.Bottom, this.tipsFontSize, this.tipsSpace, this.tipsColor);
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().pressTipControl.HideTip();
        }
    }

    /// <summary>
    /// roleid 0 or an unknown ID clears the slot; stars still run so every star is hidden, since
    /// starCount stays 0.
    /// </summary>
    public void RefreshContent(ulong roleid)
    {
        int starCount = 0;
        Character character = MonoSingleton<CharacterManager>.GetInstance().GetCharacter(roleid, false);
        this.mCharacter = character;
        if (character != null && character.data != null)
        {
            this.headIcon.mainTexture = character.GetIconTextrue();
            this.professionIcon.spriteName = character.ProfessionIcon;
            this.professionGameObject.SetActive(true);
            this.levelLbl.text = "Lv." + character.Level.ToString();
            // The quality enum's numeric value is the number of visible stars. For example, a
            // value of 3 with five star children shows the first three and hides the last two.
            starCount = (int)character.QualityType;
            this.resID = character.data.wID;
            if (null != this.headBorder)
            {
                //品质框
                AwakeDataManager.GetInstance().FormatAwakeBorder(this.headBorder, character.awakeLevel);
            }
            if (null != this.awakeLvLabel && null != this.awakeGo)
            {
                //觉醒等级根据觉醒最大阶级是否解锁
                string showStr = AwakeDataManager.GetInstance().TransAwakeLv(awakeLvLabel, character.awakeLevel);
                // An empty string from TransAwakeLv hides the awake badge; anything else shows it.
                if (showStr == string.Empty)
                {
                    awakeGo.gameObject.SetActive(false);
                }
                else
                {
                    awakeGo.gameObject.SetActive(true);
                }
            }
            if (null != this.headAdorn)
            {
                //角色觉醒相关边框装饰更换
                UITools.TransformBorderAdorn(this.headAdorn.transform, character.awakeLevel);
            }
            if (null != this.juexingGo)
            {
                if (character.IsJuexingFinish())
                    juexingGo.SetActive(true);
                else
                    juexingGo.SetActive(false);
            }
        }
        else
        {
            this.headIcon.mainTexture = null;
            this.professionIcon.spriteName = string.Empty;
            this.professionGameObject.SetActive(false);
            this.levelLbl.text = string.Empty;
            this.resID = 0u;
            if (null != this.headBorder)
            {
                //品质框
                AwakeDataManager.GetInstance().FormatAwakeBorder(this.headBorder, 0);
            }
            if (null != this.awakeLvLabel && null != this.awakeGo)
            {
                awakeGo.gameObject.SetActive(false);
                awakeLvLabel.text = string.Empty;
            }
            if (null != this.headAdorn)
            {
                //角色觉醒相关边框装饰更换
                UITools.TransformBorderAdorn(this.headAdorn.transform, 0);
            }
            if (null != this.juexingGo)
            {
                this.juexingGo.SetActive(false);
            }
        }
        // Runs for both branches. Every child of star is switched, and the grid is told to
        // reposition so the visible stars close up.
        for (int count = this.star.childCount, i = 0; i < count; i++)
        {
            if (i < starCount)
            {
                this.star.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                this.star.GetChild(i).gameObject.SetActive(false);
            }
        }
        this.star.GetComponent<UIGridExtended>().repositionNow = true;
        this.mRoleID = roleid;
    }

    private void ClickHandler(GameObject go)
    {
        // Clicks do nothing while in the friend hall.
        if (FriendHallManager.IsFriendHall)
        {
            return;
        }
        // A zero ID marks an empty slot, so nothing is sent to take off.
        if (this.mRoleID != 0uL)
        {
            DeployModifer.Instance.OnClickOffDeployRole(this.mRoleID);
        }
    }

    public void OnSel(bool sel)
    {
        // selBord is required; selFlag is optional and only switched when assigned.
        this.selBord.SetActive(sel);
        if (null != this.selFlag)
        {
            this.selFlag.SetActive(sel);
        }
    }
}
