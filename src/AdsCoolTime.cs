/*
 * Formats a minute and second count as a zero-padded MM:SS string and writes it to the assigned UI
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AdsCoolTime : MonoBehaviour
{
    public Text _text;
    public void TimerRun(int Minute, int Second)
    {
        string MinuteLabel = string.Empty;
        string SecondLabel = string.Empty;

        // Values under 10 get a leading zero, so 5 becomes "05"; values of 10 or more are printed
        // as they are.
        if(Minute < 10)
        {
            MinuteLabel = string.Format("0{0}", Minute);
        }
        else
        {
            MinuteLabel = string.Format("{0}", Minute);
        }

        if(Second < 10)
        {
            SecondLabel = string.Format("0{0}", Second);
        }
        else
        {
            SecondLabel = string.Format("{0}", Second);
        }

        _text.text = MinuteLabel + ":" + SecondLabel;
    }

}
