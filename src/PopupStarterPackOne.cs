/*
 * Fills a starter-pack popup that shows three packages at once. InitPopup writes every label from
 * fixed localization keys, sets the language-specific sold-out image, and calls SetSoldOut to show
 * or hide each package's overlay from saved flags. OnEnable separately swaps the title image by
 * language each time the popup becomes active. Buy buttons call OnConfirm with a package index and
 * leave both the purchase and the closing of the popup to the caller's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupStarterPackOne : PopupForm
{
    public Sprite En_us;
    public Sprite Ko_kr;

    public Sprite EN_us_Soldout;
    public Sprite KO_kr_Soldout;

    public Image _TitleImage;
    public Text _StarterPackOneDesc;
    public Text _StarterPackItem1Desc;
    public Text _StarterPackItem2Desc;
    public Text _StarterPackWarningDesc;
    public Text _StarterPackDesc;
    public Text _Item2SkillDesc1;
    public Text _Item2SkillDesc2;
    public Text _Item2PriceText;
    public Text _Item3PriceText;

    public Text _StarterPackTwoDesc;
    public Text _StarterPackTwoItem1Desc;
    public Text _StarterPackTwoItem2Desc;
    public Text _StarterPackWarningDesc2;
    public Text _StarterPackItem2SkillDesc1;
    public Text _StarterPackItem2SkillDesc2;

    public Text _StarterPackThreeDesc;
    public Text _StarterPackThreeItem1Desc;
    public Text _StarterPackThreeItem2Desc;
    public Text _StarterPackWarningDesc3;

    public List<Image> _souldOut;

    /// <summary>
    /// Only ko_KR and en_US are handled; any other key keeps whatever title sprite the image
    /// already had. SetNativeSize resizes the image to the new sprite's pixel size.
    /// </summary>
    private void OnEnable()
    {
        switch (DataManager.Instance._languageKey)
        {
            case "ko_KR":
                _TitleImage.sprite = Ko_kr;
                _TitleImage.SetNativeSize();
                break;
            case "en_US":
                _TitleImage.sprite = En_us;
                _TitleImage.SetNativeSize();
                break;
        }
    }

    public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
    {
    }

    /// <summary>
    /// strTitle and strDesc are ignored; all labels come from fixed keys, and the same
    /// TEXT_PKG_DESC2 warning appears under all three packages.
    /// </summary>
    public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
    {
        _StarterPackOneDesc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_TITLE", DataManager.Instance._languageKey);
        _StarterPackItem1Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_DESC1", DataManager.Instance._languageKey);
        _StarterPackItem2Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_DESC2", DataManager.Instance._languageKey);
        _confirmBtnText.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_PRICE",DataManager.Instance._languageKey);
        
        _StarterPackDesc.text = LocalTextData.GetLocalText("TEXT_PKG_DESC1", DataManager.Instance._languageKey);
        _StarterPackWarningDesc.text = LocalTextData.GetLocalText("TEXT_PKG_DESC2", DataManager.Instance._languageKey);
        _Item2SkillDesc1.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_SKILL_DESC1", DataManager.Instance._languageKey);
        _Item2SkillDesc2.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_SKILL_DESC2", DataManager.Instance._languageKey);

        _StarterPackTwoDesc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_TITLE", DataManager.Instance._languageKey);
        _StarterPackTwoItem1Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_DESC1", DataManager.Instance._languageKey);
        _StarterPackTwoItem2Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_DESC2", DataManager.Instance._languageKey);
        _StarterPackWarningDesc2.text = LocalTextData.GetLocalText("TEXT_PKG_DESC2", DataManager.Instance._languageKey);
        _StarterPackItem2SkillDesc1.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_SKILL_DESC1", DataManager.Instance._languageKey);
        _StarterPackItem2SkillDesc2.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_SKILL_DESC2", DataManager.Instance._languageKey);

        _StarterPackThreeDesc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM3_TITLE", DataManager.Instance._languageKey);
        _StarterPackThreeItem1Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM3_DESC1", DataManager.Instance._languageKey);
        _StarterPackThreeItem2Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM3_DESC2", DataManager.Instance._languageKey);
        _StarterPackWarningDesc3.text = LocalTextData.GetLocalText("TEXT_PKG_DESC2", DataManager.Instance._languageKey);

        _Item2PriceText.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_PRICE",DataManager.Instance._languageKey);
        _Item3PriceText.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM3_PRICE",DataManager.Instance._languageKey);

        _cancel = cancel;
        _callback = callback;
        _callback2 = callback2;

        // Every overlay gets the same language image under the same two-language rule as the
        // title; SetSoldOut then decides which overlays are visible.
        for (int i = 0; i < _souldOut.Count;i++)
        {
            switch (DataManager.Instance._languageKey)
            {
                case "ko_KR":
                    _souldOut[i].sprite = KO_kr_Soldout;
                    break;
                case "en_US":
                    _souldOut[i].sprite = EN_us_Soldout;
                    break;
            }
        }

        SetSoldOut();
    }

    /// <summary>
    /// The index is passed as _callback's argument, so one callback can tell which package button
    /// was pressed; the popup stays open.
    /// </summary>
    public void OnConfirm(int index)
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _callback(index);
    }
    
    public override void OnCancel()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        _cancel(null);
    }

    /// <summary>
    /// Unlike OnCancel, this plays no sound and does not call _cancel.
    /// </summary>
    public override void OnConfirm1()
    {
        _callback2(null);
    }

    /// <summary>
    /// Overlays 0, 1 and 2 map to the package_wep, package_wing and package_bless flags, so
    /// _souldOut needs at least three entries. PlayerPrefs.GetInt returns 0 for a missing key, so a
    /// pack never bought shows no overlay, and any nonzero value marks it sold out.
    /// </summary>
    public void SetSoldOut()
    {
        if(PlayerPrefs.GetInt("package_wep") == 0)
        {
            _souldOut[0].gameObject.SetActive(false);
        }
        else
        {
            _souldOut[0].gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("package_wing") == 0)
        {
            _souldOut[1].gameObject.SetActive(false);
        }
        else
        {
            _souldOut[1].gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("package_bless") == 0)
        {
            _souldOut[2].gameObject.SetActive(false);
        }
        else
        {
            _souldOut[2].gameObject.SetActive(true);
        }
    }
}
