/*
 * Drives the boss-battle screen: it loads the boss state from the server, shows HP, timers, weak
 * cards and kill-state markers, and runs the fight cycle. OnLoad swaps the shared material's
 * shader and requests the boss. NetRGetBoss fills the view, and on failure restores the shader and
 * leaves. A fight request starts polling GetStatus every m_fWaitTime seconds, up to six times.
 * Status 2 or OnFightEnd then fetches fight data, which either opens the battle scene or, in auto
 * mode, applies the result directly. OnBattleResult refreshes the boss and the user's coins and
 * experience, and Update sends the next auto fight when cooldown reaches zero.
 */
using System;
using System.Linq;
using UnityEngine;
using LitJson;

public class BossWar : MonoBehaviour {

    public FeebleCard m_BossFeebleCard;

    public UITexture m_texBossHeader;
    public UILabel m_labelBossName;
    #region boss击杀状态
    public UISprite m_spriteOver;
    public GameObject m_spriteOver1;
    public GameObject m_spriteOver2;
    public GameObject m_spriteOver3;
    #endregion
    public Transform m_haemalTrans;
    /// <summary>
    /// The health bar's x scale at full HP, captured in OnLoad before any setHp call scales it.
    /// </summary>
    float m_fHaemalLength;
    public TimeCountdown m_BossOverTime;//boss击杀剩余时间计时器
    public UILabel m_labelOverTime;//击杀时间
    public UILabel m_labelCDTime;//冷却时间
    public UILabel m_labelHP;//Boss生命值
    public UILabel m_labelMyHonor;//我的荣誉

    public FeebleCard[] m_FeebleCards;
    public TimeCountdown m_TimeCount;

    public GameObject m_ButtonAuto;
    public GameObject m_ButtonUnAuto;
    public GameObject m_ButtonGroup;
    public GameObject m_ButtonGroupGray;
    public GameObject m_ButtonShop;
    public GameObject m_ButtonShopGray;
    public GameObject m_ButtonFight;
    public GameObject m_ButtonFightGray;
    public GameObject m_ButtonRank;
    public GameObject m_ButtonRankGray;

    /// <summary>
    /// Counts the status polls in the current wait, and is reset whenever the wait ends.
    /// </summary>
    int m_n32LoopNum = 0;
    int m_n32FleeTime;

    int m_n32MaxHp;
    int m_n32MyHonor;
    /// <summary>
    /// Seconds between status polls; at six polls the wait lasts up to about 60 s.
    /// </summary>
    float m_fWaitTime = 10.0f;
    /// <summary>
    /// True from a successful Fight request until fight data is fetched, so the fetch happens once
    /// whether status 2 or OnFightEnd arrives first.
    /// </summary>
    bool m_bInWaiting;

    JsonData m_pobjRankAwards;
    JsonData m_pobjWinAward;
    JsonData m_pobjHonorAwards;

    /// <summary>
    /// Set only from the server's Auto flag on the first response after loading.
    /// </summary>
    bool _auto;
    /// <summary>
    /// Set in OnLoad so that the Auto flag is read once per opening; refreshes after battles do not
    /// show the Auto button again.
    /// </summary>
    bool _oneTimes = false;

    /// <summary>
    /// False while a fight request or its result is outstanding; Update checks it so that auto mode
    /// does not send a second fight.
    /// </summary>
    private bool _getFightDataOver = true;

    public Material m_Text;
    Shader n_AText;
    public Shader n_BText;

    void OnLoad(UISystem.LoadOperation op) {
        // The original shader is saved before it is replaced, so that every exit path can restore
        // it.
        n_AText = m_Text.shader;
        m_Text.shader = n_BText;
        hideOrShowGray(false);
        hideOrShow(true);
        m_ButtonAuto.gameObject.SetActive(false);
        m_ButtonUnAuto.gameObject.SetActive(false);
        // Captures the full bar length here, before NetRGetBoss calls setHp.
        m_fHaemalLength = m_haemalTrans.localScale.x;


        // Keeps the loading screen up until NetRGetBoss calls OnLoadOK.
        op.bInLoading = true;
        _oneTimes = true;
        NetSGetBoss();
    }

    void hideOrShowGray(bool show) {
           m_ButtonGroupGray.gameObject.SetActive(show);
           m_ButtonShopGray.gameObject.SetActive(show);
           m_ButtonFightGray.gameObject.SetActive(show);
           m_ButtonRankGray.gameObject.SetActive(show);
    }
    void hideOrShow(bool show)
    {
        m_ButtonGroup.gameObject.SetActive(show);
        m_ButtonShop.gameObject.SetActive(show);
        m_ButtonFight.gameObject.SetActive(show);
        m_ButtonRank.gameObject.SetActive(show);
    }
    #region 获得Boss
    public void NetSGetBoss() {
		HttpClient.Instance.Request("boss.php?do=GetBoss", null, NetRGetBoss);
	}

