/*
 * Starts the race at once in single player. In multiplayer, Update polls the network manager until
 * it allows the start, then runs the intro countdown and disables itself.
 */
using UnityEngine;

public class StartGameManager : MonoBehaviour
{
    bool raceStarted = false;

    public GameObject waitingOpponents;

    void Start()
    {
        if (GlobalInformation.instance.SinglePlayer)
            StartRace();
    }

    void Update()
    {
        if (!raceStarted && PhNetworkManager.instance.CanGo())
            StartRace(); 
    }

    private void StartRace()
    {
        waitingOpponents.SetActive(false);
        IntroGameManager.instance.introScreen.SetActive(true);
        IntroGameManager.instance.StartCounter();
        JoyStick.instance.StartCounter();
        EndOfGameManager.instance.ingameUI.SetActive(true);
        raceStarted = true;
        // Setting raceStarted and disabling the component stop Update from starting the race a
        // second time.
        enabled = false;
    }
}
