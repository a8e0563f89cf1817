/*
 * Runs the end-of-race screen and settles the results. EndOfGame reads the finishing position or
 * time, marks campaign progress, pays a position bonus (possibly doubled), sets the result texts
 * and adds the race's coins to the saved total. It also chooses which buttons show. The button
 * handlers (NextLevel, Store, Reset, FacebookPost) then act on the state EndOfGame left behind:
 * nextLevel, firstTimeFinished and the campaign ids in GlobalInformation. LoadLevel is the shared
 * exit, and it sends multiplayer sessions to the main menu whatever nextLevel holds.
 */
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.UI;

public class EndOfGameManager : Singleton<EndOfGameManager>
{
	public GameObject endOfGameUI;
	public GameObject ingameUI;
	public Text position;

	public Text reward;
	public Text rewardTotal;

	public string nextLevel;
	public string postTournamentScene;
	public string storeScene;

	public bool matchEnded;
	public Button nextButton;
	public Button replayButton;
	public Button storeButton;

	public int rewardCoins;

	/// <summary>
	/// Race-time thresholds for Time Attack placing: a time at or under pos1 is first, under pos2
	/// second, under pos3 third, and anything slower is unplaced.
	/// </summary>
	public float pos1;
	public float pos2;
	public float pos3;

	/// <summary>
	/// Set only when this race finished a campaign node for the first time in the top three;
	/// NextLevel reads it to decide whether to record a zone completion.
	/// </summary>
	bool firstTimeFinished;

