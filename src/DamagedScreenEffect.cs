/*
 * Flashes every damage overlay image fully opaque and fades each one out over 0.3 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamagedScreenEffect : MonoBehaviour
{
    public Image[] _damagedEffect;
  
    public void Damaged()
    {
        bool _isEffect = true;

        for (int i = 0; i < _damagedEffect.Length; i++)
        {
            // If any overlay is still partly visible, the new hit is ignored, so fades do not
            // restart or stack.
            if (_damagedEffect[i].color.a != 0)
                _isEffect = false;
        }

        if (_isEffect)
        {
            for (int i = 0; i < _damagedEffect.Length; i++)
            {
                _damagedEffect[i].color = new Color(1, 1, 1, 1);
            }

            for (int i = 0; i < _damagedEffect.Length; i++)
            {
                StartCoroutine(UtilFuncs.ImageFadeTo(_damagedEffect[i], 0f, 0.3f));
            }
        }
    }
}
