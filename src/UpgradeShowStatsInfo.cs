/*
 * Shows a popup listing passive skills, with each entry's name and description looked up by key
 * through DataManager and LocalTextData in the current language key, and its icon taken from the
 * upgrade controller's sprite source. The CanvasGroup alpha and the close button control
 * visibility. Awake starts it hidden and inactive, and CloseStatsInfo returns it to that state.
 * ShowStatsInfo raises the alpha but does not itself activate the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UpgradeShowStatsInfo : MonoBehaviour
{
    public UpgradeController _upgradeController;
    public GameObject _closeButton;
    public CanvasGroup _alpha;
    public List<Text> _skillName;
    public List<Text> _skillDesc;
    public List<Image> _skillIcon;
    public List<bool> _skillUnlock;

    private PassiveData tempPassive;

    private void Awake()
    {
        _alpha.alpha = 0f;
        gameObject.SetActive(false);
    }

    public void ShowStatsInfo(List<string> passive, int count, Vector3 position)
    {
        _alpha.alpha = 1f;
        _closeButton.SetActive(true);
        // Slots beyond passive.Count are hidden, so they show nothing from the previous call.
        for (int i = 0; i < _skillName.Count; i++)
        {
            _skillName[i].gameObject.SetActive(i < passive.Count);
            _skillDesc[i].gameObject.SetActive(i < passive.Count);
            _skillIcon[i].gameObject.SetActive(i < passive.Count);
        }
        // Name, description and icon lists are indexed in parallel, so passive must not hold more
        // entries than each of those lists does.
        for (int i = 0; i < passive.Count; i++)
        {
            tempPassive = DataManager.Instance.GetPassiveData(passive[i]);
            _skillName[i].text = LocalTextData.GetLocalText(tempPassive._name, DataManager.Instance._languageKey);
            _skillDesc[i].text = LocalTextData.GetLocalText(tempPassive._desc, DataManager.Instance._languageKey);
            _skillIcon[i].sprite = _upgradeController._sprite.GetIconSprite(tempPassive._icon);
        }
        // The position is applied as a local position, so it is relative to the popup's parent.
        gameObject.transform.localPosition = position;
    }

    public void CloseStatsInfo()
    {
        _alpha.alpha = 0f;
        // Deactivating the object here matches the state Awake leaves it in.
        gameObject.SetActive(false);
        _closeButton.SetActive(false);
    }

}
