using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using System;
using SmartLocalization;

/// <summary>
/// Shop row for a pack bought through the platform store rather than with coins.
/// </summary>
public class PackUI : CustomizationUI
{
	public Text title;
	public Text description;

	private Pack pack;
	public void Setup(Pack pack)
	{
		this.pack = pack;
		
		title.text = LanguageManager.Instance.GetTextValue(pack.name);
		description.text = LanguageManager.Instance.GetTextValue(pack.description);
		this.icon.sprite = pack.icon;

        // The store price for purchaseCode is shown here.
        price.text = Singleton<PlatformManager>.instance.GetPriceFor(pack.purchaseCode);
    }

    public override void CompletePurchase()
    {
        // The pack is marked purchased before its pack-specific grants below.
        pack.Purchase();

        // Case labels must match pack.name exactly. Any other name gets no extra grant beyond
        // Purchase.
        switch(pack.name)
        {
            /// One Time Purchase Packs
            case "Starter pack":
                // select a Mount and give the player 2 skins
                Mount mount = Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).GetMount(Singleton<GlobalInformation>.instance.SelectedMount[Singleton<GlobalInformation>.instance.SelectedCharacter]);
                // Grants two random unpurchased skins from the selected character's selected
                // mount.
                mount.GetRandomUnpurchased().Purchase();
                mount.GetRandomUnpurchased().Purchase();
                // give the player 500 coins
                Singleton<GlobalInformation>.instance.SilverCoins += 500;

                // if there are not enought skins left to buy
                if(mount.GetUnpurchasedSkins().Count < 2)
                    this.buyButton.gameObject.SetActive(false); // deactivate  the buy button

                break;

            /// Repeat Purchase Pass
            case "Event Tournament Pass pack":
                // This pass only logs here. Its effect comes from Purchase alone.
                Debug.Log("EventPass +3 ");
                break;

            /// One Time Purchase Packs
            case "Kart pack":
                // unlock all mounts
                Character Kartinfo = Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter);
                // Marks every mount of the selected character purchased.
                for (int i = 0; i < Kartinfo.mounts.Count; ++i)
                    Kartinfo.mounts[i].Purchase();

                break;

            /// One Time Purchase Packs
            case "Colour Skin pack":
                Character chInfo = Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter);

                // make a list of all of the availiable skins
                List<MountSkin> validSkins = new List<MountSkin>();
                // Only skins on mounts the player already owns are eligible.
                for (int i = 0; i < chInfo.mounts.Count; ++i)
                    if (chInfo.mounts[i].isPurchased)
                        for (int j = 0; j < chInfo.mounts[i].skins.Count; ++j)
                            // the skin is not already purchased
                            if (!chInfo.mounts[i].skins[j].isPurchased)
                                // add it to the list
                                validSkins.Add(chInfo.mounts[i].skins[j]);

                // assign 3 skins taken from the list to the player
                for(int i = 0; i < 3; ++i)
                {
                    // if it still has skins left to assign
                    if(validSkins.Count > 0)
                    {
                        // pick one randomly from the list
                        MountSkin skin = validSkins[UnityEngine.Random.Range(0, validSkins.Count)];
                        skin.Purchase();
                        // Removing the skin stops the same one being picked twice. With fewer than
                        // three eligible skins, fewer are granted.
                        validSkins.Remove(skin);    // remove it from the list(the player can't buy the same skin twice)
                    }
                }

                break;
        }

        // cost is the inherited field, which UpdatePriceTotal sets to 0 for packs.
        Singleton<UnityAnalytics>.instance.PremiumItemPurchase(pack.name, cost, 0);
    }

	/// <summary>
	/// Updates the colour and price of the buy button.
	/// </summary>
	public override void UpdatePriceTotal()
	{
		// Packs are not paid in coins, so cost stays 0.
		cost = 0;
		// When not purchased, this replaces the store price written in Setup with the purchase
		// code.
		this.price.text = pack.isPurchased ? "Purchased" : pack.purchaseCode;

		// Owned one-time packs hide the buy button. Repeat packs keep it.
		if(pack.oneTimePurchase && pack.isPurchased)
		{
			this.buyButton.gameObject.SetActive(false);
		}

		// render special cases
		switch(pack.name)
		{
		/// One Time Purchase Packs
		case "Starter pack":
			// get the current selected mount
			Mount mount = Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).GetMount(Singleton<GlobalInformation>.instance.SelectedMount[Singleton<GlobalInformation>.instance.SelectedCharacter]);
			
			// if there aren't enought skins to give to the player
			if(mount.GetUnpurchasedSkins().Count < 2)
				// disable the button
				this.buyButton.gameObject.SetActive(false);
									
			// Hidden when the selected mount has fewer than two unpurchased skins. This is the
			// same threshold CompletePurchase checks.
			break;
		}
	}

	/// not used for packs
	public override void Use()
	{
		// Packs have no use action.
		Debug.Log("Shouldnt Happen");
	}

	public override void Buy()
	{
		OnScreenConsole.g.Write("Purchase Code: " + pack.purchaseCode);
        Debug.Log("Purchase Code: " + pack.purchaseCode);
        // CompletePurchase runs as the platform's callback once the purchase succeeds.
        Singleton<PlatformManager>.instance.Purchase(pack.purchaseCode, CompletePurchase);
    }
}
