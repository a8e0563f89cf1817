using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class SetConfirmPurchaseText : Singleton<SetConfirmPurchaseText> {
	public Text text;

	public void SetText() {
		text.text = string.Format(LanguageManager.Instance.GetTextValue("Price"), GetCost());
	}

	// the character whose info is shown is being bought when MenuLogic.SelectCharacter asked for it: not owned and affordable
	int GetCost() {
		MenuLogic menu = MenuLogic.Instance;
		if(menu.charInfo != null) {
			for(int i = 0; i < menu.characters.Count; ++i) {
				Character c = CustomizationManager.instance.GetCharacter(menu.characters[i].myID);
				if(!c.isPurchased && menu.HaveSilverToSpend(c.price) && menu.charInfo.text == LanguageManager.Instance.GetTextValue(menu.characters[i].charInfo))
					return c.price;
			}
		}
		return menu.toCallback.cost;
	}
}
