/*
 * A popup that shows weapon details: image, name, damage, the localized description and one row
 * per passive, up to the number of rows. ShowInfo adds the panel to PopupManager's active list,
 * places it relative to the given transform and fills it. OnCloseInfo removes it from that list
 * and hides it, so each ShowInfo should be paired with one close.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WeaponItemInfo : MonoBehaviour
{
    public GameObject _closeButton;
    public RectTransform _thisTransform;
    public Image _gunImage;
    public Text _weaponName;
    public Text _weaponDamage;
    public Text _weaponDesc;
    public Text _weaponNoSkill;
    public List<Text> _skillName;
    public List<Image> _skillIcon;
    public List<Text> _skillDesc;
    public List<GameObject> _skillObj;

    public void ShowInfo(Sprite image, string name, string desc, float damage, List<string> passive, Transform position, bool isCurrentWeapon)
    {
        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);

        _thisTransform = GetComponent<RectTransform>();
        _closeButton.SetActive(true);
        // Starts at the source's world x and world y -0.4, then fixes local y at -331.
        float x = position.position.x;
        float offset = 0;

        transform.position = new Vector3(x, -0.4f, 0);
        transform.localPosition = new Vector3(transform.localPosition.x, -331.0f, 0);

        if (!isCurrentWeapon)
        {
            // A source right of world x 0 gets a bottom-right pivot and moves 0.1 left, so the
            // panel opens leftward. Otherwise the pivot is bottom-left and the panel moves right
            // by 1.35, since Vector3.left times -1.35 points right.
            if (x > 0 + offset)
            {
                transform.position += Vector3.right * 0 - Vector3.right * (0.1f);
                _thisTransform.pivot = new Vector2(1, 0);
            }
            else
            {
                _thisTransform.pivot = new Vector2(0, 0);
                transform.position += Vector3.left * (-1.35f);
            }
        }
        else
        {
            // The current weapon uses a top-center pivot at the fixed local spot (-28.8, 330).
            _thisTransform.pivot = new Vector3(0.5f, 1);
            transform.localPosition = new Vector3(-28.8f, 330, 0);
        }
        _gunImage.sprite = image;
        _weaponName.text = name;

        // A damage of 0 clears the damage text instead of showing 0.
        if (damage != 0)
        {
            _weaponDamage.text = damage + " 伤害";
        }
        else
        {
            _weaponDamage.text = string.Empty;
        }
        _weaponDesc.text = LocalTextData.GetLocalText(desc, DataManager.Instance._languageKey);

        if (passive.Count == 0)
        {
            for (int i = 0; i < _skillObj.Count; i++)
            {
                _skillObj[i].SetActive(false);
            }
        }
        else
        {
            // Rows below passive.Count show each passive's icon, localized name and description;
            // the rest are hidden. With 1 passive, only row 0 shows.
            for (int i = 0; i < _skillObj.Count; i++)
            {
                if(i >= passive.Count)
                {
                    _skillIcon[i].gameObject.SetActive(false);
                    _skillName[i].gameObject.SetActive(false);
                    _skillDesc[i].gameObject.SetActive(false);
                    _skillObj[i].SetActive(false);
                }
                else
                {
                    _skillIcon[i].gameObject.SetActive(true);
                    _skillName[i].gameObject.SetActive(true);
                    _skillDesc[i].gameObject.SetActive(true);
                    _skillObj[i].SetActive(true);

                    PassiveData _data = DataManager.Instance.GetPassiveData(passive[i]);
                    _skillIcon[i].sprite = PassiveManager.Instance._sprite._skillOn[_data._index];
                    _skillName[i].text = LocalTextData.GetLocalText(_data._name, DataManager.Instance._languageKey);
                    _skillDesc[i].text = LocalTextData.GetLocalText(_data._desc, DataManager.Instance._languageKey);
                }
            }

        }
    }

    public void OnCloseInfo()
    {
        // Removed from the popup list before hiding, so that list never holds a closed panel.
        PopupManager.Instance._currentActivePopUp.Remove(this.gameObject);
        _closeButton.SetActive(false);

        gameObject.SetActive(false);
    }


}
