/*
 * Holds the off and on images of one skill gauge slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillGauge : MonoBehaviour
{
    public Image _offImg;
    public Image _onImg;
}
