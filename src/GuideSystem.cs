/*
 * Drives tutorials in which each Guide holds an ordered list of Steps, and game and UI code report
 * GuideCondition events to GuideSystem.OnEvent, which accepts them only after InitGuideData has
 * run. InitGuideData builds just the guides whose stored fresh step is below a per-guide
 * threshold, and each BuildGuide_N method appends that guide's steps in play order. On each event,
 * the guide at the head of the active queue advances its current step. A finished guide leaves
 * both the queue and the guide table, which is what IsGuideComplete tests. Idle guides that pass
 * their start checks are then queued by priority and activated. Steps show dialogs or award
 * popups, steer an IUIWrapper, and save progress through EditFresh and EditLostPoint requests.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class GuideSystem : Singleton<GuideSystem>
{
    /// <summary>
    /// Set at the end of InitGuideData and cleared by Clear. OnEvent drops every event while it is
    /// false, and InitGuideData returns early while it is true, so a second call rebuilds nothing
    /// until Clear runs.
    /// </summary>
    private bool m_bInit = false;
    /// <summary>
    /// Display names resolved from the language table in InitGuideData. The build methods copy them
    /// into each step's rightName or leftName when the step is built, so they must already be set
    /// when any BuildGuide_N runs.
    /// </summary>
    private string m_strNpc_Medis;
    private string m_strNpc_Wizard;
    private string m_strNpc_Wolf;

    /// <summary>
    /// Holds every guide that has been built and not yet finished, keyed by its id string. Presence
    /// here is the only meaning of "not complete". A guide is removed when it finishes, and ids
    /// that were never built count as complete.
    /// </summary>
    private Dictionary<string, Guide> m_objGuidesData = new Dictionary<string, Guide>();
    /// <summary>
    /// Guides that have been prepared or are running, in activation order. Only the head receives
    /// step events in OnEvent, and the head is activated before any guide behind it.
    /// </summary>
    private Queue<Guide> m_queActiveGuides = new Queue<Guide>();

    /// <summary>
    /// A guide counts as complete when its id is absent from the table. For example, if the stored
    /// fresh step for "1" is already 20, InitGuideData never adds guide 1, so guide 2, whose
    /// previous is "1", can start at once.
    /// </summary>
    public bool IsGuideComplete(string guideID)
    {
        return !m_objGuidesData.ContainsKey(guideID);
    }

    /// <summary>
    /// True from the moment a guide is queued as prepared until the queue empties, including the
    /// time it waits behind another guide.
    /// </summary>
    public bool InAnyGuide
    {
        get { return m_queActiveGuides.Count > 0; }
    }

    /// <summary>
    /// Reached from Guide.OnStepError after that guide has reset its own state. It sends the UI
    /// back to its root layer.
    /// </summary>
    public void OnGuideError()
    {
        UISystem.Instance.BacktoRoot();
    }

    /// <summary>
    /// Precondition: guide "1" must already be in the table, or the indexer throws
    /// KeyNotFoundException. Play order is list order, while n32Step is the number compared with
    /// the stored fresh step and with m_LogicFinish. Here n32Step runs 1–6, then 9, then 7 through
    /// 19, and the guide holds 20 steps.
    /// </summary>
    private void BuildGuide_1Data()
    {
        // Looks up the sign-award interface by its Unity clone name and destroys it if present.
        // The second Find repeats the lookup rather than reusing the first result.
        if (GameObject.Find("UserSignAwardInterface(Clone)") != null)
        {
            UnityEngine.Object.Destroy(GameObject.Find("UserSignAwardInterface(Clone)"));
        }
        // Read by KongtagentInfo to decide which tutorial tracking codes to send. It is cleared
        // there when the step with Guide/Battle_Card4_Dialog is passed.
        UserData.Instance.GuideBulid1Start = true;
        // Sends the tutorial-start event to the two analytics wrappers each time this guide is
        // built, which happens on every InitGuideData while the stored fresh step for "1" is below
        // 20.
        MixpanelControlInterface.Instance.SendEvent("110_Frame_TutorialStart");
        FlurryControlInterface.flurryTrackEvent("110_Frame_TutorialStart");
        int count = 1;
        Step step = new Step(m_objGuidesData["1"]);

        step.n32Step = count++;
        step.strId = ("战斗引导第一句");
        // Sex 1 picks the "f_0_0" portrait, and any other value picks "m_0_0". The nickname is
        // captured now, so a later name change is not reflected in an already built step.
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_0" : "m_0_0";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.EnterMainUI;
        // Matches the guide's own start condition. Activate passes the triggering EnterMainUI to
        // StepOver, so Step.Enter starts this step at once instead of leaving it waiting.
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("战斗引导第二句");
        step.rightPerson = "4_0";
        step.rightName = m_strNpc_Wizard;
        step.opDialog = ("Guide/White_Dialog");
        // With startCondition None, Step.Enter starts the step as soon as StepOver reaches it,
        // that is, right after the previous step stops.
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("战斗引导第2-5句");
        step.rightPerson = "4_0";
        step.rightName = m_strNpc_Wizard;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Map_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterMapUI;
        // Because n32LastPoint is not -1, Stop posts 4 as LostPoint to EditLostPoint when this
        // step ends. Later steps in this guide post 5, 6 and 7 the same way.
        step.n32LastPoint = 4;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("战斗引导第三句");
        step.rightPerson = "4_0";
        step.rightName = m_strNpc_Wizard;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("战斗引导第四句");
        step.rightPerson = "4_0";
        step.rightName = m_strNpc_Wizard;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        // count + 2 gives this step n32Step 9 without advancing count, so the next step is
        // numbered 7 and fightGuide1 is numbered 9 as well.
        step.n32Step = count + 2;
        step.strId = ("战斗引导第五句");
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_0" : "m_0_0";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["1"].AddStep(step);


        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickStage1_1");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterStageUI;
        step.n32LastPoint = 5;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Battle_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterBattleUI;
        step.n32LastPoint = 6;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide1");
        step.opDialog = ("Guide/Battle_Mid_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        // Pauses the wrapper on start but does not resume it on stop, so the battle UI stays
        // paused into fightGuide2, whose stop resumes it.
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide2");
        step.opDialog = ("Guide/Battle_Mid_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide3");
        step.opDialog = ("Guide/Battle_Card_Dialog");
        // This step does not start when StepOver reaches it: Enter returns None and the guide
        // waits on it until an AttackerCardEnterWait event arrives, which Step.OnEvent's inactive
        // branch uses to start it.
        step.startCondition = GuideCondition.AttackerCardEnterWait;
        step.finishCondition = GuideCondition.Tap;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide4");
        step.opDialog = ("Guide/Battle_Card_Dialog");
        step.startCondition = GuideCondition.AttackerCardWaitReady;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide5");
        step.opDialog = ("Guide/Battle_Card1_Dialog");
        step.startCondition = GuideCondition.None;
        // A finish condition other than Tap means the dialog alone does not move the guide on
        // unless it calls back. The step ends when ClickWaitingCard is reported.
        step.finishCondition = GuideCondition.ClickWaitingCard;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide6");
        step.opDialog = ("Guide/Battle_Card2_Dialog");
        step.startCondition = GuideCondition.CardManualEnterBattleArea;
        step.finishCondition = GuideCondition.ClickButtonManualBattle;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide7");
        step.opDialog = ("Guide/Battle_Card3_Dialog");
        step.startCondition = GuideCondition.AttackerCardPrepareFight;
        step.finishCondition = GuideCondition.Tap;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide8");
        step.opDialog = ("Guide/Battle_Card3_Dialog");
        step.startCondition = GuideCondition.DenfenderHPLost;
        step.finishCondition = GuideCondition.Tap;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide9");
        step.opDialog = ("Guide/Battle_Card3_Dialog");
        step.startCondition = GuideCondition.AttackerCardHPLost;
        step.finishCondition = GuideCondition.Tap;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Box");
        step.startCondition = GuideCondition.None;
        // The same condition that starts fightGuide4 is used here as a finish condition, so this
        // Box step ends when the attacker card is ready again.
        step.finishCondition = GuideCondition.AttackerCardWaitReady;
        m_objGuidesData["1"].AddStep(step);

        step = new Step(m_objGuidesData["1"]);
        step.n32Step = count++;
        step.strId = ("fightGuide10");
        step.opDialog = ("Guide/Battle_Card4_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickButtonAutoBattle;
        // The last step of guide 1. When it stops, StepOver runs past the end of the list and
        // calls OnFinish. No step here carries n32Step 21 (m_LogicFinish), so the fresh-step write
        // happens in OnFinish rather than in Step.OnEvent.
        step.n32LastPoint = 7;
        m_objGuidesData["1"].AddStep(step);
    }

    private void BuildGuide_2Data()
    {
        // Read by KongtagentInfo and by OnFinish. OnFinish clears it and sets GuideFinish when a
        // guide whose last step uses Guide/Battle_Dialog finishes, and this guide's last step
        // does.
        UserData.Instance.GuideBulid2Start = true;
        if (GameObject.Find("UserSignAwardInterface(Clone)") != null)
        {
            Object.Destroy(GameObject.Find("UserSignAwardInterface(Clone)"));
        }
        int count = 1;
        Step step = new Step(m_objGuidesData["2"]);

        step.n32Step = count++;
        step.strId = ("卡组引导第一句");
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_0" : "m_0_0";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.EnterMapUI;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["2"].AddStep(step);
        step = new Step(m_objGuidesData["2"]);
        // count + 7 numbers this step 9 while count stays 2, so the award step below becomes 2. As
        // a bEditPoint step, its finishing tap sends FreshStep "2_10" while the stored step is at
        // most 9. The ack queues any returned Cards as UserCard_ ids.
        step.n32Step = count + 7;
        step.strId = ("卡组引导第9-1句");
        step.rightPerson = "2_1";
        step.rightName = m_strNpc_Medis;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        step.bEditPoint = true;
        m_objGuidesData["2"].AddStep(step);
        step = new Step(m_objGuidesData["2"]);
        step.n32Step = count++;
        // With localAwards set, Start shows a BonusShow popup instead of a dialog and returns
        // early. {"Cards":3} adds bonus "Card_3", and queues "Card_3" only if the control queue is
        // empty, which it is not when the ack above has already queued ids.
        step.opDialog = null;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        step.localAwards = JsonMapper.ToObject("{\"Cards\":3}");
        m_objGuidesData["2"].AddStep(step);
        step = new Step(m_objGuidesData["2"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonCardGroup");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterCardRuneGroup;
        step.n32LastPoint = 8;
        m_objGuidesData["2"].AddStep(step);

        step = new Step(m_objGuidesData["2"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/CardSetting_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterSetCard;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        step.n32LastPoint = 9;
        m_objGuidesData["2"].AddStep(step);
        step = new Step(m_objGuidesData["2"]);
        step.n32Step = count++;
        step.opDialog = "Guide/Cards_Runes_Cancel_Dialog";
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickCard;
        // Start passes "EquipCard_31" to uiWrapper.Control before any dialog is created. This
        // requires the event that started the step to have carried a wrapper.
        step.controlParam = "EquipCard_31";
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["2"].AddStep(step);

        step = new Step(m_objGuidesData["2"]);
        step.n32Step = count++;
        step.opDialog = "Guide/Cards_Runes_Cancel_Dialog";
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickCard;
        // Consumes one id from the guide's control queue and passes it to uiWrapper.Control. Here
        // that is the first UserCard_ or Card_ entry queued by the award above.
        step.bControlUIWrapper = true;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["2"].AddStep(step);

        step = new Step(m_objGuidesData["2"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonSave");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterCardRuneGroup;
        step.n32LastPoint = 10;
        m_objGuidesData["2"].AddStep(step);

        step = new Step(m_objGuidesData["2"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Button_Back");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickButtonBack;
        m_objGuidesData["2"].AddStep(step);


        step = new Step(m_objGuidesData["2"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickStage1_2");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterStageUI;
        step.n32LastPoint = 11;
        m_objGuidesData["2"].AddStep(step);

        step = new Step(m_objGuidesData["2"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Battle_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterBattleUI;
        step.n32LastPoint = 12;
        // OnFinish checks that the last step's opDialog is Guide/Battle_Dialog to end the
        // GuideBulid2Start phase, so changing this dialog path changes that behaviour.
        m_objGuidesData["2"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "6" is in the table. Numbering is 1, 2, 3, then 5 after the skipped
    /// count, and 5 equals this guide's m_LogicFinish, so the last tap triggers the EditFresh
    /// write.
    /// </summary>
    private void BuildGuide_6Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["6"]);

        step.n32Step = count++;
        step.strId = "碎片引导第一句";
        step.rightPerson = "1_1";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.GetPiece;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["6"].AddStep(step);

        step = new Step(m_objGuidesData["6"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Piece1_Dialog1");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterExchangePieceUI;
        m_objGuidesData["6"].AddStep(step);

        step = new Step(m_objGuidesData["6"]);
        step.n32Step = count++;
        step.strId = ("碎片引导第二句");
        step.rightPerson = "1_1";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["6"].AddStep(step);

        // Skips number 4, so the next step is numbered 5 and matches m_LogicFinish 5 for this
        // guide.
        count++;

        step = new Step(m_objGuidesData["6"]);
        step.n32Step = count++;
        step.strId = ("碎片引导第三句");
        step.rightPerson = "1_1";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["6"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "3" is in the table. Numbering is 1–3, then 5 to 19 after the skip. Step
    /// 5 is the edit point, and step 18 matches m_LogicFinish 18, which writes "3_17" while the
    /// stored value is below 17.
    /// </summary>
    private void BuildGuide_3Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["3"]);

        step.n32Step = count++;
        step.strId = ("强化引导第一句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.EnterMainUI;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["3"].AddStep(step);


        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.strId = ("强化引导第二句");
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_0" : "m_0_0";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.strId = ("强化引导第三句");
        step.rightName = m_strNpc_Medis;
        step.rightPerson = "2_0";
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["3"].AddStep(step);

        count++;

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.strId = ("强化引导第四句");
        step.rightPerson = UserData.Instance.Info.Sex == 1 ? "f_0_0" : "m_0_0";
        step.rightName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        // As the edit point, its finishing tap sends FreshStep "3_6" while the stored step is at
        // most 5. The ack's Cards become UserCard_ ids in the control queue, which then keeps the
        // award step below from queuing its local ids.
        step.bEditPoint = true;
        m_objGuidesData["3"].AddStep(step);
        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = null;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        // Traced through Start: the bonuses are Card_9, Cards_62_4 and Coins_1000_0. If the
        // control queue is empty, it receives Card_9 followed by Card_62 four times, since "62_4"
        // splits into id 62 and count 4, making five ids.
        step.localAwards = JsonMapper.ToObject("{\"Cards\":\"9\",\"Card_Merger\":\"62_4\",\"Coins\":\"1000\"}");
        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Strength_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterStrengthRoom;
        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/StrengthCard_DialogEvolve");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterStrengthCard;
        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Strength_SelectTarget");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterSelectInterface;
        m_objGuidesData["3"].AddStep(step);

        // The first of five bControlUIWrapper ClickCard steps in this guide. Each one dequeues one
        // id, matching the five entries the local award queues.
        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Strength_SelectCard1_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickCard;
        step.bControlUIWrapper = true;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Button_Back");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterStrengthCard;

        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Strength_SelectMaterial_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterSelectInterface;
        m_objGuidesData["3"].AddStep(step);

        // These three card picks pause the wrapper on start without resuming, so the UI stays
        // paused until the fourth pick, which sets bResumeUIonFInish.
        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Strength_SelectCard1_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickCard;
        step.bControlUIWrapper = true;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Strength_SelectCard1_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickCard;
        step.bControlUIWrapper = true;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Strength_SelectCard1_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickCard;
        step.bControlUIWrapper = true;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Strength_SelectCard1_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickCard;
        step.bControlUIWrapper = true;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["3"].AddStep(step);

        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Button_Back");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterStrengthCard;
        m_objGuidesData["3"].AddStep(step);
        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Strength_Dialog");
        step.startCondition = GuideCondition.None;
        // Numbered 18, equal to m_LogicFinish. Its finish event sends FreshStep "3_17" and waits
        // for the reply instead of finishing, and InitGuideData stops building guide 3 once the
        // stored step reaches 17.
        step.finishCondition = GuideCondition.EnterStrengthResult;
        m_objGuidesData["3"].AddStep(step);
        step = new Step(m_objGuidesData["3"]);
        step.n32Step = count++;
        step.strId = "强化引导第五句";
        step.leftPerson = "2_0";
        step.leftName = m_strNpc_Medis;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["3"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "4" is in the table. Steps are numbered 1 to 14. Step 4 is the edit
    /// point, and step 9 equals m_LogicFinish, so its tap writes "4_13" while the stored step is
    /// below 13.
    /// </summary>
    private void BuildGuide_4Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["4"]);

        step.n32Step = count++;
        step.strId = ("符文引导第一句");
        step.rightPerson = "2_3";
        step.rightName = m_strNpc_Medis;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.EnterMainUI;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.strId = ("符文引导第二句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.strId = ("符文引导第三句");
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_0" : "m_0_0";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.strId = ("符文引导第四句");
        step.leftPerson = "1_0";
        step.leftName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        // Finishing this step sends FreshStep "4_5" while the stored step is at most 4. Runes
        // returned by the server are queued as UserRune_ ids for the ClickRune step below.
        step.bEditPoint = true;
        m_objGuidesData["4"].AddStep(step);
        step = new Step(m_objGuidesData["4"]);
        step.opDialog = (null);
        step.n32Step = count++;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        // {"Runes":11} shows bonus "Rune_11" and queues "Rune_11" only when the control queue is
        // still empty.
        step.localAwards = JsonMapper.ToObject("{\"Runes\":11}");
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonCardGroup");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterCardRuneGroup;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonSetRune");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterSetRune;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Cards_Runes_Cancel_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickRune;
        // Consumes the next queued id, either a UserRune_ entry from the ack or Rune_11 from the
        // local award, and passes it to uiWrapper.Control.
        step.bControlUIWrapper = true;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["4"].AddStep(step);

        // Numbered 9, equal to m_LogicFinish for guide 4, so its tap triggers the EditFresh write
        // of "4_13" before the guide can continue.
        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.strId = ("符文引导第六句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/NewRune_Detail_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickRune;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.strId = ("符文引导第七句");
        step.leftPerson = "1_0";
        step.leftName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/New_Dialog_ClickButtonCardGroup");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickTipTopDetail;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonSave");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterCardRuneGroup;
        m_objGuidesData["4"].AddStep(step);

        step = new Step(m_objGuidesData["4"]);
        step.n32Step = count++;
        step.strId = ("符文引导第五句");
        step.leftPerson = "1_0";
        step.leftName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["4"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "5" is in the table. Steps are numbered 1 to 19, and the last one
    /// matches m_LogicFinish 19. No step in this guide sets bResumeUIonFInish, so Stop never calls
    /// Resume for them.
    /// </summary>
    private void BuildGuide_5Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["5"]);

        step.n32Step = count++;
        step.strId = ("冥想引导第一句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.EnterMainUI;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第二句");
        step.leftPerson = "2_0";
        step.leftName = m_strNpc_Medis;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第三句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        // Step.OnEvent explicitly exempts guide "5" step 3 from the edit-point request, so this
        // flag sends nothing and the step stops on its tap.
        step.bEditPoint = true;

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第3-1句");
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_0" : "m_0_0";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.opDialog = null;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        // {"Coins":6000} only adds bonus "Coins_6000_0". Coins never add control-queue entries.
        step.localAwards = JsonMapper.ToObject("{\"Coins\":6000}");
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/ClickMuse_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterMuse;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第四句");
        step.rightPerson = "2_1";
        step.rightName = m_strNpc_Medis;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/ClickMuse2_Dialog");
        step.bPauseUIonStart = true;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.GetMuseResult;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第五句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.bPauseUIonStart = true;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第六句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.bPauseUIonStart = true;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第6-1句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.bPauseUIonStart = true;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第七句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.bPauseUIonStart = true;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第八句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.bPauseUIonStart = true;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/ClickMuse2_Dialog");
        step.startCondition = GuideCondition.None;
        step.bPauseUIonStart = true;
        step.finishCondition = GuideCondition.GetMuseResult;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第九句");
        step.rightPerson = "2_1";
        step.rightName = m_strNpc_Medis;
        step.opDialog = ("Guide/White_Dialog");
        step.bPauseUIonStart = true;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第9-1句");
        step.leftPerson = "1_0";
        step.leftName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.bPauseUIonStart = true;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);

        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/ClickMuseHandler1_Dialog");
        step.bPauseUIonStart = true;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickButtonMuseHandle;
        m_objGuidesData["5"].AddStep(step);


        // With no opDialog and no localAwards, Start creates no dialog and re-enables control. The
        // step ends only when ClickMuseHandleResult is reported.
        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickMuseHandleResult;
        step.bPauseUIonStart = true;

        m_objGuidesData["5"].AddStep(step);
        step = new Step(m_objGuidesData["5"]);
        step.n32Step = count++;
        step.strId = ("冥想引导第十句");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");

        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["5"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "7" is in the table. Numbering is 1–5, then 7 after the skip, matching
    /// m_LogicFinish 7. The guide has no start UI path, so Activate sends LoadMap "2" to the top
    /// layer instead.
    /// </summary>
    private void BuildGuide_7Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["7"]);

        step.n32Step = count++;
        step.strId = ("mazeGuide4");
        // Uses the "_1" portrait variants, "f_0_1" for Sex 1 and "m_0_1" otherwise, where the
        // earlier guides use "_0".
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_1" : "m_0_1";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.MazeStageUnlock;
        step.finishCondition = GuideCondition.Tap;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["7"].AddStep(step);

        step = new Step(m_objGuidesData["7"]);
        step.n32Step = count++;
        step.strId = ("mazeGuide5");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = true;
        m_objGuidesData["7"].AddStep(step);

        step = new Step(m_objGuidesData["7"]);
        step.n32Step = count++;
        step.strId = ("mazeGuide6");
        step.opDialog = ("Guide/ClickMazeButton_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterMaze;
        m_objGuidesData["7"].AddStep(step);

        step = new Step(m_objGuidesData["7"]);
        step.n32Step = count++;
        step.strId = ("mazeGuide7");
        step.opDialog = ("Guide/ClickMazeEntrance_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterMazeEntrance;
        m_objGuidesData["7"].AddStep(step);

        step = new Step(m_objGuidesData["7"]);
        step.n32Step = count++;
        step.strId = ("mazeGuide8");
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_1" : "m_0_1";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["7"].AddStep(step);

        //mazeGuide9
        count++;

        step = new Step(m_objGuidesData["7"]);
        step.n32Step = count++;
        step.strId = ("mazeGuide9");
        step.rightPerson = "2_0";
        step.rightName = m_strNpc_Medis;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["7"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "8" is in the table. Three steps, numbered 1 to 3. The first waits for
    /// MazeStairsExplore, the guide's own start condition, so activation on that event starts it at
    /// once.
    /// </summary>
    private void BuildGuide_8Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["8"]);

        step.n32Step = count++;
        step.strId = ("mazeGuide1");
        step.rightName = m_strNpc_Wolf;
        step.rightPerson = "1_0";
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.MazeStairsExplore;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["8"].AddStep(step);

        step = new Step(m_objGuidesData["8"]);
        step.n32Step = count++;
        step.strId = ("mazeGuide2");
        step.rightPerson = "2_2";
        step.rightName = m_strNpc_Medis;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["8"].AddStep(step);

        step = new Step(m_objGuidesData["8"]);
        step.n32Step = count++;
        step.strId = ("mazeGuide3");
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_1" : "m_0_1";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["8"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "9" is in the table. Nine steps, numbered 1 to 9, and the last matches
    /// m_LogicFinish 9.
    /// </summary>
    private void BuildGuide_9Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["9"]);

        step.n32Step = count++;
        step.strId = ("arenaGuide1");
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_1" : "m_0_1";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.EnterMainUI;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["9"].AddStep(step);

        step = new Step(m_objGuidesData["9"]);
        step.n32Step = count++;
        step.strId = ("arenaGuide2");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["9"].AddStep(step);

        step = new Step(m_objGuidesData["9"]);
        step.n32Step = count++;
        step.strId = ("arenaGuide3");
        step.leftPerson = UserData.Instance.Info.Sex == 1 ? "f_0_2" : "m_0_2";
        step.leftName = UserData.Instance.Info.NickName;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["9"].AddStep(step);

        step = new Step(m_objGuidesData["9"]);
        step.n32Step = count++;
        // The only step here that is not a Tap dialog. It holds the guide until EnterArena is
        // reported.
        step.opDialog = ("Guide/ClickArenaButton_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterArena;
        m_objGuidesData["9"].AddStep(step);

        step = new Step(m_objGuidesData["9"]);
        step.n32Step = count++;
        step.strId = ("arenaGuide5");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["9"].AddStep(step);

        step = new Step(m_objGuidesData["9"]);
        step.n32Step = count++;
        step.strId = ("arenaGuide6");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["9"].AddStep(step);

        step = new Step(m_objGuidesData["9"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/ClickRankButton_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterRankBattleInterface;
        m_objGuidesData["9"].AddStep(step);

        step = new Step(m_objGuidesData["9"]);
        step.n32Step = count++;
        step.strId = ("arenaGuide8");
        step.rightPerson = "1_0";
        step.rightName = m_strNpc_Wolf;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["9"].AddStep(step);

        step = new Step(m_objGuidesData["9"]);
        step.n32Step = count++;
        step.strId = ("arenaGuide9");
        step.rightPerson = "2_0";
        step.rightName = m_strNpc_Medis;
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["9"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "10" is in the table. It starts on LackOfCost, and step 4, which is
    /// m_LogicFinish, writes "10_4" before finishing.
    /// </summary>
    private void BuildGuide_10Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["10"]);

        step.n32Step = count++;
        step.strId = ("cost引导第一句");
        step.opDialog = ("Guide/Cost1_Dialog");
        step.startCondition = GuideCondition.LackOfCost;
        step.finishCondition = GuideCondition.Tap;
        // The pause set here holds through the next steps until the last one resumes.
        step.bPauseUIonStart = true;
        m_objGuidesData["10"].AddStep(step);

        step = new Step(m_objGuidesData["10"]);
        step.n32Step = count++;
        step.strId = ("cost引导第二句");
        step.opDialog = ("Guide/Cost2_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["10"].AddStep(step);

        step = new Step(m_objGuidesData["10"]);
        step.n32Step = count++;
        step.strId = ("cost引导第三句");
        step.opDialog = ("Guide/Cost2_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["10"].AddStep(step);

        step = new Step(m_objGuidesData["10"]);
        step.n32Step = count++;
        step.strId = ("cost引导第四句");
        step.opDialog = ("Guide/Cost3_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.Tap;
        step.bResumeUIonFInish = true;
        m_objGuidesData["10"].AddStep(step);
    }

    private void BuildGuide_11Data()
    {
        int count = 1;
        // Pairs with showNewGuideBuyCard, which broadcasts HideMainSceneCashSprite once this
        // guide's first step, strId guidesystem_BuyCard1, has been passed.
        UISystem.Instance.BroadcastMessage("ShowMainSceneCashSprite");
        // InitGuideData reads this flag to decide whether to build guide 14, and
        // showNewGuideBuyCard reads it as its gate. Setting it here lets guide 14 be built in the
        // same InitGuideData call.
        UserData.Instance.GuideBuild11Start = true;
        Step step = new Step(m_objGuidesData["11"]);
        step.n32Step = count++;
        step.strId = ("guidesystem_BuyCard1");
        step.rightName = m_strNpc_Medis;
        step.rightPerson = "2_0";
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.EnterMainUI;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["11"].AddStep(step);

        step = new Step(m_objGuidesData["11"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonShop");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterShop;
        m_objGuidesData["11"].AddStep(step);

        step = new Step(m_objGuidesData["11"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonShopCardBag");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickSelelctedShopBag;
        m_objGuidesData["11"].AddStep(step);

        step = new Step(m_objGuidesData["11"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonShop_BuyBtn");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickBuyBag;
        m_objGuidesData["11"].AddStep(step);

        step = new Step(m_objGuidesData["11"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonShopBuyOk");
        step.startCondition = GuideCondition.None;
        // The fifth step equals m_LogicFinish 5 under InitGuideData, so its finish writes "11_5".
        // Under guideDataNew, m_LogicFinish is 6, which no step matches, so OnFinish writes
        // instead.
        step.finishCondition = GuideCondition.CkickBuyOk;
        m_objGuidesData["11"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "12" is in the table. Step 4, the Save step, is special-cased in
    /// Step.OnEvent: it writes the guide's m_StepMax and finishes without waiting for the reply.
    /// </summary>
    private void BuildGuide_12Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["12"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonCardGroup");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterCardRuneGroup;
        m_objGuidesData["12"].AddStep(step);

        step = new Step(m_objGuidesData["12"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/CardSetting_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterSetCard;
        step.bPauseUIonStart = true;
        step.bResumeUIonFInish = false;
        m_objGuidesData["12"].AddStep(step);
        step = new Step(m_objGuidesData["12"]);
        step.n32Step = count++;
        step.opDialog = "Guide/Cards_Runes_Cancel_Dialog";
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickCard;
        m_objGuidesData["12"].AddStep(step);

        // Numbered 4. Step.OnEvent matches guide "12" with n32Step 4, so this step's
        // EnterCardRuneGroup ends it immediately while the EditFresh request is still in flight.
        step = new Step(m_objGuidesData["12"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonSave");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterCardRuneGroup;
        m_objGuidesData["12"].AddStep(step);

        step = new Step(m_objGuidesData["12"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Button_Back");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickButtonBack;
        m_objGuidesData["12"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "13" is in the table. The first step starts at once and finishes on
    /// EnterMapUI. StepOver then enters the second step with that same event, and its
    /// startCondition EnterMapUI starts it immediately.
    /// </summary>
    private void BuildGuide_13Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["13"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Map_Dialog");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.EnterMapUI;
        m_objGuidesData["13"].AddStep(step);

        step = new Step(m_objGuidesData["13"]);
        step.n32Step = count++;
        step.strId = ("ContineStage1_3");
        step.rightName = m_strNpc_Medis;
        step.rightPerson = "2_0";
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.EnterMapUI;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["13"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "14" is in the table. The first step waits for EnterCountineBuyCard, and
    /// the other two lead back to the main view through two click conditions.
    /// </summary>
    private void BuildGuide_14Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["14"]);
        step.n32Step = count++;
        step.strId = ("CountineBuyViewDialog1");
        step.rightName = m_strNpc_Medis;
        step.rightPerson = "2_0";
        step.opDialog = ("Guide/White_Dialog");
        step.startCondition = GuideCondition.EnterCountineBuyCard;
        step.finishCondition = GuideCondition.Tap;
        m_objGuidesData["14"].AddStep(step);

        step = new Step(m_objGuidesData["14"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonReturnToCardBagFromCountineBuyView");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickReturnToCardBagViewFromCountineBuyCard;
        m_objGuidesData["14"].AddStep(step);

        step = new Step(m_objGuidesData["14"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonReturnToMainFromCardBagView");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickReturnToMainViewFromCardBag;
        m_objGuidesData["14"].AddStep(step);
    }

    /// <summary>
    /// Precondition: guide "15" is in the table, which only guideDataNew adds. Both steps are
    /// click-driven dialogs numbered 1 and 2.
    /// </summary>
    public void BuildGuide_15Data()
    {
        int count = 1;
        Step step = new Step(m_objGuidesData["15"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonClickButtonTipInfo");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickButtonTipInfo;
        m_objGuidesData["15"].AddStep(step);

        step = new Step(m_objGuidesData["15"]);
        step.n32Step = count++;
        step.opDialog = ("Guide/Dialog_ClickButtonReturnToMainFromStageView");
        step.startCondition = GuideCondition.None;
        step.finishCondition = GuideCondition.ClickButtonReturnToMainFromStageView;
        m_objGuidesData["15"].AddStep(step);
    }

    /// <summary>
    /// Same test as InAnyGuide, inverted: true only while no guide is prepared or running.
    /// </summary>
    public bool IsShowActivityUI()
    {
        return m_queActiveGuides.Count == 0;
    }
    /// <summary>
    /// Builds the guide table once per Clear cycle. Each guide is added only while its stored fresh
    /// step is below a per-guide threshold, and its steps are built right after the Add because
    /// each BuildGuide_N indexes the table by that id.
    /// </summary>
    public void InitGuideData()
    {
        if (m_bInit) return;

        // Empties both collections and re-enables UI control, so a guide that was mid-run before
        // this call is dropped.
        Clear();

        // The three names are looked up before any guide is built, because the build methods copy
        // them into steps as plain strings.
        m_strNpc_Medis = LanguageSystem.Instance.IDTable.GetUIString("艾莎");
        m_strNpc_Wizard = LanguageSystem.Instance.IDTable.GetUIString("暴风将军");
        m_strNpc_Wolf = LanguageSystem.Instance.IDTable.GetUIString("乌尔夫");
        // A stored fresh step of 20 or more skips guide 1 entirely, which also makes
        // IsGuideComplete("1") true for any guide listing "1" as previous.
        if (UserData.Instance.Info.GetFreshStep("1") < 20)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = "1";
            guide.m_strPrevious = null;
            // m_n32Priority is both the queue order used by GuideComparer and a level gate:
            // Guide.OnEvent refuses to start while the user's Level is below it.
            guide.m_n32Priority = 1;
            guide.AddCondition(GuideCondition.EnterMainUI);
            guide.m_strStartUIPath = ("MainInterface/MainInterface");
            // m_LogicFinish is compared with a step's n32Step in Step.OnEvent. m_StepMax is the
            // value written as the stored fresh step on completion and the bound OnFinish checks
            // before writing.
            guide.m_LogicFinish = 21;
            guide.m_StepMax = 21;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_1Data();
        }

        if (UserData.Instance.Info.GetFreshStep("2") < 16)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = ("2");
            // Guide 2 cannot start until guide 1 is no longer in the table, that is, until it has
            // finished or was never built.
            guide.m_strPrevious = ("1");
            guide.m_n32Priority = 1;
            guide.AddCondition(GuideCondition.EnterMainUI);
            guide.AddCondition(GuideCondition.EnterMapUI);
            guide.m_strStartUIPath = ("MapStage/MapUI");
            guide.m_LogicFinish = 16;
            guide.m_StepMax = 17;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_2Data();

        }


        if (UserData.Instance.Info.GetFreshStep("3") < 17)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = ("3");
            guide.m_strPrevious = null;
            guide.m_n32Priority = 7;
            guide.AddCondition(GuideCondition.UserLevelUP);
            guide.AddCondition(GuideCondition.EnterMainUI);
            guide.m_strStartUIPath = ("MainInterface/MainInterface");
            // Step 18 of guide 3 triggers the write of 17. After that, the threshold check above
            // (below 17) keeps the guide from being rebuilt.
            guide.m_LogicFinish = 18;
            guide.m_StepMax = 17;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_3Data();
        }
        if (UserData.Instance.Info.GetFreshStep("4") < 9)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = "4";
            guide.m_strPrevious = null;
            guide.m_n32Priority = 6;
            guide.AddCondition(GuideCondition.UserLevelUP);
            guide.AddCondition(GuideCondition.EnterMainUI);
            guide.m_strStartUIPath = ("MainInterface/MainInterface");
            guide.m_LogicFinish = 9;
            guide.m_StepMax = 13;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_4Data();
        }
        if (UserData.Instance.Info.GetFreshStep("5") < 16)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = ("5");
            guide.m_strPrevious = null;
            guide.m_n32Priority = 21;
            guide.AddCondition(GuideCondition.UserLevelUP);
            guide.AddCondition(GuideCondition.EnterMainUI);
            guide.m_strStartUIPath = ("MainInterface/MainInterface");
            guide.m_LogicFinish = 19;
            guide.m_StepMax = 19;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_5Data();
        }

        // No start UI path is set, so Activate leaves the current UI as it is. The guide waits for
        // GetPiece and for guide 5 to be complete.
        if (UserData.Instance.Info.GetFreshStep("6") < 5)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = ("6");
            guide.m_strPrevious = ("5");
            guide.m_n32Priority = 21;
            guide.AddCondition(GuideCondition.GetPiece);
            guide.m_LogicFinish = 5;
            guide.m_StepMax = 5;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_6Data();
        }
        if (UserData.Instance.Info.GetFreshStep("7") < 7)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = ("7");
            guide.m_strPrevious = ("2");
            guide.m_n32Priority = 1;
            guide.AddCondition(GuideCondition.MazeStageUnlock);
            guide.m_LogicFinish = 7;
            guide.m_StepMax = 7;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_7Data();
        }
        if (UserData.Instance.Info.GetFreshStep("8") < 3)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = "8";
            guide.m_strPrevious = "7";
            guide.m_n32Priority = 1;
            guide.AddCondition(GuideCondition.MazeStairsExplore);
            guide.m_LogicFinish = 3;
            guide.m_StepMax = 3;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_8Data();
        }
        if (UserData.Instance.Info.GetFreshStep("9") < 9)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = "9";
            guide.m_strPrevious = null;
            guide.m_n32Priority = 11;
            guide.AddCondition(GuideCondition.UserLevelUP);
            guide.AddCondition(GuideCondition.EnterMainUI);
            guide.m_strStartUIPath = ("MainInterface/MainInterface");
            guide.m_LogicFinish = 9;
            guide.m_StepMax = 9;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_9Data();
        }

        if (UserData.Instance.Info.GetFreshStep("10") < 4)
        {
            Guide guide = new Guide();
            guide.m_strGuideID = "10";
            guide.m_strPrevious = ("2");
            guide.m_n32Priority = 1;
            guide.AddCondition(GuideCondition.LackOfCost);
            guide.m_LogicFinish = 4;
            guide.m_StepMax = 4;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_10Data();
        }

        // Guides 11 to 14 are considered only while Exp is between 280 and 340 inclusive. Outside
        // that range they are never built and therefore count as complete.
        if (UserData.Instance.Info.Exp >= 280 && UserData.Instance.Info.Exp <= 340)
        {

            // Guide 11 additionally needs at least 300 Cash. Building it sets GuideBuild11Start,
            // which the next check reads.
            if (UserData.Instance.Info.Cash >= 300 && UserData.Instance.Info.GetFreshStep("11") < 5)
            {
                {

                    Guide guide = new Guide();
                    guide.m_strGuideID = ("11");
                    guide.m_strPrevious = null;
                    guide.m_n32Priority = 2;
                    guide.AddCondition(GuideCondition.EnterMainUI);
                    guide.AddCondition(GuideCondition.ClickButtonReturnToMainFromStageView);
                    guide.m_strStartUIPath = ("MainInterface/MainInterface");
                    guide.m_LogicFinish = 5;
                    guide.m_StepMax = 5;

                    m_objGuidesData.Add(guide.m_strGuideID, guide);
                    BuildGuide_11Data();
                }
            }
            // GuideBuild11Start is either already set or was just set by BuildGuide_11Data above,
            // so guide 14 is built in the same call as guide 11.
            if (UserData.Instance.GuideBuild11Start && UserData.Instance.Info.GetFreshStep("14") < 3)
            {
                Guide guide = new Guide();
                guide.m_strGuideID = ("14");
                guide.m_strPrevious = null;
                guide.m_n32Priority = 2;
                guide.AddCondition(GuideCondition.EnterCountineBuyCard);
                guide.m_strStartUIPath = ("Store/UIStoreContinueBuy");
                guide.m_LogicFinish = 3;
                guide.m_StepMax = 3;

                m_objGuidesData.Add(guide.m_strGuideID, guide);
                BuildGuide_14Data();
            }
            if (UserData.Instance.Info.GetFreshStep("12") < 5)
            {
                Guide guide = new Guide();
                guide.m_strGuideID = "12";
                guide.m_strPrevious = "11";
                guide.m_n32Priority = 2;
                guide.AddCondition(GuideCondition.EnterMainUI);
                guide.m_strStartUIPath = ("MainInterface/MainInterface");
                guide.m_LogicFinish = 5;
                guide.m_StepMax = 5;

                m_objGuidesData.Add(guide.m_strGuideID, guide);
                BuildGuide_12Data();
            }
            // Built only while the stored fresh step for "13" is still 0 or below. Its
            // m_LogicFinish of 3 matches neither of its two steps, so OnFinish writes m_StepMax 2.
            if (UserData.Instance.Info.GetFreshStep("13") < 1)
            {
                Guide guide = new Guide();
                guide.m_strGuideID = "13";
                guide.m_strPrevious = "12";
                guide.m_n32Priority = 2;
                guide.AddCondition(GuideCondition.EnterMainUI);
                guide.AddCondition(GuideCondition.ClickButtonBack);
                guide.m_strStartUIPath = ("MainInterface/MainInterface");
                guide.m_LogicFinish = 3;
                guide.m_StepMax = 2;

                m_objGuidesData.Add(guide.m_strGuideID, guide);
                BuildGuide_13Data();
            }

        }
        // Set only after every Add and build, so OnEvent ignores events that arrive before the
        // table is complete.
        m_bInit = true;
    }

    /// <summary>
    /// Adds guides 15, 11, 14, 12 and 13 without fresh-step checks. Dictionary.Add throws on an
    /// existing key, so none of these ids may already be in the table. The method does not set
    /// m_bInit, so its guides only receive events after InitGuideData has run.
    /// </summary>
    public void guideDataNew()
    {
        {
            Guide guide = new Guide();
            guide.m_strGuideID = ("15");
            guide.m_strPrevious = null;
            guide.m_n32Priority = 2;
            guide.AddCondition(GuideCondition.FinishStage1_2);
            guide.m_strStartUIPath = ("MapStage/MapUI");
            guide.m_LogicFinish = 2;
            guide.m_StepMax = 2;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_15Data();
        }

        {
            Guide guide = new Guide();
            guide.m_strGuideID = "11";
            guide.m_strPrevious = null;
            guide.m_n32Priority = 2;
            guide.AddCondition(GuideCondition.EnterMainUI);
            guide.m_strStartUIPath = ("MainInterface/MainInterface");
            guide.m_LogicFinish = 6;
            // m_LogicFinish 6 matches none of guide 11's five steps, so the completion write comes
            // from OnFinish instead of Step.OnEvent.
            guide.m_StepMax = 5;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_11Data();
        }
        {
            Guide guide = new Guide();
            guide.m_strGuideID = ("14");
            guide.m_strPrevious = "11";
            guide.m_n32Priority = 2;
            guide.AddCondition(GuideCondition.EnterCountineBuyCard);
            guide.m_strStartUIPath = ("Store/UIStoreContinueBuy");
            // Here step 2 of guide 14 matches m_LogicFinish and writes "14_3". The InitGuideData
            // version uses 3, which makes the last step write instead.
            guide.m_LogicFinish = 2;
            guide.m_StepMax = 3;
            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_14Data();
        }
        {
            Guide guide = new Guide();
            guide.m_strGuideID = "12";
            guide.m_strPrevious = "11";
            guide.m_n32Priority = 2;
            guide.AddCondition(GuideCondition.EnterMainUI);
            guide.m_strStartUIPath = ("MainInterface/MainInterface");
            guide.m_LogicFinish = 5;
            guide.m_StepMax = 5;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_12Data();
        }
        {
            Guide guide = new Guide();
            guide.m_strGuideID = "13";
            guide.m_strPrevious = "12";
            guide.m_n32Priority = 2;
            guide.AddCondition(GuideCondition.EnterMainUI);
            guide.AddCondition(GuideCondition.ClickButtonBack);
            guide.m_strStartUIPath = ("MainInterface/MainInterface");
            guide.m_LogicFinish = 2;
            guide.m_StepMax = 2;

            m_objGuidesData.Add(guide.m_strGuideID, guide);
            BuildGuide_13Data();
        }
    }

    /// <summary>
    /// Resets to the uninitialised state. Steps that were running are not stopped here, so their
    /// dialogs and wrapper pauses are left as they were.
    /// </summary>
    public void Clear()
    {
        m_objGuidesData.Clear();
        m_queActiveGuides.Clear();
        UISystem.Instance.EnableControl(true);
        m_bInit = false;
    }

    /// <summary>
    /// Logs the response only when there was neither a network error nor a failure result.
    /// </summary>
    private void OnAckEditFresh(Response res)
    {
        if (res.NetError || !res.Success)
        {
            return;
        }
        DebugLog.Log("EditFresh " + res.Data.ToJson());
    }

    /// <summary>
    /// Event without a wrapper. Steps that pause, resume or control a wrapper do nothing to it when
    /// this overload starts them.
    /// </summary>
    public void OnEvent(GuideCondition condition)
    {
        OnEvent(condition, null);
    }
    /// <summary>
    /// One pass per reported condition: advance the running guide, queue newly eligible guides,
    /// then activate the queue head. A guide finished by this event is removed before the scan, so
    /// it cannot restart in the same pass.
    /// </summary>
    public void OnEvent(GuideCondition condition, IUIWrapper wrapper)
    {
        if (!m_bInit)
        {
            DebugLog.LogError("Error: Receive event when GuideSystem is not Inited");
            return;
        }
        if (m_objGuidesData.Count == 0)
        return;

        // Only the head guide gets the event here, so steps of guides queued behind it do not
        // advance.
        if (m_queActiveGuides.Count > 0)
        {
            Guide guide = m_queActiveGuides.Peek();
            if (guide.OnEvent(condition, wrapper) == Result.Finish)
            {
                // Re-enabling control undoes the EnableControl(false) from the last step's Stop.
                // Removing the id is what marks the guide complete for guides that name it as
                // previous.
                UISystem.Instance.EnableControl(true);
                m_queActiveGuides.Dequeue();
                m_objGuidesData.Remove(guide.m_strGuideID);
            }
        }
        // SortList is given GuideComparer, which ranks lower m_n32Priority first. For example,
        // guides 4 (priority 6) and 3 (priority 7), both eligible on EnterMainUI, are enqueued as
        // 4 then 3.
        SortList<Guide> pSortList = new SortList<Guide>(new GuideComparer());
        foreach (KeyValuePair<string, Guide> data in m_objGuidesData)
        {
            // Running or already queued guides are skipped, so one guide is never enqueued twice.
            if (data.Value.Active || data.Value.Prepared) continue;
            if (data.Value.OnEvent(condition, wrapper) == Result.Active)
            {
                pSortList.Add(data.Value);
            }
        }

        foreach (Guide pGuide in pSortList)
        {
            // Prepared keeps the guide out of later scans while it waits in the queue behind a
            // running guide.
            pGuide.Prepared = true;
            m_queActiveGuides.Enqueue(pGuide);
        }

        // Activates the head. If all of its steps finish during activation, Activate returns
        // Finish and the next guide is tried. The loop stops as soon as the head is Active, and a
        // running guide at the head stops it at once.
        while (m_queActiveGuides.Count > 0 && !m_queActiveGuides.Peek().Active)
        {
            if (m_queActiveGuides.Peek().Activate(condition, wrapper) == Result.Finish)
            {
                m_queActiveGuides.Dequeue();
            }
        }
    }
    public class Event
    {
        public GuideCondition condition;
        public IUIWrapper wrapper;
        public bool processed;
    }
    /// <summary>
    /// Shared by steps, guides and the system. None means nothing changed or the step is waiting,
    /// Active means it started or is eligible to start, and Finish means it completed.
    /// </summary>
    public enum Result
    {
        None,
        Active,
        Finish
    }

    /// <summary>
    /// 新手引导的基本包 每一个新手引导由若干个
    /// Step组成
    /// </summary>
    public class Guide
    {
        public string m_strGuideID;
        public string m_strPrevious;
        public int m_n32Priority;
        public string m_strStartUIPath;
        public int m_LogicFinish;	//Last step that return finish when finishing whole process
        public int m_StepMax;	//Last step that return finish when finishing whole process. For fresh step

        /// <summary>
        /// Filled through AddCondition, which skips duplicates. Guide.OnEvent starts an idle guide
        /// only for a condition in this list.
        /// </summary>
        private List<GuideCondition> m_listStartConditions = new List<GuideCondition>();
        /// <summary>
        /// Index into m_listSteps, not an n32Step value. Activate sets it to -1 so that the first
        /// StepOver moves it to 0.
        /// </summary>
        public int m_n32CurrStep;
        public List<Step> m_listSteps;
        /// <summary>
        /// Control ids handed out one per bControlUIWrapper step. It is filled by the award ack
        /// with UserCard_ and UserRune_ ids, or by a local award when it is empty, and OnStepError
        /// clears it.
        /// </summary>
        public Queue<string> m_queUIControllList = new Queue<string>();
        private bool m_bActive;
        private bool m_bPrepared;

        public bool Active
        {
            get { return m_bActive; }
        }
        public bool Prepared
        {
            get { return m_bPrepared; }
            set { m_bPrepared = value; }
        }

        /// <summary>
        /// Creates the list on first use. Every built guide needs at least one step, because
        /// StepOver and OnFinish read m_listSteps.
        /// </summary>
        public void AddStep(Step step)
        {
            if (m_listSteps == null)
            {
                m_listSteps = new List<Step>();
            }
            m_listSteps.Add(step);
        }

        /// <summary>
        /// Returns the guide to idle and not prepared, so a later scan in OnEvent can pick it up
        /// and replay it from step 0.
        /// </summary>
        public void OnStepError()
        {
            m_bActive = false;
            m_bPrepared = false;
            m_n32CurrStep = 0;
            m_queUIControllList.Clear();
            GuideSystem.Instance.OnGuideError();
        }

        public void AddCondition(GuideCondition condition)
        {
            if (!m_listStartConditions.Contains(condition))
            {
                m_listStartConditions.Add(condition);
            }
        }

        /// <summary>
        /// Marks the guide running and enters steps from the first. StepOver returns None when the
        /// first step waits for its start condition, and that is reported as Active. It then brings
        /// up the start UI: stay if it is already in a layer, else go back to it, else return to
        /// root and create it unless it is the root.
        /// </summary>
        public Result Activate(GuideCondition condition, IUIWrapper wrapper)
        {
            m_bActive = true;
            m_bPrepared = false;
            m_n32CurrStep = -1;
            Result ret = StepOver(condition, wrapper);
            if (ret == Result.None)
            {
                ret = Result.Active;
            }

            if (!string.IsNullOrEmpty(m_strStartUIPath))
            {
                if (UISystem.Instance.InLayer(m_strStartUIPath)) return ret;
                if (UISystem.Instance.Backward(m_strStartUIPath)) return ret;

                UISystem.Instance.BacktoRoot();

                if (UISystem.Instance.IsRootLayer(m_strStartUIPath)) return ret;

                UISystem.Instance.CreateLayer(m_strStartUIPath);
            }
            else if (m_strGuideID == "7")
            {
                // Guide 7 has no start UI path, so it loads map "2" on the top layer instead.
                UISystem.Instance.Top.SendMessage("LoadMap", "2");
            }
            return ret;
        }

        /// <summary>
        /// While idle, this only reports eligibility: the condition must be a start condition, the
        /// previous guide must be complete, and the user's Level must be at least m_n32Priority.
        /// While running, it advances the current step and reports only Finish, turning Active into
        /// None.
        /// </summary>
        public Result OnEvent(GuideCondition condition, IUIWrapper wrapper)
        {
            if (!m_bActive)
            {
                if (!m_listStartConditions.Contains(condition))
                {
                    return Result.None;
                }
                if (!string.IsNullOrEmpty(m_strPrevious) && !GuideSystem.Instance.IsGuideComplete(m_strPrevious))
                {
                    return Result.None;
                }

                if (UserData.Instance.Info.Level < m_n32Priority)
                {
                    return Result.None;
                }

                return Result.Active;
            }
            else
            {
                // Routes the event to the current step. That step may still be waiting for its
                // start condition, and Step.OnEvent starts it in that case.
                Result ret = m_listSteps[m_n32CurrStep].OnEvent(condition, wrapper);
                if (ret == Result.Finish)
                {
                    ret = StepOver(condition, wrapper);
                    // Runs after StepOver has moved the index on, so the helper inspects the step
                    // just before the current one.
                    showNewGuideBuyCard();
                }
                if (ret == Result.Active)
                {
                    ret = Result.None;
                }
                return ret;
            }
        }

        /// <summary>
        /// Advances past every step whose Enter returns Finish, meaning it stopped during Start. It
        /// stops at the first step that is Active or waiting, or runs off the end, calls OnFinish
        /// and returns Finish.
        /// </summary>
        private Result StepOver(GuideCondition condition, IUIWrapper wrapper)
        {
            Result ret = Result.None;
            do
            {
                m_n32CurrStep++;
                if (m_n32CurrStep >= m_listSteps.Count) //all over
                {
                    OnFinish();
                    return Result.Finish;
                }
                ret = m_listSteps[m_n32CurrStep].Enter(condition, wrapper);
            } while (ret == Result.Finish);
            return ret;
        }
        /// <summary>
        /// Maps the dialog path of the step before the current index to a tracking code for the
        /// tutorial tracker, first for guide 1 and then for guide 2. Passing
        /// Guide/Battle_Card4_Dialog ends the guide 1 phase.
        /// </summary>
        void KongtagentInfo()
        {
            if (UserData.Instance.GuideBulid1Start)
            {
                // Reads index m_n32CurrStep - 1, so it must be called after StepOver has advanced
                // and while that index is at least 1.
                var finishedStep = m_listSteps[m_n32CurrStep - 1];
                if (finishedStep.opDialog == "Guide/Map_Dialog")
                {
                    KontagentManager.Instance.trackTutorial(4);
                }
                else if (finishedStep.opDialog == "Guide/Dialog_ClickStage1_1")
                {
                    KontagentManager.Instance.trackTutorial(10);
                }
                else if (finishedStep.opDialog == "Guide/Battle_Dialog")
                {
                    KontagentManager.Instance.trackTutorial(11);
                }
                else if (finishedStep.opDialog == "Guide/Battle_Card1_Dialog")
                {
                    KontagentManager.Instance.trackTutorial(14);
                }
                else if (finishedStep.opDialog == "Guide/Battle_Card2_Dialog")
                {
                    KontagentManager.Instance.trackTutorial(16);
                }
                else if (finishedStep.opDialog == "Guide/Battle_Card4_Dialog")
                {
                    KontagentManager.Instance.trackTutorial(101);
                    UserData.Instance.GuideBulid1Start = false;
                }
            }
            if (UserData.Instance.GuideBulid2Start && !UserData.Instance.GuideBulid1Start)
            {
                var finishedStep = m_listSteps[m_n32CurrStep - 1];
                if (finishedStep.opDialog == "Guide/Dialog_ClickButtonCardGroup")
                {
                    KontagentManager.Instance.trackTutorial(12);
                }
                else if (finishedStep.opDialog == "Guide/Dialog_ClickButtonSave")
                {
                    KontagentManager.Instance.trackTutorial(166);
                }
                else if (finishedStep.opDialog == "Guide/Dialog_ClickStage1_2")
                {
                    KontagentManager.Instance.trackTutorial(167);
                }
                else if (finishedStep.opDialog == "Guide/Battle_Dialog")
                {
                }
            }
        }
        /// <summary>
        /// While guide 11's flag is set, passing the step with strId guidesystem_BuyCard1 hides the
        /// cash sprite that BuildGuide_11Data showed. It is called for every running guide, but
        /// only that strId triggers the broadcast.
        /// </summary>
        void showNewGuideBuyCard()
        {
            if (UserData.Instance.GuideBuild11Start)
            {
                var finishedStep = m_listSteps[m_n32CurrStep - 1];
                if (finishedStep.strId == "guidesystem_BuyCard1")
                {
                    UISystem.Instance.BroadcastMessage("HideMainSceneCashSprite");
                }
                if (finishedStep.finishCondition == GuideCondition.CkickBuyOk)
                {
                }
            }
        }
        /// <summary>
        /// Runs when StepOver moves past the last step. It writes m_StepMax as the stored fresh
        /// step unless the stored value is already at least that. On failure it schedules itself
        /// again through GameClient.NextTick with 3, and it repeats until a request succeeds.
        /// </summary>
        private void OnFinish()
        {
            Step lastStep = m_listSteps[m_listSteps.Count - 1];
            // Only a guide whose last step shows Guide/Battle_Dialog, guide 2 as built here, ends
            // the GuideBulid2Start phase and sets GuideFinish.
            if (UserData.Instance.GuideBulid2Start && lastStep.opDialog == "Guide/Battle_Dialog")
            {
                UserData.Instance.GuideBulid2Start = false;
                UserData.Instance.GuideFinish = true;
            }
            if (UserData.Instance.Info.GetFreshStep(m_strGuideID) < m_StepMax)
            {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("FreshStep", m_strGuideID + "_" + m_StepMax.ToString());
                HttpClient.Instance.Request("user.php?do=EditFresh", wwwForm, (res) =>
                {
                    if (!res.Success)
                    {
                        DebugLog.Log("EditFresh failed when guide finish! Retry in 3 seconds");
                        GameClient.Instance.NextTick(OnFinish, 3);
                    }
                    else
                    {
                        // Any step would do here, since ChangeFreshStep writes under the parent
                        // guide's id.
                        lastStep.ChangeFreshStep(m_StepMax);
                    }
                });
            }
        }
    }

    /// <summary>
    /// 每一个步骤 每一个步骤的转化由Condition条件进行控制
    /// 能够组成短暂的一段对白  
    /// </summary>
    public class Step : Dialogue
    {
        /// <summary>
        /// The number compared with the stored fresh step and with m_LogicFinish. It is not the
        /// list index, and two steps of one guide can share it.
        /// </summary>
        public int n32Step;
        /// <summary>
        /// Marks a step whose finish first posts FreshStep guideId_(n32Step + 1) and waits for the
        /// reply, which may carry card or rune ids for the control queue.
        /// </summary>
        public bool bEditPoint;
        /// <summary>
        /// -1 means no lost point. Any other value is posted to EditLostPoint when the step stops.
        /// </summary>
        public int n32LastPoint = -1;
        /// <summary>
        /// Resource path of the guide dialog. When it is null, Start creates no dialog and
        /// re-enables control instead.
        /// </summary>
        public string opDialog;
        public bool bControlUIWrapper;
        /// <summary>
        /// When set, Start shows these rewards through BonusShow and returns before any dialog,
        /// controlParam or control-queue handling. Cards and Runes hold ids joined by '_', and
        /// Card_Merger holds id_count.
        /// </summary>
        public JsonData localAwards;
        public string controlParam;
        public GuideCondition startCondition;
        /// <summary>
        /// MessageBoxCallback re-reports this condition, so a dialog or award popup that calls back
        /// is enough to finish a step of any finish condition.
        /// </summary>
        public GuideCondition finishCondition = GuideCondition.Tap;
        /// <summary>
        /// Captured in Start from the event that started the step and cleared in Stop. The
        /// wrapper-based callbacks read it when they fire.
        /// </summary>
        private IUIWrapper uiWrapper;
        public bool bPauseUIonStart;
        public bool bResumeUIonFInish;
        private bool m_bActive;
        /// <summary>
        /// Set once the edit-point request succeeds, so the re-reported finish event skips the
        /// request and the step can stop.
        /// </summary>
        private bool m_bAwardReceived;
        private Guide m_pobjParent;
        private GameObject m_objDialog;
        public Step(Guide parent)
        {
            m_pobjParent = parent;
        }
        /// <summary>
        /// Called by StepOver. It starts the step when startCondition is None or equals the current
        /// event. Finish means Start already stopped it, for example on finish condition None, and
        /// None means the step waits for its start condition.
        /// </summary>
        public Result Enter(GuideCondition condition, IUIWrapper wrapper)
        {
            if (startCondition == GuideCondition.None || startCondition == condition)
            {
                Start(wrapper);
                if (!m_bActive) return Result.Finish;
                return Result.Active;
            }
            return Result.None;
        }
        /// <summary>
        /// While the step waits, only its start condition starts it. While it runs, any condition
        /// other than finishCondition is ignored. The matching one goes through the edit-point,
        /// guide 12 and logic-finish gates before Stop.
        /// </summary>
        public Result OnEvent(GuideCondition condition, IUIWrapper wrapper)
        {
            if (!m_bActive)
            {
                if (condition != startCondition)
                {
                    return Result.None;
                }

                Start(wrapper);
                if (!m_bActive) return Result.Finish;
                return Result.Active;
            }

            if (condition != finishCondition)
            {
                return Result.None;
            }

            if (bEditPoint && !m_bAwardReceived)
            {
                // Sends only while the stored fresh step is at most this step's number, the step
                // is not guide 5's third step, and step simulation is off. For example, guide 4
                // step 4 with a stored value of 4 posts "4_5".
                if (UserData.Instance.Info.GetFreshStep(m_pobjParent.m_strGuideID) <= n32Step && !(m_pobjParent.m_strGuideID == "5" && n32Step == 3) && !GameClient.Instance.m_bGuideStepSimulate)
                {
                    WWWForm wwwForm = new WWWForm();
                    wwwForm.AddField("FreshStep", m_pobjParent.m_strGuideID + "_" + (n32Step + 1));
                    HttpClient.Instance.Request("user.php?do=EditFresh", wwwForm, OnAckEditFreshForAward);
                    UISystem.Instance.ShowLoading();
                    // Returning None keeps the step active. OnAckEditFreshForAward re-reports
                    // finishCondition after success, and a failed request leaves the step waiting
                    // for the next matching event.
                    return Result.None;
                }
            }

            Debug.Log("x1: " + n32Step);
            // Guide 12's fourth step does not wait: it posts m_StepMax, stops and finishes at
            // once. On success the callback reports finishCondition again, which reaches whichever
            // step is current by then.
            if (m_pobjParent.m_strGuideID == "12" && n32Step == 4)
            {
                UISystem.Instance.ShowLoading();
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("FreshStep", m_pobjParent.m_strGuideID + "_" + m_pobjParent.m_StepMax);
                HttpClient.Instance.Request("user.php?do=EditFresh", wwwForm, res =>
                {
                    UISystem.Instance.OnLoadOK();
                    if (!res.Success)
                    {
                        return;
                    }
                    else
                    {
                        ChangeFreshStep(m_pobjParent.m_StepMax);
                        GuideSystem.Instance.OnEvent(finishCondition, uiWrapper);
                    }
                }
                    );
                Stop();
                return Result.Finish;
            }

            // On the step numbered m_LogicFinish, the guide's completion is saved first. The step
            // stays active until the reply arrives. On success, once the stored fresh step reads
            // back as m_StepMax, the re-reported event skips this block and reaches Stop. On
            // failure the step waits for another matching event.
            if (m_pobjParent.m_LogicFinish == n32Step && UserData.Instance.Info.GetFreshStep(m_pobjParent.m_strGuideID) < m_pobjParent.m_StepMax)
            {
                UISystem.Instance.ShowLoading();
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("FreshStep", m_pobjParent.m_strGuideID + "_" + m_pobjParent.m_StepMax);
                HttpClient.Instance.Request("user.php?do=EditFresh", wwwForm, res =>
                {
                    UISystem.Instance.OnLoadOK();
                    if (!res.Success)
                    {
                        return;
                    }
                    else
                    {
                        ChangeFreshStep(m_pobjParent.m_StepMax);
                        GuideSystem.Instance.OnEvent(finishCondition, uiWrapper);
                    }
                }
                    );
                return Result.None;
            }

            Stop();
            return Result.Finish;
        }

        /// <summary>
        /// Completes the edit-point round trip. It marks the award received, raises the stored
        /// fresh step to n32Step + 1 and queues returned Cards and Runes as UserCard_ and UserRune_
        /// control ids. Cash triggers a user-info refresh. It finally re-reports finishCondition so
        /// the step can stop.
        /// </summary>
        private void OnAckEditFreshForAward(Response res)
        {
            UISystem.Instance.OnLoadOK();
            if (!res.Success) return;
            m_bAwardReceived = true;
            ChangeFreshStep(n32Step + 1);
            if (res.Data.Contains("Cards"))
            {
                // The server value is split on '_', so "5_7" queues UserCard_5 then UserCard_7.
                string[] cards = res.Data["Cards"].ToString().Split('_');
                for (int i = 0; i < cards.Length; ++i)
                {
                    m_pobjParent.m_queUIControllList.Enqueue("UserCard_" + cards[i]);
                }
            }

            if (res.Data.Contains("Runes"))
            {
                string[] runes = res.Data["Runes"].ToString().Split('_');
                for (int i = 0; i < runes.Length; ++i)
                {
                    m_pobjParent.m_queUIControllList.Enqueue("UserRune_" + runes[i]);
                }
            }

            if (res.Data.Contains("Coins"))
            {
            }

            if (res.Data.Contains("Cash"))
            {
                UserData.Instance.RequestUserInfo();
            }

             // Goes through GuideSystem.OnEvent rather than straight to the step, so the event
             // also passes through the normal head-guide and queue handling.
             GuideSystem.Instance.OnEvent(finishCondition, uiWrapper);
        }
        /// <summary>
        /// Starts the step: stores the wrapper and pauses it if asked, then takes one of three
        /// paths. An award step shows a popup and returns. Any other step first applies
        /// controlParam and one queued control id, then opens its dialog or re-enables control, and
        /// finally stops itself if finishCondition is None.
        /// </summary>
        private void Start(IUIWrapper wrapper)
        {
            m_bActive = true;
            uiWrapper = wrapper;
            if (bPauseUIonStart && uiWrapper != null)
            {
                uiWrapper.Pause();
            }
            if (localAwards != null)
            {
                bool fresh = false;
                // Local award ids are queued only when nothing is queued yet, so server ids queued
                // by an earlier edit-point ack take precedence.
                if (m_pobjParent.m_queUIControllList.Count == 0)
                {
                    fresh = true;
                }
                if (localAwards.Contains("Cards"))
                {
                    string[] cards = localAwards["Cards"].ToString().Split('_');
                    for (int i = 0; i < cards.Length; ++i)
                    {
                        BonusShow.AddBonus("Card_" + cards[i]);
                        if (fresh)
                        {
                            m_pobjParent.m_queUIControllList.Enqueue("Card_" + cards[i]);
                        }
                    }
                }
                if (localAwards.Contains("Card_Merger"))
                {
                    string[] cards = localAwards["Card_Merger"].ToString().Split('_');
                    BonusShow.AddBonus("Cards_" + cards[0] + "_" + cards[1]);
                    // For "62_4", cards[0] is "62" and cards[1] is "4": one "Cards_62_4" bonus is
                    // shown and "Card_62" is queued four times. int.Parse throws if the count part
                    // is not an integer.
                    for (int i = 0; i < int.Parse(cards[1]); ++i)
                    {
                        if (fresh)
                        {
                            m_pobjParent.m_queUIControllList.Enqueue("Card_" + cards[0]);
                        }
                    }
                }
                if (localAwards.Contains("Runes"))
                {
                    string[] runes = localAwards["Runes"].ToString().Split('_');
                    for (int i = 0; i < runes.Length; ++i)
                    {
                        BonusShow.AddBonus("Rune_" + runes[i]);
                        if (fresh)
                        {
                            m_pobjParent.m_queUIControllList.Enqueue("Rune_" + runes[i]);
                        }
                    }
                }
                if (localAwards.Contains("Coins"))
                {
                    BonusShow.AddBonus("Coins_" + localAwards["Coins"].ToString() + "_" + 0);
                }
                // The popup's callback is MessageBoxCallback, so closing it reports this step's
                // finishCondition, which is Tap for every award step built here.
                BonusShow.Show(MessageBoxCallback);
                UISystem.Instance.EnableControl(true);
                return;
            }

            if (!string.IsNullOrEmpty(controlParam) && uiWrapper != null)
            {
                uiWrapper.Control(controlParam);
            }

            // Needs a wrapper from the starting event and a non-empty queue. Otherwise nothing is
            // consumed and the step still runs.
            if (bControlUIWrapper && uiWrapper != null && m_pobjParent.m_queUIControllList.Count > 0)
            {
                uiWrapper.Control(m_pobjParent.m_queUIControllList.Dequeue());
            }

                if (opDialog != null)
                {
                // The dialog is created asynchronously. m_objDialog is only set inside the
                // callback, which also hands the step to StepDialog and wires MessageBoxCallback.
                UISystem.Instance.CreateDialogGuideBox(opDialog, (layer) =>
                        {
                            m_objDialog = layer;
                            m_objDialog.GetComponent<StepDialog>().Init(this);
                            m_objDialog.GetComponent<StepDialog>().SetCallback(MessageBoxCallback);
                        });
                }
                else
                {
                    UISystem.Instance.EnableControl(true);
                }
            switch (finishCondition)
            {
                // A step whose finish condition is None stops during Start, so Enter reports
                // Finish and StepOver moves straight past it.
                case GuideCondition.None:
                    Stop();
                    break;
            }
        }
        
        /// <summary>
        /// Re-reports the step's own finish condition through the system, which is how a dialog tap
        /// or a closed award popup completes a Tap step.
        /// </summary>
        private void MessageBoxCallback(int ret)
        {
            GuideSystem.Instance.OnEvent(finishCondition, uiWrapper);
        }
        /// <summary>
        /// Ends the step: resumes the wrapper only when asked, drops the wrapper and disables UI
        /// control until a later step, a finished guide or Clear enables it. It destroys the dialog
        /// and posts the lost point if one is set.
        /// </summary>
        private void Stop()
        {
            m_bActive = false;
            // Only a step with bResumeUIonFInish resumes the wrapper; a pause from an earlier step
            // holds until then.
            if (bResumeUIonFInish && uiWrapper != null)
            {
                uiWrapper.Resume();
            }
            uiWrapper = null;
            UISystem.Instance.EnableControl(false);
            if (opDialog != null)
            {
                UISystem.Instance.DestroyGuideDialog(m_objDialog);
                m_objDialog = null;
            }

            if (n32LastPoint != -1)
            {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("LostPoint", n32LastPoint.ToString());
                HttpClient.Instance.Request("user.php?do=EditLostPoint", wwwForm, OnAckLostPoint);
            }
        }
        private void OnAckLostPoint(Response res)
        {
            DebugLog.Log("Receive Lost Point " + n32LastPoint.ToString());
        }

        /// <summary>
        /// Writes the stored fresh step under the parent guide's id. InitGuideData's thresholds and
        /// the edit-point and logic-finish checks all read this value.
        /// </summary>
        public void ChangeFreshStep(int step)
        {
            UserData.Instance.Info.SetFreshStep(m_pobjParent.m_strGuideID, step);
        }
    }
    /// <summary>
    /// Orders guides by ascending m_n32Priority, so priority 1 comes before 21. Guides with equal
    /// priority compare as equal.
    /// </summary>
    private class GuideComparer : IComparer<Guide>
    {
        public int Compare(Guide a, Guide b)
        {
            return a.m_n32Priority - b.m_n32Priority;
        }
    }
}
