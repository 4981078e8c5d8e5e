// The title scene's controller: its start button takes the player into the game scene (build index 2).
using UnityEngine;

public class TitleManager : MonoBehaviour
{
	public void OnGameStart()
	{
		AdUtils.startSession();
		SoundManager.Instance.PlaySFXSound("SFX_game_start");
		Application.LoadLevelAsync(2);
	}
}
