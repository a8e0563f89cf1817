/*
 * Deactivates its GameObject at Start unless the globally selected game mode appears in gamemode.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableOnGameMode : MonoBehaviour {
    public List<GameMode> gamemode;

    private void Start() {
        if (!gamemode.Contains(Singleton<GlobalInformation>.instance.SelectedGameMode)) {
            gameObject.SetActive(false);
        }
    }
}
