/*
 * Builds one HonkUI row per honk of the selected character and stacks the rows in a centred
 * column. The container is then resized to fit and repositioned against its parent. Refresh fills
 * the rows from the current character's honks, and UpdateTexts refreshes each row's text.
 */
using UnityEngine;
using System.Collections.Generic;


public class SetUpHonks : Singleton<SetUpHonks>
{ 
    private const float PREFABHEIGHT = 70.7f;

    public GameObject HonkSkinUIPrefab;
    private List<Honk> honks;
	private List<HonkUI> honkUIs = new List<HonkUI>();

    void Awake()
    {
		honks = Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).honks;
        float count = 0.0f;
        // This is half the column height. For 4 honks it is 70.7*2 = 141.4, so the rows sit at
        // +141.4, +70.7, 0 and -70.7 from the prefab's own y.
        float yOff = PREFABHEIGHT * ((float)honks.Count / 2);
        for (int i = 0; i < honks.Count; i++)
        {
            GameObject g = (GameObject)Instantiate(HonkSkinUIPrefab);
            Vector3 pos = g.transform.position;
            pos.y += (-PREFABHEIGHT * count) + yOff;
            // The row is parented before localScale and localPosition are set, so both values are
            // applied relative to this container.
            g.transform.parent = transform;
            g.transform.localScale = new Vector3(1, 1, 1);
            g.transform.localPosition = pos;
            HonkUI ui = g.GetComponent<HonkUI>();
			honkUIs.Add (ui);
            count += 1.0f;
        }

        // set the height of the containing object
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, PREFABHEIGHT * count);
        Vector3 localPos = transform.localPosition;
        // For 4 rows and a parent 200 high, y = -282.8/2 + 100 = -41.4.
        localPos.y = (-PREFABHEIGHT * count) / 2 + transform.parent.GetComponent<RectTransform>().sizeDelta.y/2;
        transform.localPosition = localPos;
		
		Refresh ();
    }

	/// <summary>
	/// Row i is set up with honk i. The selected character's honk list must have at least as many
	/// entries as the rows built in Awake.
	/// </summary>
	public void Refresh()
	{
		honks = Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).honks;
        for (int i = 0; i < honkUIs.Count; i++)
        {
			honkUIs[i].Setup(honks[i]);
        }
		UpdateTexts();
	}

    public void UpdateTexts()
    {
        for (int i = 0; i < honkUIs.Count; i++)
        {
            honkUIs[i].UpdateText();
        }
    }
}
