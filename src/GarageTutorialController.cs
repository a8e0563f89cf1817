/*
 * Shows the garage hints once, when the stored tutorial stage is 3, then moves the stage to 4 so
 * they stay hidden afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageTutorialController : MonoBehaviour {

	public Text text1;
	//Monetization Panel
	public GameObject tutorialArrowPremium;
	public Text tutorialTextPremium;
	//Buy Coins Panel
	public GameObject tutorialArrowPacks;
	public Text tutorialTextPacks;
	//Coin Balance
	public GameObject tutorialArrowCoins;
	public Text tutorialTextCoins;
	//Content Boy
	public GameObject tutorialArrowContent;
	public Text tutorialTextContent;
	
	void Start () {
		if(!Singleton<TutorialManager>.instance.isTutorialDone(4))
		{
			text1.text = SmartLocalization.LanguageManager.Instance.GetTextValue ("TutorialGarageText1");
			text1.gameObject.SetActive (true);
			
			tutorialArrowCoins.SetActive (true);
			tutorialTextCoins.gameObject.SetActive (true);
			
			tutorialArrowContent.SetActive (true);
			tutorialTextContent.gameObject.SetActive (true);
			
			// The stage is saved at once, so reopening the garage at stage 4 skips this block.
			Singleton<TutorialManager>.instance.SetStage(4);
		}
	}

}
