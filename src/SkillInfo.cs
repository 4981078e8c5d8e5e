/*
 * Shows a passive skill's icon, localized name and description in a panel placed near a given
 * transform, and keeps it in the active popup list until OnCloseInfo removes and hides it.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class SkillInfo : MonoBehaviour {

    public GameObject _closeButton;
    public Text _skillName;
    public Text _skillDesc;
    public Image _skillIcon;

    public void ShowInfo(PassiveData passive, Transform position)
    {
        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);
        _closeButton.SetActive(true);
        SoundManager.Instance.PlaySFXSound("SFX_quest_paper");
        transform.position = position.position;
        // The panel is moved to the anchor's world position, then raised 34 local units so it sits
        // above it.
        transform.localPosition += Vector3.up*34.0f;

        _skillIcon.sprite = PassiveManager.Instance._sprite._skillOn[passive._index];
        _skillDesc.text = LocalTextData.GetLocalText(passive._desc, DataManager.Instance._languageKey);
        _skillName.text = LocalTextData.GetLocalText(passive._name, DataManager.Instance._languageKey);
    }

    public void OnCloseInfo()
    {
        PopupManager.Instance._currentActivePopUp.Remove(this.gameObject);
        _closeButton.SetActive(false);
        gameObject.SetActive(false);
    }


}
