/*
 * Shows map-screen tutorial hints by stored stage: texts 1 and 2 at stage 2, which then moves the
 * stage to 3, and text 3 at stage 3.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MapSelectionTutorialController : MonoBehaviour {

	public Text text1;
	public Image arrow1;
	public Image img1;

	public Text text2;
	public Image arrow2;
	public Image img2;

	public Text text3;
	public Image arrow3;
	public Image img3;

	void Start () {

		#region picture 1
		if(!Singleton<TutorialManager>.instance.isTutorialDone(4))
		{
			text3.text = LanguageManager.Instance.GetTextValue ("TutorialMapText3");
			text3.gameObject.SetActive(true);
			arrow3.gameObject.SetActive(true);
		}
		#endregion //picture 1

		#region picture 3
		// This check runs after the stage-4 block, so moving the stage to 3 here cannot also
		// reveal text 3 on the same visit.
		if(!Singleton<TutorialManager>.instance.isTutorialDone(3))
		{
			text1.text = LanguageManager.Instance.GetTextValue ("TutorialMapText1");
			text2.text = LanguageManager.Instance.GetTextValue ("TutorialMapText2");

			text1.gameObject.SetActive(true);
			arrow1.gameObject.SetActive(true);
			
			text2.gameObject.SetActive(true);
			arrow2.gameObject.SetActive(true);
			SetNextTutorial();
		}
		#endregion //picture 3

	}

	public void SetNextTutorial()
	{
		Singleton<TutorialManager>.instance.SetStage(3);
	}
}
