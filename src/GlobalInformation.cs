/*
 * Keeps player-wide state in a singleton: options, coins, selections, bonus end dates, campaign
 * position and stats. The singleton loads itself from KartInformation.xml under
 * Application.persistentDataPath on Awake and writes back in SaveMyValues, which also saves
 * campainMap. Serialization goes through GlobalInformationSerialize, whose properties read and
 * write Singleton<GlobalInformation>.instance directly, so XmlSerializer reads that object's
 * fields when saving and writes into them while loading. A PlayerPrefs marker decides whether
 * stored single-player best times are kept or dropped. SetTimerFor records per-level best times,
 * and Start schedules reminder notifications.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System;

[System.Serializable]
public struct Options
{
	public bool sound;
	public bool music;
	public int difficulty;
	public bool vfx;
	
	public Options(bool Sound, bool Music, int Difficulty, bool VFX)
	{
		sound = Sound;
		music = Music;
		difficulty = Difficulty;
		vfx = VFX;
	}
}


public class GlobalInformation : Singleton<GlobalInformation>
{	
	/// <summary>
	/// Defaults until a file is loaded: sound, music and vfx on, difficulty 1.
	/// </summary>
	public Options TheOptions = new Options(true, true, 1, true);

	public int MaxPickUpSlots = 2;
	public int SilverCoins = 1000;
	public int LastRacePosition = 0;
	public int SelectedCharacter = 0;
    public GameMode SelectedGameMode;

    /// <summary>
    /// Fixed starting lane for the player in GameLogic, where -1 means a random lane.
    /// </summary>
    public int posID = -1;
    public bool SinglePlayer = true;

    /// <summary>
    /// A default DateTime is the earliest possible date, so a bonus counts as active only after a
    /// future end date is stored.
    /// </summary>
    public DateTime luckyCharmBonusEndDate = new DateTime();
    public DateTime doublePerformanceBonusEndDate = new DateTime();
    public int lastDayLoggedin = 0;
    public int lastMonthLoggedin = 0;
    public int consecutiveDays = 0;

    public Map campainMap;
    public int campainAreaId = 0;
    public int campainNodeId = 0;
    public string[] SelectedMount = new string[] {"StandardMount", "StandardMount" , "StandardMount" , "StandardMount" , "StandardMount" , "StandardMount" };
    public string[] SelectedSkin = new string[] {"StandardSkin", "StandardSkin", "StandardSkin", "StandardSkin", "StandardSkin", "StandardSkin"};
    public string[] HonkSound = new string[] { "StandardHonk", "StandardHonk", "StandardHonk", "StandardHonk", "StandardHonk", "StandardHonk" };
    //SP stats
    public int bonusReward = 0;

    public int weaponsOffensiveLaunched = 0;
    public int weaponsOffensiveHit = 0;
    public int wins = 0;
    public int losses = 0;

    /// <summary>
    /// Entries pair a level name with its best time. mpBestTimes holds the same for multiplayer.
    /// </summary>
    public List<StringFloatElement> bestTimes;

    //MP Stats
    public int mpWeaponsOffensiveLaunched = 0;
    public int mpWeaponsOffensiveHit = 0;
    public int mpWins = 0;
    public int mpLosses = 0;

    public List<StringFloatElement> mpBestTimes;

    /// <summary>
    /// Returns true when thisTime becomes the level's record. With 62.5 stored, 60.1 replaces it
    /// and saves, while 62.5 or 63 returns false. A level with no entry gets one and returns true,
    /// but that entry reaches disk only on a later SaveMyValues.
    /// </summary>
    public bool SetTimerFor(float thisTime)
    {
        StringFloatElement elem = null;
        if (SinglePlayer)
        {
            // Keyed by the current scene name.
            elem = bestTimes.Find(p => p.key == Application.loadedLevelName);
        }
        else 
        {
            elem = mpBestTimes.Find(p => p.key == Application.loadedLevelName);
        }

        if (elem != null)
        {
            if (elem.value > thisTime)
            {
                elem.value = thisTime;
                SaveMyValues();
                return true;
            }
        }
        else
        {
            if (SinglePlayer)
            {
                bestTimes.Add(new StringFloatElement { key = Application.loadedLevelName, value = thisTime });
            }
            else
            {
                mpBestTimes.Add(new StringFloatElement { key = Application.loadedLevelName, value = thisTime }); 
            }
            return true;
        }

        return false;
    }

    public void Awake()
    {
        LoadMyValues();
    }

    public void SaveMyValues()
    {
        Debug.Log("SAVING GLOBAL INFO");
        // On the first save without the marker, the marker is set and single-player best times are
        // emptied before writing.
        if (!PlayerPrefs.HasKey("KartInformation_BestTimes_Leak_Cleaned"))
        {
            PlayerPrefs.SetString("KartInformation_BestTimes_Leak_Cleaned", "true");
            bestTimes.Clear();
        }
        // StreamWriter with only a path overwrites the file on each save.
        string filepath = Application.persistentDataPath + "/KartInformation.xml";

        StreamWriter writer = new StreamWriter(filepath);
        XmlSerializer x = new XmlSerializer(typeof(GlobalInformationSerialize));


        // Each assignment below goes through a proxy setter into
        // Singleton<GlobalInformation>.instance. The XML holds whatever every proxy getter returns
        // at Serialize time, so mp stats are written too.
        GlobalInformationSerialize toserialize = new GlobalInformationSerialize();

        toserialize.TheOptions_Serialize = TheOptions;
        toserialize.MaxPickUpSlots_Serialize = MaxPickUpSlots;
        toserialize.SilverCoins_Serialize = SilverCoins;
        toserialize.SelectedChar_Serialize = SelectedCharacter;
        toserialize.SelectedMount_Serialize = SelectedMount;
        toserialize.SelectedSkin_Serialize = SelectedSkin;
        toserialize.HonkSound_Serialize = HonkSound;
        toserialize.SinglePlayer_Serialize = SinglePlayer;
        //Boosts ending dates
        toserialize.luckyCharmBonusEndDate = luckyCharmBonusEndDate;
        toserialize.doublePerformanceBonusEndDate = doublePerformanceBonusEndDate;

        toserialize.lastDayLoggedin = lastDayLoggedin;
        toserialize.lastMonthLoggedin = lastMonthLoggedin;
        toserialize.consecutiveDays = consecutiveDays;

        toserialize.campainAreaId = campainAreaId;
        toserialize.campainNodeId = campainNodeId;

        toserialize.weaponsOffensiveLaunched = weaponsOffensiveLaunched;
        toserialize.weaponsOffensiveHit = weaponsOffensiveHit;
        toserialize.wins = wins;
        toserialize.losses = losses;

        toserialize.bestTimes = bestTimes;

        toserialize.bonusReward = bonusReward;
        toserialize.SelectedGameMode = this.SelectedGameMode;
        // An exception from Serialize skips the rest of the method, campainMap.Save included.
        x.Serialize(writer, toserialize);
        writer.Close();
        campainMap.Save();
        
   }
	
	public void LoadMyValues()
    {
        Debug.Log("LOADING GLOBAL INFO");
		string filepath = Application.persistentDataPath +  "/KartInformation.xml";

        // The marker is set so later saves keep best times. Defaults stay, and campainMap.Load is
        // skipped as well.
        if (!File.Exists(filepath))
        {   // A new player has no best times to clean
            PlayerPrefs.SetString("KartInformation_BestTimes_Leak_Cleaned", "true");
            return;
        }

        // Deserializing writes through the proxy into this singleton's lists, so they are emptied
        // first once the marker exists.
        if (PlayerPrefs.HasKey("KartInformation_BestTimes_Leak_Cleaned"))
        {
            bestTimes.Clear();
            mpBestTimes.Clear();
        }

        TextReader reader = new StreamReader(filepath);
        XmlSerializer x = new XmlSerializer(typeof(GlobalInformationSerialize));

        GlobalInformationSerialize toDeserialize;
        try
        {
            toDeserialize = (GlobalInformationSerialize)x.Deserialize(reader);
        }
        catch (Exception e)
        {
            // On a parse error the copy step is skipped. Values the proxy setters had already
            // stored before the error remain.
            Debug.LogError(e.Message);
            toDeserialize = null;
        }

        bool hasToSave = false;

        if (toDeserialize != null)
        {
            // These copies read back values that Deserialize already stored through the proxy
            // setters.
            TheOptions = toDeserialize.TheOptions_Serialize;
            MaxPickUpSlots = toDeserialize.MaxPickUpSlots_Serialize;
            SilverCoins = toDeserialize.SilverCoins_Serialize;
            SinglePlayer = toDeserialize.SinglePlayer_Serialize;
            SelectedCharacter = toDeserialize.SelectedChar_Serialize;
            SelectedMount = toDeserialize.SelectedMount_Serialize;
            SelectedSkin = toDeserialize.SelectedSkin_Serialize;
            HonkSound = toDeserialize.HonkSound_Serialize;

            lastMonthLoggedin = toDeserialize.lastMonthLoggedin;
            lastDayLoggedin = toDeserialize.lastDayLoggedin;
            consecutiveDays = toDeserialize.consecutiveDays;

            //Boosts ending dates
            luckyCharmBonusEndDate = toDeserialize.luckyCharmBonusEndDate;
            doublePerformanceBonusEndDate = toDeserialize.doublePerformanceBonusEndDate;

            campainAreaId = toDeserialize.campainAreaId;
            campainNodeId = toDeserialize.campainNodeId;

            bonusReward = toDeserialize.bonusReward;

            weaponsOffensiveLaunched = toDeserialize.weaponsOffensiveLaunched;
            weaponsOffensiveHit = toDeserialize.weaponsOffensiveHit;
            wins = toDeserialize.wins;
            losses = toDeserialize.losses;
            // Without the marker, the loaded best times are not copied here and a save is queued.
            // That save sets the marker and empties bestTimes.
            if (PlayerPrefs.HasKey("KartInformation_BestTimes_Leak_Cleaned"))
            {
                bestTimes = toDeserialize.bestTimes;
            }
            else 
            {
                hasToSave = true;
            }
            SelectedGameMode = toDeserialize.SelectedGameMode;
		}
        reader.Close();

        // Runs even when parsing failed.
        campainMap.Load();
        // Runs after the campaign map has loaded, since SaveMyValues also calls campainMap.Save.
        if(hasToSave)
            SaveMyValues();
	}

    private void Start()
    {
        // Cleared first so reminders from earlier launches are replaced, not stacked.
        Singleton<PlatformManager>.instance.CancelAllLocalNotification();
        //if not playing for more than 4 days notify
        Character character = Singleton<CustomizationManager>.instance.GetCharacter(SelectedCharacter);
        if (character != null)
        {
            // 60 * 60 * 24 is one day in seconds, so these fire after four and seven days.
            Singleton<PlatformManager>.instance.SetLocalNotification(60 * 60 * 24 * 4, true, string.Format("Hey! {0} is itching for a race.", character.name));
            Singleton<PlatformManager>.instance.SetLocalNotification(60 * 60 * 24 * 7, true, "Hey! Let’s take the kart out for a drive.");
        }
    }
}


/// <summary>
/// Holds no data of its own. Every property forwards to
/// Singleton&lt;GlobalInformation&gt;.instance, so XmlSerializer works on the live singleton.
/// </summary>
[System.Serializable]
public class GlobalInformationSerialize
{
	public Options TheOptions_Serialize { get { return Singleton<GlobalInformation>.instance.TheOptions;} set { Singleton<GlobalInformation>.instance.TheOptions = value;}}
	public int SilverCoins_Serialize { get { return Singleton<GlobalInformation>.instance.SilverCoins;} set { Singleton<GlobalInformation>.instance.SilverCoins = value;}}

    public bool SinglePlayer_Serialize  { get { return Singleton<GlobalInformation>.instance.SinglePlayer;} set { Singleton<GlobalInformation>.instance.SinglePlayer = value;}}
    public int SelectedChar_Serialize { get { return Singleton<GlobalInformation>.instance.SelectedCharacter; } set { Singleton<GlobalInformation>.instance.SelectedCharacter = value; } }
    public string[] SelectedMount_Serialize { get { return Singleton<GlobalInformation>.instance.SelectedMount; } set { Singleton<GlobalInformation>.instance.SelectedMount = value; } }
    public string[] SelectedSkin_Serialize { get { return Singleton<GlobalInformation>.instance.SelectedSkin; } set { Singleton<GlobalInformation>.instance.SelectedSkin = value; } }
    public string[] HonkSound_Serialize { get { return Singleton<GlobalInformation>.instance.HonkSound; } set { Singleton<GlobalInformation>.instance.HonkSound = value; } }
	public int MaxPickUpSlots_Serialize { get { return Singleton<GlobalInformation>.instance.MaxPickUpSlots;} set { Singleton<GlobalInformation>.instance.MaxPickUpSlots = value;}}

    public DateTime luckyCharmBonusEndDate { get { return Singleton<GlobalInformation>.instance.luckyCharmBonusEndDate; } set { Singleton<GlobalInformation>.instance.luckyCharmBonusEndDate = value;} }
    public DateTime doublePerformanceBonusEndDate { get { return Singleton<GlobalInformation>.instance.doublePerformanceBonusEndDate; } set { Singleton<GlobalInformation>.instance.doublePerformanceBonusEndDate = value;} }
    public int lastDayLoggedin { get { return Singleton<GlobalInformation>.instance.lastDayLoggedin; } set { Singleton<GlobalInformation>.instance.lastDayLoggedin = value; } }
    public int lastMonthLoggedin { get { return Singleton<GlobalInformation>.instance.lastMonthLoggedin; } set { Singleton<GlobalInformation>.instance.lastMonthLoggedin = value; } }
    public int consecutiveDays { get { return Singleton<GlobalInformation>.instance.consecutiveDays; } set { Singleton<GlobalInformation>.instance.consecutiveDays = value; } }

    public int campainAreaId { get { return Singleton<GlobalInformation>.instance.campainAreaId; } set { Singleton<GlobalInformation>.instance.campainAreaId = value; } }
    public int campainNodeId { get { return Singleton<GlobalInformation>.instance.campainNodeId; } set { Singleton<GlobalInformation>.instance.campainNodeId = value; } }
    public int bonusReward { get { return Singleton<GlobalInformation>.instance.bonusReward; } set { Singleton<GlobalInformation>.instance.bonusReward = value; } }

    public int weaponsOffensiveLaunched { get { return Singleton<GlobalInformation>.instance.weaponsOffensiveLaunched; } set { Singleton<GlobalInformation>.instance.weaponsOffensiveLaunched = value; } }
    public int weaponsOffensiveHit { get { return Singleton<GlobalInformation>.instance.weaponsOffensiveHit; } set { Singleton<GlobalInformation>.instance.weaponsOffensiveHit = value; } }

    public int wins { get { return Singleton<GlobalInformation>.instance.wins; } set { Singleton<GlobalInformation>.instance.wins = value; } }
    public int losses { get { return Singleton<GlobalInformation>.instance.losses; } set { Singleton<GlobalInformation>.instance.losses = value; } }
    /// <summary>
    /// The list properties return the singleton's own list objects, which is why LoadMyValues
    /// empties them before deserializing.
    /// </summary>
    public List<StringFloatElement> bestTimes { get { return Singleton<GlobalInformation>.instance.bestTimes; } set { Singleton<GlobalInformation>.instance.bestTimes = value; } }

    public int mpWeaponsOffensiveLaunched { get { return Singleton<GlobalInformation>.instance.mpWeaponsOffensiveLaunched; } set { Singleton<GlobalInformation>.instance.mpWeaponsOffensiveLaunched = value; } }
    public int mpWeaponsOffensiveHit { get { return Singleton<GlobalInformation>.instance.mpWeaponsOffensiveHit; } set { Singleton<GlobalInformation>.instance.mpWeaponsOffensiveHit = value; } }
    public int mpWins { get { return Singleton<GlobalInformation>.instance.mpWins; } set { Singleton<GlobalInformation>.instance.mpWins = value; } }
    public int mpLosses { get { return Singleton<GlobalInformation>.instance.mpLosses; } set { Singleton<GlobalInformation>.instance.mpLosses = value; } }
    public List<StringFloatElement> mpBestTimes { get { return Singleton<GlobalInformation>.instance.mpBestTimes; } set { Singleton<GlobalInformation>.instance.mpBestTimes = value; } }

    public GameMode SelectedGameMode { get { return Singleton<GlobalInformation>.instance.SelectedGameMode; } set { Singleton<GlobalInformation>.instance.SelectedGameMode = value; } }
}
