/// <summary>
/// Reads per-level progress from the shared GLOBAL_SM.localGameInfo map, keyed by level. It answers
/// clear, star and unlock questions from that map. A null map counts as no progress: zero stars,
/// nothing cleared, and only level 1 playable.
/// </summary>
public class LocalGameMng : Singleton<LocalGameMng>
{
    public LocalGameMng()
    {
    }

    public int MaxClearLevel
    {
        get
        {
            if (game.define.GLOBAL_SM.localGameInfo == null)
            {
                return 0;
            }

            // Uses the entry count, not the keys: 3 stored levels give 2, and an empty but
            // non-null map gives -1.
            return game.define.GLOBAL_SM.localGameInfo.Count - 1;
        }
    }

    public int CurrentLevel => MaxClearLevel + 1;

    public int MaxLevel => c_xmlLoad.GetGameInfoCount();

    /// <summary>
    /// 별갯수를 가져온다.
    /// </summary>
    public int GetStarCount(int level)
    {
        if (game.define.GLOBAL_SM.localGameInfo == null)
        {
            return 0;
        }
        
        var starCount = 0;
        
        if (game.define.GLOBAL_SM.localGameInfo.TryGetValue(level, out var dict))
        {
            // A level entry without a "star" key leaves starCount at 0, the default TryGetValue
            // writes on a miss.
            dict.TryGetValue("star", out starCount);
        }

        return starCount;
    }

    public bool IsClear(int level)
    {
        if (game.define.GLOBAL_SM.localGameInfo == null)
        {
            return false;
        }
        
        return game.define.GLOBAL_SM.localGameInfo.ContainsKey(level);
    }
    
    //** 플레이 가능한 레벨
    public bool IsPossiblePlayLevel(int level)
    {
        return MaxClearLevel + 1 >= level; //데이터가 없으면 0에 1해서 1레벨만 오픈된다.
    }
}
