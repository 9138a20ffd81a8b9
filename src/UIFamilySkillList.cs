/*
 * Shows a grid of family skill slots, one per skill in the static skill table. Awake binds each
 * table key, in enumeration order, to a child item numbered from 1. ShowSkills applies the server
 * skill list and the family level to each slot's level text, limit marker, icon and lock. A click
 * highlights one slot and passes its skill id to skillItemClickDeg.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UIFamilySkillList : MonoBehaviour
{
    public delegate void SkillItemClick(uint id);

    private UIEventListener[] _skillItems;

    private UISprite[] _lockIcons;

    private GameObject[] _selectBoards;

    private UITexture[] _textures;

    private UILabel[] _lvs;

    private UISprite[] _limit;
    /// <summary>
    /// Slot count; Awake replaces it with the number of skills in the table, and every array below
    /// has this length.
    /// </summary>
    private uint _totalNum = 10;

    private uint[] _skillIds;

    /// <summary>
    /// Library level each skill needs to open, taken from the skill's level-1 entry.
    /// </summary>
    private uint[] _skillOpenLimitLevel;

    /// <summary>
    /// Temporary level per slot as last applied by ShowSkills; it stays 0 for skills absent from
    /// the server list.
    /// </summary>
    private uint[] _skillCurrentLevel;

    private uint _familyLevel = 1;
    public SkillItemClick skillItemClickDeg;
    /// <summary>
    /// The slot at index i is the child "Items/UISkillItem{i+1}", so the scene must have one
    /// numbered item per table entry. When the listener is missing, the child references stay null
    /// but the id and open level are still recorded.
    /// </summary>
    private void Awake()
    {
        var data = Singleton<FamilyLibraryDataManager>.GetInstance().GetFamilyLibrarySkillAllData();
        _totalNum = (uint)data.Count;

        _skillItems = new UIEventListener[_totalNum];
        _lockIcons = new UISprite[_totalNum];
        _selectBoards = new GameObject[_totalNum];
        _textures = new UITexture[_totalNum];
        _lvs = new UILabel[_totalNum];
        _limit = new UISprite[_totalNum];
        _skillIds = new uint[_totalNum];
        _skillOpenLimitLevel = new uint[_totalNum];
        _skillCurrentLevel = new uint[_totalNum];
        _familyLevel = 1;
        var index = 0;
        foreach (var skillId in data.Keys)
        {
            var itemNumber = index + 1;
            _skillItems[index] = transform.FindChild("Items/UISkillItem" + itemNumber).gameObject.GetComponent<UIEventListener>();
            if (_skillItems[index] != null)
            {
                _skillItems[index].onClick = SkillItemClickHandler;
                _lockIcons[index] = _skillItems[index].transform.FindChild("LockIcon").GetComponent<UISprite>();
                _selectBoards[index] = _skillItems[index].transform.FindChild("SelectBoard").gameObject;
                _textures[index] = _skillItems[index].transform.FindChild("Texture").GetComponent<UITexture>();
                _lvs[index] = _skillItems[index].transform.FindChild("LV").GetComponent<UILabel>();
                _limit[index] = _skillItems[index].transform.FindChild("Limit").GetComponent<UISprite>();
                _lvs[index].text = Localization.instance.Get("FAMILY_UPGRADE_HAS_NOT_LEARN");
            }

            _skillIds[index] = skillId;
            _skillOpenLimitLevel[index] = data[skillId][1].dwLibraryLevel;
            index++;
        }
    }

    /// <summary>
    /// Each server skill is matched to its slot by id. A learned skill shows its temporary level,
    /// or an upgrading label while an upgrade runs. An unlearned skill shows learning, not learned,
    /// or not open, depending on its upgrade start time and familyLevel.
    /// </summary>
    public void ShowSkills(uint familyLevel = 1)
    {
        _familyLevel = familyLevel;
        var skills = Singleton<FamilyLibraryManager>.GetInstance().familyLibrarySkills;
        for (var i = 0; i < skills.Count; i++)
        {
            for (var j = 0; j < _skillIds.Length; j++)
            {
                if (skills[i].bSkillId == _skillIds[j])
                {
                    if (skills[i].bSkillLevel > 0)
                    {
                        _lvs[j].text = "Lv" + skills[i].bSkillTmpLevel;
                        if (skills[i].tStartUpgradeTime != 0)
                        {
                            _lvs[j].text = Localization.instance.Get("FAMILY_UPGRADING");
                        }
                    }
                    else
                    {
                        if (skills[i].tStartUpgradeTime != 0)
                        {
                            _lvs[j].text = Localization.instance.Get("FAMILY_LEARNING");
                        }
                        else
                        {
                            if (_familyLevel >= _skillOpenLimitLevel[j])
                            {
                                _lvs[j].text = Localization.instance.Get("FAMILY_UPGRADE_HAS_NOT_LEARN");
                            }
                            else
                            {
                                _lvs[j].text = Localization.instance.Get("FAMILY_UPGRADE_HAS_NOT_OPEN");
                            }
                        }
                    }
                    _skillCurrentLevel[j] = skills[i].bSkillTmpLevel;
                    // The limit marker is shown when the temporary level is below the real level;
                    // for example, temporary 2 against real 4 shows it.
                    if (skills[i].bSkillTmpLevel < skills[i].bSkillLevel)
                    {
                        _limit[j].gameObject.SetActive(true);
                    }
                    else
                    {
                        _limit[j].gameObject.SetActive(false);
                    }
                    break;
                }
            }
        }

        for (var i = 0; i < _skillItems.Length; i++)
        {
            _lvs[i].gameObject.SetActive(true);
            _textures[i].gameObject.SetActive(true);
            // An open slot uses the icon of its temporary level, falling back to level 1 when that
            // is 0, and gets the normal shader. A locked slot shows the lock icon and the disabled
            // shader.
            if (_familyLevel >= _skillOpenLimitLevel[i])
            {
                var skillLevel = _skillCurrentLevel[i] == 0 ? 1 : _skillCurrentLevel[i];
                var skillData = Singleton<FamilyLibraryDataManager>.GetInstance()
                    .GetFamilyLibrarySkillDataByIdAndLevel(_skillIds[i], skillLevel);
                var icon = string.Empty;
                if (skillData != null)
                {
                    icon = StringHelper.BytesToString(skillData.szSkillIcon);
                }
                if (!string.IsNullOrEmpty(icon))
                {
                    var texture = MonoSingleton<UIResourcesPool>.GetInstance().GetSkillTexture(icon);
                    if (texture != null)
                    {
                        _textures[i].mainTexture = texture;
                    }
                }
                _lockIcons[i].gameObject.SetActive(false);
                _textures[i].shader = UITools.GetNormalCircleShader();
            }
            else
            {
                _lockIcons[i].gameObject.SetActive(true);
                _textures[i].shader = UITools.GetDisableCircleShader();
            }
        }
    }

    private void OnDestroy()
    {
        _skillItems = null;
    }

    /// <summary>
    /// The slot index is read from the clicked object's name: the 11-character "UISkillItem" prefix
    /// is dropped, so "UISkillItem3" gives index 2. The click selects that slot, shows a tip if its
    /// limit marker is active, and then reports the slot's skill id.
    /// </summary>
    private void SkillItemClickHandler(GameObject go)
    {
        var itemNumber = int.Parse(go.name.Substring(11));
        var index = itemNumber - 1;
        var tempLimit = false;
        for (var i = 0; i < _skillItems.Length; i++)
        {
            if (index == i)
            {
                _selectBoards[i].SetActive(true);
                if (_limit[i].gameObject.activeSelf)
                {
                    tempLimit = true;
                }
            }
            else
            {
                _selectBoards[i].SetActive(false);
            }
        }

        if (tempLimit)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_TEMP_LEVEL_LIMIT_SKILL"), null);
        }

        if (skillItemClickDeg != null)
        {
            skillItemClickDeg(_skillIds[index]);
        }
    }

    /// <summary>
    /// Clears the highlight on every slot without calling the click callback.
    /// </summary>
    public void HideSelected()
    {
        for (var i = 0; i < _skillItems.Length; i++)
        {
            _selectBoards[i].SetActive(false);
        }
    }
}
