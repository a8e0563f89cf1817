// Every scene of the game, registered with the engine under the name Application.LoadLevel uses; and the app's products in the store.
using UnityEngine;

public static class Scenes {
	public static void RegisterAll() {
		EngineHost.RegisterScene("VTREE", MenuScenes.Vtree);
		EngineHost.RegisterScene(MenuScenes.DailyBonusScene, MenuScenes.DailyBonus);
		EngineHost.RegisterScene("MainMenu", MenuScenes.MainMenu);
		EngineHost.RegisterScene("MapSelection", MenuScenes.MapSelection);
		EngineHost.RegisterScene("IntLoadingLevel", MenuScenes.IntLoadingLevel);
		RaceScene.Register();
		GameData.ListProducts();
	}
}
