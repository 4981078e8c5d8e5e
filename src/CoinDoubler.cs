/*
 * Passes the coin-double event on to the assigned GameResultManager.
 */
using UnityEngine;

public class CoinDoubler : MonoBehaviour 
{
    public GameResultManager _resultManager;

    public void eventOnCoinDouble() 
    {
        _resultManager.IncreaseCoinDouble();
    }
}