	void NetRGetBoss(Response ret) {
        // On any failure the shader is restored, loading ends and the layer closes, so nothing
        // below this point runs with missing data.
        if (ret.NetError || !ret.Success) {
            m_Text.shader = n_AText;
            UISystem.Instance.OnLoadOK(gameObject);
            UISystem.Instance.Backward(gameObject);
            return;
        }
        string bosscurHP = ret.Data["Boss"]["BossCurrentHp"].ToString();
        DebugLog.Log("=====" + ret.Data);
        m_pobjRankAwards = ret.Data["Boss"]["RankAwards"];
        m_pobjWinAward = ret.Data["Boss"]["WinAward"];
        m_pobjHonorAwards = ret.Data["Boss"]["HonorAwards"];
        m_labelMyHonor.text = ret.Data["MyHonor"].ToString();
        // Kept so it can be passed on to the ranking layer.
        m_n32MyHonor = int.Parse(ret.Data["MyHonor"].ToString());
        
        m_n32MaxHp = int.Parse(ret.Data["Boss"]["BossHp"].ToString());
        setHp(int.Parse(ret.Data["Boss"]["BossCurrentHp"].ToString()), m_n32MaxHp);

        // Auto is honored only on the first response; it shows the Auto button, which OnAuto later
        // swaps for UnAuto.
        if (_oneTimes && int.Parse(ret.Data["Auto"].ToString()) == 1) {
            _oneTimes = false;
            m_ButtonAuto.gameObject.SetActive(true);
            _auto = true;
        }


        // Both timers take server values as they are: the fight cooldown and the time left before
        // the boss flees.
        m_TimeCount.setTime(int.Parse(ret.Data["CanFightTime"].ToString()));
        m_n32FleeTime = int.Parse(ret.Data["BossFleeTime"].ToString());
        m_BossOverTime.setTime(m_n32FleeTime);

        #region boss死亡状态
        // A living boss shows the third kill-state object, and a boss at 0 HP or below shows the
        // first.
        if (int.Parse(ret.Data["Boss"]["BossCurrentHp"].ToString()) > 0)
        {
            if (int.Parse(ret.Data["Boss"]["BossCurrentHp"].ToString()) > 0)
            {
                m_spriteOver1.SetActive(false);
                m_spriteOver2.SetActive(false);
                m_spriteOver3.SetActive(true);
            }
            else
            {
                m_spriteOver1.SetActive(false);
                m_spriteOver2.SetActive(true);
                m_spriteOver3.SetActive(false);
            }
            
        }
        else
        {
            m_spriteOver1.SetActive(true);
            m_spriteOver2.SetActive(false);
            m_spriteOver3.SetActive(false);
        }
        #endregion
        // FeebleCardId is read by position, one entry per FeebleCard slot, at level 0; the boss
        // card itself uses level 10.
        for (int i = 0; i < m_FeebleCards.Length; ++i) {
            m_FeebleCards[i].SetCard(ret.Data["Boss"]["FeebleCardId"][i].ToString(), 0);
        }
        m_BossFeebleCard.SetCard(ret.Data["Boss"]["BossCardId"].ToString(), 10);
		
        UISystem.Instance.OnLoadOK(gameObject);
	}
    #endregion
	
    /// <summary>
    /// Example: a full length of 2.0 with 300 of 1000 HP gives a scale of 0.6. A current HP above
    /// the maximum is clamped to the full length. HP at 0 or below hides the bar and clears
    /// Info.Boss.
    /// </summary>
    void setHp(int curHp, int maxHp) {
        m_labelHP.text = curHp.ToString() + "/" + maxHp.ToString();
        Vector3 scale = m_haemalTrans.localScale;
        scale.x = m_fHaemalLength * curHp / maxHp;
        if (scale.x > m_fHaemalLength) {
            scale.x = m_fHaemalLength;
        }

        if (scale.x <= 0.0f) {
            UserData.Instance.Info.Boss = false;
            m_haemalTrans.gameObject.SetActive(false);
        } else {
            m_haemalTrans.localScale = scale;
            m_haemalTrans.gameObject.SetActive(true);
        }
    }

    #region FIGHT
    void NetSFight() {
		// Marks a fight as outstanding before the request, so Update cannot start another one
		// while it is in flight.
		_getFightDataOver = false;
        UISystem.Instance.ShowLoading(gameObject);
		HttpClient.Instance.Request("boss.php?do=Fight", null, NetRFight);
    }

