/*
 * Leaves play for scene index 1 after stopping any active recording and resetting back-key
 * handling and time scale, or hands resuming to the game manager.
 */
using UnityEngine;
using TalbeMex;

public class GamePauseManager : MonoBehaviour 
{
    public void OnGameGoTitle()
    {
        if (EveryplayManager.Instance.IsRecording())
            EveryplayManager.Instance.StopRecording();
        PopupManager.Instance._backKeyDefaultState = false;

        GameManager.Instance.DeleteBackKetDelegate();
        // Time.timeScale is global and persists across scene loads, so a changed scale would carry
        // into the loaded scene.
        Time.timeScale = 1f;
        Application.LoadLevel(1);

    }

    public void OnGameResume()
    {
        GameManager.Instance.OnGamePause();
    }

    void Start()
    {
        base.gameObject.transform.GetChild(2).gameObject.SetActive(false);
    }
}
