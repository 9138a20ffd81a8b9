using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The battle screen: the leader's crystals and gank factor, the camera, gank and summon beast
/// buttons, the skill buttons and the players' hatred marks. The camera button goes to the next
/// camera view, the gank button starts a gank, the summon button summons the beast and a skill
/// button uses its skill. The tutorial finds its buttons and switches some of them off and on.
/// </summary>
public class UIBattleMainControl : UIBaseControl
{
    public UILabel crystalLabel;
    public UILabel gankFactorLabel;
    public GameObject cameraButton;
    public GameObject gankButton;
    public GameObject summonBeastButton;

    /// <summary>The marks over the players of whom the enemies think most (hidden until shown).</summary>
    public GameObject playerHatred;

    public UIBattleMainPanel battleMainPanel;
    public UIBattleSkillItem[] skillItems = new UIBattleSkillItem[0];

    private int mCameraIndex;
    private bool mSummonBeastClickEnable = true;

    protected override void OnInitialize()
    {
        UIEventListener.Get(cameraButton).onClick = OnClickCamera;
        UIEventListener.Get(gankButton).onClick = OnClickGank;
        UIEventListener.Get(summonBeastButton).onClick = OnClickSummonBeast;
        for (int i = 0; i < skillItems.Length; i++)
        {
            UIEventListener.Get(skillItems[i].gameObject).onClick = OnClickSkill;
        }
        playerHatred.SetActive(false);
        battleMainPanel.Initialize();
    }

    protected override void OnControlEnable()
    {
        RefreshCrystal();
        RefreshGankFactor();
    }

    /// <summary>Adds to the leader's crystals (a negative value spends them) and shows the total.</summary>
    public void AddCrystal(int value)
    {
        MonoSingleton<LeaderCharacterManager>.GetInstance().Crystal += value;
        RefreshCrystal();
    }

    /// <summary>Adds to the leader's gank factor and shows it.</summary>
    public void AddGankFactor(float value)
    {
        MonoSingleton<LeaderCharacterManager>.GetInstance().GankFactor += value;
        RefreshGankFactor();
    }

    private void RefreshCrystal()
    {
        crystalLabel.text = MonoSingleton<LeaderCharacterManager>.GetInstance().Crystal.ToString();
    }

    private void RefreshGankFactor()
    {
        gankFactorLabel.text = MonoSingleton<LeaderCharacterManager>.GetInstance().GankFactor.ToString();
    }

    /// <summary>Turns the battle camera to its preset view of that index.</summary>
    public void SwitchCamera(int index)
    {
        mCameraIndex = index;
        FixedCamera fixedCamera = GetFixedCamera();
        if (fixedCamera != null)
        {
            fixedCamera.SwitchView(index);
        }
    }

    private FixedCamera GetFixedCamera()
    {
        return Camera.main != null ? Camera.main.GetComponent<FixedCamera>() : null;
    }

    private void OnClickCamera(GameObject go)
    {
        FixedCamera fixedCamera = GetFixedCamera();
        if (fixedCamera != null && fixedCamera.viewAngles.Length > 0)
        {
            SwitchCamera((mCameraIndex + 1) % fixedCamera.viewAngles.Length);
        }
    }

    private void OnClickGank(GameObject go)
    {
        if (MonoSingleton<BattleGankManager>.GetInstance().StartGank())
        {
            RefreshGankFactor();
        }
    }

    private void OnClickSummonBeast(GameObject go)
    {
        if (mSummonBeastClickEnable)
        {
            battleMainPanel.CallSummon();
        }
    }

    /// <summary>A skill button: its actor uses the skill of that index it has learnt.</summary>
    private void OnClickSkill(GameObject go)
    {
        UIBattleSkillItem item = go.GetComponent<UIBattleSkillItem>();
        if (item == null || !item.GetNewbieGuideClickEnable() || item.actor == null || item.actor.AIBehaviors == null)
        {
            return;
        }
        Character character = item.actor.CharacterInfo;
        if (character != null && character.SkillList != null && item.skillIndex < character.SkillList.Count)
        {
            item.actor.AIBehaviors.UseSkill(character.SkillList[(int)item.skillIndex].id);
        }
    }

    public GameObject GetNewbieGuideCameraGameObject()
    {
        return cameraButton;
    }

    public GameObject GetGankButton()
    {
        return gankButton;
    }

    public GameObject GetSummonBeastButton()
    {
        return summonBeastButton;
    }

    public void SwitchSummonBeastClickEnable(bool enable)
    {
        mSummonBeastClickEnable = enable;
    }

    public void SwitchPlayerHatred(bool show)
    {
        playerHatred.SetActive(show);
    }

    /// <summary>The skill button of that skill bar group, actor (character ID) and skill index, or null.</summary>
    private UIBattleSkillItem GetSkillItem(uint group, uint actorID, uint skillIndex)
    {
        for (int i = 0; i < skillItems.Length; i++)
        {
            UIBattleSkillItem item = skillItems[i];
            if (item.group == group && item.actorID == actorID && item.skillIndex == skillIndex)
            {
                return item;
            }
        }
        return null;
    }

    public GameObject GetNewbieGuideSkillGameObject(uint group, uint actorID, uint skillIndex)
    {
        UIBattleSkillItem item = GetSkillItem(group, actorID, skillIndex);
        return item != null ? item.gameObject : null;
    }

    /// <summary>Lets the tutorial switch that skill button's clicks off and on.</summary>
    public void SwitchNewbieGuideSkillEnable(uint group, uint actorID, uint skillIndex, bool enable)
    {
        UIBattleSkillItem item = GetSkillItem(group, actorID, skillIndex);
        if (item != null)
        {
            item.newbieGuideClickEnable = enable;
        }
    }
}