    void NetRFight(Response ret) {
        // On success the cooldown is reset from the server, and polling starts fresh with the loop
        // count at zero.
        if (ret.Success) {
            m_TimeCount.setTime(int.Parse(ret.Data["CanFightTime"].ToString()));
            m_bInWaiting = true;
            m_n32LoopNum = 0;
            waitServerFight();
        } else {
			_getFightDataOver = true;
            UISystem.Instance.OnLoadOK(gameObject);
            // Error type "7" is only logged; every failure clears the outstanding flag and ends
            // loading.
            if (ret.ErrorType == "7") {
                DebugLog.Log("in wait");
            }
        }
    }

    /// <summary>
    /// Calls one to six each schedule a poll after m_fWaitTime; the seventh call ends loading and
    /// stops waiting.
    /// </summary>
    void waitServerFight() {
        ++m_n32LoopNum;
        if (m_n32LoopNum <= 6) {
            Invoke("NetSGetStatus", m_fWaitTime);
        } else {
            UISystem.Instance.OnLoadOK(gameObject);
            m_bInWaiting = false;
            m_n32LoopNum = 0;
        }
    }

    void NetSGetStatus() {
		HttpClient.Instance.Request("boss.php?do=GetStatus", null, NetRGetStatus);
    }

    /// <summary>
    /// Status 1 means the fight is still running, so the next poll is scheduled. Status 2 means it
    /// is done, and data is fetched if still waiting. Any other status stops polling. CancelInvoke
    /// drops any poll that is still pending.
    /// </summary>
    void NetRGetStatus(Response ret) {
        if (ret.Success) {
            int status = int.Parse(ret.Data["Status"].ToString());
            if (status == 1) {
                waitServerFight();
            } else if (status == 2) {
                if (m_bInWaiting) {
                    m_bInWaiting = false;
                    NetSGetFightData();
                }
                CancelInvoke("NetSGetStatus");
                m_n32LoopNum = 0;
            } else {
                CancelInvoke("NetSGetStatus");
                m_n32LoopNum = 0;
                UISystem.Instance.OnLoadOK(gameObject);
            }
        } else {
            // A failed status request ends loading without scheduling another poll.
            UISystem.Instance.OnLoadOK(gameObject);
        }
    }
    #endregion

    /// <summary>
    /// Takes the same path as status 2, so whichever arrives first fetches the data and the other
    /// finds m_bInWaiting false.
    /// </summary>
    void OnFightEnd() {
        if (m_bInWaiting) {
            m_bInWaiting = false;
            NetSGetFightData();
        }
        CancelInvoke("NetSGetStatus");
        m_n32LoopNum = 0;
    }

    /// <summary>
    /// The HP string is parsed as an int and scaled against the maximum stored from GetBoss.
    /// </summary>
    void OnBossHPChange(string str) {
        setHp(int.Parse(str), m_n32MaxHp);
    }

    #region FIGHT战斗结果
    /// <summary>
    /// The battle scene is shown unless the server enabled auto and auto fighting is switched on,
    /// meaning the Auto button is hidden; only then is the result fetched and applied without the
    /// scene.
    /// </summary>
    void NetSGetFightData() {
        if(!_auto){
            ShowBattle();
            return;
        }
        else{
            if(m_ButtonAuto.gameObject.activeSelf){
                ShowBattle();
                return;
            }
        }
		HttpClient.Instance.Request("boss.php?do=GetFightData", null, showBattleResult);
	}
	

	/// <summary>
	/// Example: coins 50, exp 20 and honor 5 build "HonorCoinsExp_50_20_5" for BonusShow, and
	/// ExtData then goes to OnBattleResult like a battle-scene result.
	/// </summary>
	void showBattleResult(Response ret) {
        if (ret.Success) {
            UISystem.Instance.OnLoadOK(gameObject);
            int coins = int.Parse(ret.Data["ExtData"]["Award"]["Coins"].ToString());
            int exp = int.Parse(ret.Data["ExtData"]["Award"]["Exp"].ToString());
            int honor = int.Parse(ret.Data["ExtData"]["Award"]["Honor"].ToString());
            string inputdata = "HonorCoinsExp_" + coins + "_" + exp + "_" + honor;
            BonusShow.AddBonus(inputdata);
            BonusShow.Show(null);

            // Win is 1 for a victory; any other value counts as a loss.
            bool bWin = int.Parse(ret.Data["Win"].ToString()) == 1 ? true : false;
            OnBattleResult(bWin, ret.Data["ExtData"]);
        }
    }



    /// <summary>
    /// Ends loading and opens the battle layer, which reports back through OnBattleResult.
    /// </summary>
    void ShowBattle() {
        UISystem.Instance.OnLoadOK(gameObject);
        UISystem.Instance.CreateLayer("Battle/BattleGround", (layer) => {
            BattleGround bg = layer.GetComponent<BattleGround>();
            bg.StartBossBattle(new BattleGround.BattleCallback(OnBattleResult));
        });
    }

