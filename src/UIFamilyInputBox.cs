/*
 * Single text-input dialog for editing either the family declaration (xuanyan) or the family
 * notice. SetTitleClearContent should be called before the dialog is shown: it stores the type
 * that onOkClick later uses to pick which FamilyManager request to send, sets the localized title
 * and empties the input. Both buttons hide the dialog before doing anything else.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyInputBox:MonoBehaviour
{
    public UILabel title;
    public UIInput input;
    public UIEventListener okBtn;
    public UIEventListener noBtn;

    private FamilyInputType mType;

    void Awake()
    {
        if(okBtn!=null)
        {
            okBtn.onClick = onOkClick;
        }

        if(noBtn!=null)
        {
            noBtn.onClick = onNoClick;
        }
    }

    /// <summary>
    /// 根据输入框的类型初始化数据(标题,文字长度),然后情况输入框
    /// </summary>
    /// <param name="type"></param>
    public void SetTitleClearContent(FamilyInputType type)
    {
        // mType is read later by onOkClick. For any type other than xuanyan or notice, the title
        // is empty and OK sends nothing.
        mType = type;

        switch (type)
        {
            case FamilyInputType.xuanyan:
                if (title != null)
                {
                    title.text = Localization.instance.Get("FAMILY_EDIT_XUANYAN");
                }
                break;
            case FamilyInputType.notice:
                if (title != null)
                {
                    title.text = Localization.instance.Get("FAMILY_EDIT_NOTICE");
                }
                break;
            default:
                if(title!=null)
                {
                    title.text = string.Empty;
                }
                break;
        }

        if(input!=null)
        {
            input.value = string.Empty;
        }
    }

    void onOkClick(GameObject obj)
    {
        // 向服务器发送修改请求
        gameObject.SetActive(false);

        // The dialog is already hidden at this point, so a missing input or an empty entry closes
        // it without sending a request.
        if (input == null)
        {
            return;
        }

        if (String.IsNullOrEmpty(input.value))
        {
            return;
        }
        switch (mType)
        {
            case FamilyInputType.xuanyan:
                Singleton<FamilyManager>.GetInstance().RequestSetFamilyXuanyan(input.value);
                break;
            case FamilyInputType.notice:
                Singleton<FamilyManager>.GetInstance().RequestSetFamilyNotice(input.value);
                break;
        }
    }

    void onNoClick(GameObject obj)
    {
        // 关闭面板
        gameObject.SetActive(false);
    }
}