	/// <summary>
	/// Must run once, when the race ends, before any button handler, because those handlers depend
	/// on nextLevel and firstTimeFinished as set here. Positions are zero-based, so 0 is the winner
	/// and "&lt; 3" means the top three.
	/// </summary>
	public void EndOfGame()
	{
		matchEnded = true;
		ingameUI.SetActive(false);
		endOfGameUI.SetActive(true);

		GlobalInformation.instance.SetTimerFor(GameLogic.Instance.raceTime);

		// Looks up the campaign node being raced; a null node means this race came from a random
		// event rather than the campaign map.
		Node currentNode = GlobalInformation.instance.campainMap.GetArea(GlobalInformation.instance.campainAreaId).GetNode(GlobalInformation.instance.campainNodeId);

		Debug.Log("End of Game - Silver Coins: " + GameLogic.Instance.ThePlayer.SilverCoins);

		System.Text.StringBuilder textReward = new System.Text.StringBuilder();
		textReward.Append(
				string.Format(
					LanguageManager.Instance.GetTextValue("CoinsIngame"),
					GameLogic.Instance.ThePlayer.SilverCoins
				)
			);
		textReward.AppendLine();

        if (currentNode != null)
        {
            // A node becomes done only on a top-three finish, and only the first time, so
            // firstTimeFinished stays false on replays of a finished node.
            if (GlobalInformation.instance.LastRacePosition < 3 && !currentNode.isDone)
            {
                firstTimeFinished = true;
                currentNode.isDone = true;
            }
        }
        else
            RandomEventManager.instance.SetEventDone();

        // A top-three finish counts as a win in the single- or multiplayer tally and offers the
        // Next button; any lower place counts as a loss and hides it.
        if (GlobalInformation.instance.LastRacePosition < 3)
        {
            if (GlobalInformation.instance.SinglePlayer)
                GlobalInformation.instance.wins++;
            else
                GlobalInformation.instance.mpWins++;

            nextButton.gameObject.SetActive(true);
        }
        else
        {
            if (GlobalInformation.instance.SinglePlayer)
                GlobalInformation.instance.losses++;
            else
                GlobalInformation.instance.mpLosses++;

            nextButton.gameObject.SetActive(false);

        }

		if (GlobalInformation.instance.LastRacePosition == 0)
		{
			MusicController.instance.WinAudio();
            PlatformManager.instance.AskForRate();	
		}
		else
			MusicController.instance.LossAudio();

		// The bonus scales with place: full bonusReward for first, then 70%, 50% and 30%, rounded
		// down. For example, a bonusReward of 25 gives 25, 17, 12 and 7. Time Attack pays no
		// bonus.
		int bonus = 0;

		if (GlobalInformation.instance.SelectedGameMode != GameMode.TimeAttack)
		{
			if (GlobalInformation.instance.LastRacePosition == 0)
			{
				bonus = GlobalInformation.instance.bonusReward;
				AchievmentManager.instance.AddAchievment(AchievmentType.Win, GlobalInformation.instance.SelectedGameMode);
			}
			else if (GlobalInformation.instance.LastRacePosition == 1)
			{
				bonus = Mathf.FloorToInt(GlobalInformation.instance.bonusReward * .7f);
				AchievmentManager.instance.AddAchievment(AchievmentType.Loss, GlobalInformation.instance.SelectedGameMode);
				AchievmentManager.instance.AddAchievment(AchievmentType.Position, 2);
			}
			else if (GlobalInformation.instance.LastRacePosition == 2)
			{
				bonus = Mathf.FloorToInt(GlobalInformation.instance.bonusReward * .5f);
				AchievmentManager.instance.AddAchievment(AchievmentType.Loss, GlobalInformation.instance.SelectedGameMode);
				AchievmentManager.instance.AddAchievment(AchievmentType.Position, 3);
			}
			else
			{
				AchievmentManager.instance.AddAchievment(AchievmentType.Loss, GlobalInformation.instance.SelectedGameMode);
				bonus = Mathf.FloorToInt(GlobalInformation.instance.bonusReward * .3f);
			}
		}


		textReward.Append(
				string.Format(
					LanguageManager.Instance.GetTextValue("CoinsBonus"),
					bonus
				)
			);

		GameLogic.Instance.ThePlayer.AddSilverCoins(bonus);
		// While the double-bonus period is still running, the race's coins, with the bonus
		// included, are added to themselves. For example, 40 race coins plus a 17 bonus make 57,
		// which is doubled to 114.
		if (GlobalInformation.instance.doublePerformanceBonusEndDate.CompareTo(DateTime.Now) > 0)
		{
			textReward.AppendLine();

			textReward.Append(
					string.Format(
						LanguageManager.Instance.GetTextValue("CoinsMultiplier"),
						GameLogic.Instance.ThePlayer.SilverCoins
					)
				);
			GameLogic.Instance.ThePlayer.AddSilverCoins(GameLogic.Instance.ThePlayer.SilverCoins);
		}

		AchievmentManager.instance.AddAchievment(AchievmentType.Participate, GlobalInformation.instance.SelectedGameMode);

		rewardTotal.text = 
			string.Format(
				LanguageManager.Instance.GetTextValue("CoinsTotal"),
				GameLogic.Instance.ThePlayer.SilverCoins
			);
		
		reward.text = textReward.ToString();

		// Time Attack places by raceTime against the thresholds, not by LastRacePosition.
		// UpdatePlacement gets 3 for first, 2 for second and 1 for third.
		if (GlobalInformation.instance.SelectedGameMode == GameMode.TimeAttack)
		{
			if (GameLogic.Instance.raceTime <= pos1)
			{
				position.text = LanguageManager.Instance.GetTextValue("PositionFirst");
				AchievmentManager.instance.AddAchievment(AchievmentType.Win, GlobalInformation.instance.SelectedGameMode);
				if (currentNode != null)
					currentNode.UpdatePlacement(3);
			}
			else if (GameLogic.Instance.raceTime <= pos2)
			{
				position.text = LanguageManager.Instance.GetTextValue("PositionSecond");
				AchievmentManager.instance.AddAchievment(AchievmentType.Loss, GlobalInformation.instance.SelectedGameMode);
				if (currentNode != null)
					currentNode.UpdatePlacement(2);
			}
			else if (GameLogic.Instance.raceTime <= pos3)
			{
				position.text = LanguageManager.Instance.GetTextValue("PositionThird");
				AchievmentManager.instance.AddAchievment(AchievmentType.Loss, GlobalInformation.instance.SelectedGameMode);
				if (currentNode != null)
					currentNode.UpdatePlacement(1);
			}
			else
			{
				position.text = LanguageManager.Instance.GetTextValue("Unlucky");
				AchievmentManager.instance.AddAchievment(AchievmentType.Loss, GlobalInformation.instance.SelectedGameMode);
			}
		}
		else
		{
			// The switch has cases only for places 0 to 5; any other value leaves the position
			// text as it was. Only the top three update the node's placement.
			switch (GlobalInformation.instance.LastRacePosition)
			{
                case 0:
                    position.text = LanguageManager.Instance.GetTextValue("PositionFirst");
                    if (currentNode != null)
                        currentNode.UpdatePlacement(3);
                    break;
                case 1:
                    position.text = LanguageManager.Instance.GetTextValue("PositionSecond");
                    if (currentNode != null)
                        currentNode.UpdatePlacement(2);
                    break;
                case 2:
                    position.text = LanguageManager.Instance.GetTextValue("PositionThird");
                    if (currentNode != null)
                        currentNode.UpdatePlacement(1);
                    break;
                case 3:
                    position.text = LanguageManager.Instance.GetTextValue("PositionFourth");
                    break;
                case 4:
                    position.text = LanguageManager.Instance.GetTextValue("PositionFifth");
                    break;
                case 5:
                    position.text = LanguageManager.Instance.GetTextValue("PositionSixth");
                    break;
			}

		}

        Debug.LogWarning("End of Game - Silver Coins to Add: " + GameLogic.Instance.ThePlayer.SilverCoins);
        // The race's final coin count, with bonus and doubling, is added to the persistent total
        // and saved here, so the Next, Store and Replay buttons do not pay again.
        GlobalInformation.instance.SilverCoins += GameLogic.Instance.ThePlayer.SilverCoins;
        GlobalInformation.instance.SaveMyValues();

		SetEndAnimations();

		// While tutorial 2 is unfinished, only Next is shown, and it leads to the store scene.
		if (!TutorialManager.instance.isTutorialDone(2))
		{
			nextButton.gameObject.SetActive(true);
            replayButton.gameObject.SetActive(false);
			storeButton.gameObject.SetActive(false);

			nextLevel = storeScene;
		}

        // This runs last, so in multiplayer it takes precedence over the tutorial settings above:
        // Replay and Next are hidden and nextLevel points at the store.
        if (!GlobalInformation.instance.SinglePlayer)
        {
            replayButton.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(false);
            nextLevel = storeScene;
        }

		AchievmentManager.instance.Save();
	}

