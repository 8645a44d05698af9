// The game's signed-in account: its user id, its heroes' summaries and the hero being played.
using System.Collections.Generic;
using IxdeZo.Data;
using UnityEngine;

public class User
{
    private static User me;

    /// <summary>The account on this device.</summary>
    public static User Me
    {
        get
        {
            if (me == null)
            {
                me = new User();
            }
            return me;
        }
    }

    /// <summary>The account id the server gave at login.</summary>
    public string UserId { get; set; }

    /// <summary>The account's heroes as the server's login reply lists them.</summary>
    public List<HeroBaseData> HeroBaseList { get; set; }

    /// <summary>The hero being played (after selectHero/createHero).</summary>
    public HeroInfo CurHero { get; private set; }

    public User()
    {
        HeroBaseList = new List<HeroBaseData>();
    }

    /// <summary>
    /// Plays a hero the server has just created: builds it from its HeroData row, points the
    /// class-based tables at its type and gives every manager a new hero's data, saved at once.
    /// </summary>
    public void CreateNewHero(HeroType type, string name, string uuid)
    {
        SetCurHero(type, name, uuid);
        LocalDataManager.Instance.OnNewDataCreated();
    }

    /// <summary>
    /// Plays an existing hero: builds it from its HeroData row with its name and id; its saved data
    /// is loaded after this (local or from the server's reply).
    /// </summary>
    public void SelectHero(HeroType type, string name, string uuid)
    {
        SetCurHero(type, name, uuid);
    }

    /// <summary>Hero slots open on the selection screen: one per hero made, plus a free one, at most four.</summary>
    public int GetUnlockedSlotNum()
    {
        return Mathf.Min(HeroBaseList.Count + 1, 4);
    }

    private void SetCurHero(HeroType type, string name, string uuid)
    {
        HeroData heroData = MonoSingleton<LocalData>.Instance.HeroDataList.Find(hd => hd.HeroType == type.ToString());
        CurHero = new HeroInfo(heroData);
        CurHero.UserHeroName = name;
        CurHero.HeroUUID = uuid;
        LocalDataManager.Instance.SetHeroBasedData(type);
    }
}
