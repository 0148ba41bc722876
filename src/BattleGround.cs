using UnityEngine;
using LitJson;

/// <summary>
/// The battle screen (Battle/BattleGround): gets the battle it is asked for from the game server
/// (the boss fight just fought, a recorded battle at its url, a challenge of another player, or a
/// level of a map stage) and hands the result to its caller; opening raises the tutorial's
/// EnterBattleUI. Playing the battle out on screen is art, which is missing, so the screen closes
/// as soon as the result is in. Each reply holds Win (1 for a win) and ExtData, the battle's
/// outcome (Award, User), which is what the callback gets; it gets (false, null) when the request
/// fails.
/// </summary>
public class BattleGround : MonoBehaviour
{
    public delegate void BattleCallback(bool bWin, JsonData result);

    BattleCallback m_pfunCallback;

    void OnLoad(UISystem.LoadOperation op)
    {
        op.bInLoading = true;
        GuideSystem.Instance.OnEvent(GuideCondition.EnterBattleUI);
    }

    /// <summary>The boss fight just fought; its rewards pop up when the battle ends.</summary>
    public void StartBossBattle(BattleCallback callback)
    {
        m_pfunCallback = callback;
        HttpClient.Instance.Request("boss.php?do=GetFightData", null, OnGetBossBattle);
    }

    /// <summary>A recorded battle; the url is a path of the game server. The callback may be null.</summary>
    public void StartStageRecord(string url, BattleCallback callback)
    {
        m_pfunCallback = callback;
        HttpClient.Instance.Request(url, null, OnGetBattle);
    }

    /// <summary>A challenge of that player, fought by the server (bManual: the player plays the cards).</summary>
    public void StartFreeBattle(BattleCallback callback, string uid, bool bManual)
    {
        m_pfunCallback = callback;
        WWWForm form = new WWWForm();
        form.AddField("Competitor", uid);
        form.AddField("isManual", bManual ? 1 : 0);
        HttpClient.Instance.Request("arena.php?do=FreeFight", form, OnGetBattle);
    }

    /// <summary>A level (from 1) of a map stage; its rewards are the caller's to show.</summary>
    public void StartStageBattle(string stageID, int n32Level, BattleCallback callback)
    {
        m_pfunCallback = callback;
        WWWForm form = new WWWForm();
        form.AddField("MapStageDetailId", stageID);
        form.AddField("Level", n32Level);
        HttpClient.Instance.Request("mapstage.php?do=Battle", form, OnGetBattle);
    }

    void OnGetBossBattle(Response res)
    {
        if (res.Success)
        {
            JsonData award = res.Data["ExtData"]["Award"];
            BonusShow.AddBonus("HonorCoinsExp_" + award["Coins"].ToString() + "_" + award["Exp"].ToString() + "_" + award["Honor"].ToString());
            BonusShow.Show(null);
        }
        OnGetBattle(res);
    }

    void OnGetBattle(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        UISystem.Instance.Backward(gameObject);
        if (m_pfunCallback == null)
        {
            return;
        }
        if (!res.Success)
        {
            m_pfunCallback(false, null);
            return;
        }
        m_pfunCallback(res.Data["Win"].ToString() == "1", res.Data["ExtData"]);
    }
}
