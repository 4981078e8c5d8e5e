// DataClass: the save tables and daily goals bundled to bytes from one save and restored into another.
using UnityEngine;
using Xunit;

public class SaveBundleTests
{
	[Fact]
	public void ABundleFromOneSaveRestoresItIntoAnother()
	{
		GameHost.StartTitle();
		DataManager data = DataManager.Instance;
		data._coin = 777;
		data.PlayerDefLv = 2;
		data.SetItemData(1, false);
		data.SetAchieveSuccess(0, true);
		data.SetUserAchieveProgress(E.ACHIEVEMANT.PLAYCOUNT, 5);
		AchievemantManager.Instance.CheckDailyAchieve(AchievemantManager.Instance._dailyAchieve[0]._achievetype, 2);
		// The DataClass is built after all the changes, so it captures the coins, levels, items,
		// achievement progress and daily goals set above.
		DataClass saved = new DataClass();
		byte[] bundle = DataClass.ToByteArray(saved);

		// A fresh start with no save folder must begin at 0 coins, which shows the bundle is the
		// only source of the restored values.
		GameHost.StartTitle();
		Assert.Equal(0, DataManager.Instance._coin);
		DataClass.FromByteArray(bundle).SaveDataToGLManager();
		// The game restarts from the same folder to read back what the bundle saved.
		GameHost.StartTitle(GameHost.SaveDir);

		data = DataManager.Instance;
		Assert.Equal(777, data._coin);
		Assert.Equal(2, data.PlayerDefLv);
		Assert.False(data.GetItemData(1));
		Assert.True(data.GetAchieveSuccess(0));
		Assert.Equal(5, data.GetUserAchieveProgress(E.ACHIEVEMANT.PLAYCOUNT));
		DataClass restored = new DataClass();
		// The daily draw and its progress carry over.
		Assert.Equal(saved.dailyRandomIndex, restored.dailyRandomIndex);
		Assert.Equal(saved.dailyValue, restored.dailyValue);
		// The first daily slot holds at least the 2 points added before the bundle was made.
		Assert.True(restored.dailyValue[0] >= 2);
	}
}