	/// <summary>
	/// The first three racers in finishing order play the win animation and all the others play the
	/// loss animation.
	/// </summary>
	public void SetEndAnimations()
	{
		var racers = GameLogic.Instance.playersInPosition;

		for(int i = 0; i < racers.Count; i++)
		{
			if(i <= 2)
			{
				racers[i].animationController.PlayAnimation(AnimationCalls.Win);
				continue;
			}
			else
				racers[i].animationController.PlayAnimation(AnimationCalls.Loss);
		}
	}

	public void Store()
	{
		nextLevel = storeScene;

		LoadLevel();

		BackgroundMusic.instance.gameObject.SetActive(true);
	}

	/// <summary>
	/// Turns pause off if it is on, then reloads the current scene by name to replay the race.
	/// </summary>
	public void Reset()
	{
		if (GameLogic.Instance.IsPaused())
			GameLogic.Instance.PauseToggle();

		OnScreenConsole.g.Write("EndOfGameManager: Reset - " + Application.loadedLevelName);
        Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Moves to the next node in the current area, or to the map selection screen when the area has
	/// no next node. Before leaving it sets "ZoneComplete" to the next area's id, or to 100 when no
	/// next area exists, but only if this race first finished a node and that area's first node is
	/// not yet done.
	/// </summary>
	public void NextLevel()
	{
		Node nextNode = GlobalInformation.instance.campainMap.GetArea(GlobalInformation.instance.campainAreaId).GetNextNode(GlobalInformation.instance.campainNodeId);

		if (nextNode == null)
        {
            Area nextArea = GlobalInformation.instance.campainMap.GetArea(GlobalInformation.instance.campainAreaId + 1);

            if (nextArea != null)
            {
                Node tempNode = nextArea.GetNode(0);
                if (tempNode != null && !tempNode.isDone && firstTimeFinished)
                    PlayerPrefs.SetInt("ZoneComplete", nextArea.id);
            }
            else
            {
                if (firstTimeFinished)
                    PlayerPrefs.SetInt("ZoneComplete", 100);
            }
			nextLevel = "MapSelection";
        }
		else
		{
			// Copies the next node's id, mode, reward and track into the shared state so that the
			// loaded track starts as that node.
			GlobalInformation.instance.campainNodeId = nextNode.id;
			GlobalInformation.instance.SelectedGameMode = nextNode.mode;
			GlobalInformation.instance.bonusReward = nextNode.reward;
			nextLevel = nextNode.track;
		}

		// While tutorial 2 is unfinished, play goes back to map selection and the tutorial
		// advances to stage 2, whatever node came next.
		if (!TutorialManager.instance.isTutorialDone(2))
		{
			nextLevel = "MapSelection";
			TutorialManager.instance.SetStage(2);
		}

        GlobalInformation.instance.SaveMyValues();

		LoadLevel();
	}

	void LoadLevel()
	{
        // Multiplayer sessions always return to the main menu; nextLevel is used only in single
        // player.
        if (!StateTracker.g.flag_isMultiplayer)
        {
            OnScreenConsole.g.Write("EndOfGameManager: LoadLevel() - " + nextLevel);
            Application.LoadLevel(nextLevel);
        }
        else
        {
            OnScreenConsole.g.Write("EndOfGameManager: LoadLevel() - MainMenu");
            Application.LoadLevel("MainMenu");
        }
	}


	public void LoadALevel(string level)
	{


        OnScreenConsole.g.Write("EndOfGameManager: LoadALevel(string level) - " + level);
		Application.LoadLevel(level);
	}

    /// <summary>
    /// Posts a screenshot through the platform layer; GiveReward runs as the completion callback.
    /// </summary>
    public void FacebookPost()
    {
        PlatformManager.instance.PostNativeScreenshot(GiveReward);
    }

    /// <summary>
    /// Adds the fixed rewardCoins to the saved coin total and saves it.
    /// </summary>
    public void GiveReward()
    {
        Debug.LogWarning("Give Reward: " + rewardCoins);
        GlobalInformation.instance.SilverCoins += rewardCoins;
        GlobalInformation.instance.SaveMyValues();
    }
}
