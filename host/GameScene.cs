// The game scene (build index 2): the battle, the HUD and the screens the game scene's scripts reference.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameManager _game;
	static UIManager _ui;
	static EnemyManager _enemies;
	static UnitPlayer _player;

	static void Game()
	{
		_game = Add<GameManager>("GameManager");
		_ui = Add<UIManager>("UIManager");
		_enemies = Add<EnemyManager>("EnemyManager");
		_player = Add<UnitPlayer>("UnitPlayer");
		BuildBattle();
		BuildScreens();
		BuildShop();
		BuildAchievements();
		BuildAds();
	}
}