    /// <summary>
    /// The flag is cleared and the boss refreshed before the null check, so even a result-less
    /// battle re-enables auto fights and updates the view.
    /// </summary>
    void OnBattleResult(bool bWin, JsonData result) {
		_getFightDataOver = true;
        UISystem.Instance.ShowLoading(gameObject);
        NetSGetBoss();
        if (result == null) {
            return;
        }

        // Coins are added to the user's total, whereas experience values below replace the stored
        // ones.
        if (result.Contains("Award") && result["Award"].Contains("Coins")) {
            UserData.Instance.Info.Coins += int.Parse(result["Award"]["Coins"].ToString());
        }

        if (result.Contains("User")) {
            UserData.Instance.Info.Exp = int.Parse(result["User"]["Exp"].ToString());
            UserData.Instance.Info.PrevExp = int.Parse(result["User"]["PrevExp"].ToString());
            // "MAX" marks the top level and is stored as -1.
            if (result["User"]["NextExp"].ToString() == "MAX") {
                UserData.Instance.Info.NextExp = -1;
            } else {
                UserData.Instance.Info.NextExp = int.Parse(result["User"]["NextExp"].ToString());
            }

            // A level change triggers a full user-info request instead of updating the level here.
            if (UserData.Instance.Info.Level != int.Parse(result["User"]["Level"].ToString())) {
                UserData.Instance.RequestUserInfo();
            }
        }
    }
    #endregion

    void OnFight() {
        NetSFight();
    }

    void OnRanking() {
        // Passes the honor and award tables saved from the last GetBoss response.
        UISystem.Instance.CreateLayer("BossWar/BossWarRanks", (layer) => {
            BossWarRanks bwr = layer.GetComponent<BossWarRanks>();
            bwr.Init(m_n32MyHonor, m_pobjRankAwards, m_pobjWinAward, m_pobjHonorAwards);
        });
    }

    void OnReturn() {
        // While auto fighting is on (UnAuto shown), leaving needs confirmation, and Back proceeds
        // only when the answer is 1.
        if (m_ButtonUnAuto.gameObject.activeSelf) {
            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox", (layer) => {
                Agree_Cancel_MsgBox ac = layer.GetComponent<Agree_Cancel_MsgBox>();
                ac.Init("BossLeftInfo");
                ac.SetCallback(Back);
            });

        }
        else
        {
            // The shader must be restored on every exit path, because the material is shared.
            m_Text.shader = n_AText;
            UISystem.Instance.Backward(gameObject);
        }
    }
    void Back(int r)
    {
        if(r==1)
        {
            m_Text.shader = n_AText;
            UISystem.Instance.Backward(gameObject);
        }
    }
    void OnStore() {
        UISystem.Instance.CreateLayer("Store/UIStore");
    }

    void OnCardGroup() {
        UISystem.Instance.CreateLayer("CardGroup/NewOneCardGroup");
    }

    void OnBuyTime() {
        // Sends the cooldown time still remaining with the buy request.
        UserData.Instance.RequestBuyTime(UserData.ECoolTimeType.BossTime, m_TimeCount.NowTime);
    }

    /// <summary>
    /// A successful purchase zeroes the cooldown, which in auto mode lets Update start a fight;
    /// error "7" clears Info.Boss.
    /// </summary>
    void OnBuyBossTime(Response ret) {
        if (ret.Success) {
            m_TimeCount.setTime(0);
        } else if (ret.ErrorType == "7") {
            Debug.LogError("ERROR");
            UserData.Instance.Info.Boss = false;
        }
    }

    /// <summary>
    /// Showing UnAuto is what turns on the auto loop in Update; the normal buttons are swapped for
    /// their gray versions.
    /// </summary>
    void OnAuto() {
        m_ButtonAuto.gameObject.SetActive(false);
        m_ButtonUnAuto.gameObject.SetActive(true);
        //Boss进入自动战斗，按钮隐藏
        hideOrShow(false);
        hideOrShowGray(true);
    }

    void OnUnAuto() {
        m_ButtonUnAuto.gameObject.SetActive(false);
        m_ButtonAuto.gameObject.SetActive(true);
        //显示按钮
        hideOrShow(true);
        hideOrShowGray(false);
    }

    /// <summary>
    /// Runs every frame: in auto mode it fires a fight when the cooldown reads zero and no earlier
    /// fight is outstanding.
    /// </summary>
    void Update() {
		if(m_ButtonUnAuto.gameObject.activeSelf){
			if(m_TimeCount.NowTime == 0 && _getFightDataOver){
				NetSFight();
			}
		}
    }
}
