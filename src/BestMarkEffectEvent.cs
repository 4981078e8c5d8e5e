/*
 * When its effect animation ends, notifies the result manager and hides its own GameObject.
 */
using UnityEngine;

public class BestMarkEffectEvent : MonoBehaviour
{

    public GameResultManager _resultMgr;

    //maxscore effect 애니메이션 종료 시 버튼 표시 메서드
    public void EventBestMarkOn()
    {
        _resultMgr.EventBestScoreAnimEnd();
        gameObject.SetActive(false);
    }
}
