/*
 * Shows floating combat feedback by reusing fixed pools of damage, miss and block popups. Awake
 * caches each popup's Text and Animator in lists indexed like the arrays, so it must run before
 * any Display call. Each Display method advances its own counter round-robin, resets that popup's
 * animator, moves it to the hit's x at a fixed height and fires a trigger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplayDamageManager : MonoBehaviour
{
    public GameObject[] _displayDmg;
    public GameObject[] _displayMiss;
    public GameObject[] _displayBlock;

    public List<Text> _displayDmgText = new List<Text>();

    public List<Animator> _animator = new List<Animator>();
    public List<Animator> _missAnimator = new List<Animator>();
    public List<Animator> _blockAnimator = new List<Animator>();

    /// <summary>
    /// Counters are incremented before use, so the first popup shown is index 1; with three objects
    /// the order is 1, 2, 0, 1.
    /// </summary>
    int _order, _missOrder, _blockOrder;

    void Awake()
    {
        for (int i = 0; i < _displayDmg.Length; i++)
        {
            _displayDmgText.Add(_displayDmg[i].GetComponentInChildren<Text>());
            // The Animator is looked up under the Text, not under the popup root.
            _animator.Add(_displayDmgText[i].GetComponentInChildren<Animator>());
        }
        
        for (int element = 0; element < _displayBlock.Length; element++)
        {
            _blockAnimator.Add(_displayBlock[element].GetComponentInChildren<Animator>());
        }

        for (int element = 0; element < _displayMiss.Length; element++)
        {
            _missAnimator.Add(_displayMiss[element].GetComponentInChildren<Animator>());
        }
    }

    public void DisplayBlock(Vector2 pos)
    {
        if (++_blockOrder >= _displayBlock.Length)
        {
            _blockOrder = 0;
        }
        _blockAnimator[_blockOrder].Rebind();
        _displayBlock[_blockOrder].transform.position = new Vector2(pos.x, 0.5f);
        _blockAnimator[_blockOrder].SetTrigger("Block");

    }

    public void DisplayMiss(Vector2 pos)
    {
        if (++_missOrder >= _displayMiss.Length)
        {
            _missOrder = 0;
        }
        _missAnimator[_missOrder].Rebind();
        _displayMiss[_missOrder].transform.position = new Vector2(pos.x, 0.5f);
        _missAnimator[_missOrder].SetTrigger("Miss");

    }

    public void DisplayDmg(int damage, bool playerDamage, Vector2 pos, bool isCritical = false)
    {
        if (++_order >= _displayDmg.Length)
        {
            _order = 0;
        }
        // Rebind restarts a reused popup from its initial state even if it is still mid-animation.
        _animator[_order].Rebind();
        _displayDmgText[_order].text = "" + damage;
        _displayDmg[_order].transform.position = new Vector2(pos.x, 0.5f);
        // Player damage takes priority, so "Damaged" fires even when isCritical is true.
        if (playerDamage)
        {
            _animator[_order].SetTrigger("Damaged");
        }
        else if (isCritical)
        {
            _animator[_order].SetTrigger("Critical");
        }
        else
        {
            _animator[_order].SetTrigger("Damage");
        }
    }
}
