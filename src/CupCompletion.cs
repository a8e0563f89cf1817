/*
 * Shows the cup-completion panel after a zone is finished, driven by the ZoneComplete PlayerPrefs
 * key. An absent key or -1 hides the panel; 100 shows the game-complete text and image; any other
 * value is looked up as an area whose id indexes images and localizationKeys.
 */
using UnityEngine;
using UnityEngine.UI;

public class CupCompletion : MonoBehaviour
{
	public Sprite[] images;
	public string[] localizationKeys;
	public string onGameCompleteText;
	public Sprite onGameCompleteImage;
	public Image nextCupImage;
	public Text nextCupText;
	public Text titleText;
	
	void Start()
	{
		if(PlayerPrefs.HasKey("ZoneComplete"))
		{
			int zone = PlayerPrefs.GetInt("ZoneComplete");
			if(zone != -1)
			{
				if(zone == 100)
				{
					titleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(onGameCompleteText);
					nextCupImage.sprite = onGameCompleteImage;
					// Deleting the key makes the panel appear only on the first load after
					// completion.
					PlayerPrefs.DeleteKey("ZoneComplete");
				}
				else
				{
					Area area = Singleton<GlobalInformation>.instance.campainMap.GetArea(zone);
					nextCupText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(localizationKeys[area.id]);
					nextCupImage.sprite = images[area.id];
					PlayerPrefs.DeleteKey("ZoneComplete");
				}
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
