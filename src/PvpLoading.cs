/*
 * Runs the versus loading screen shown before a PVP battle. OnInit builds the panel and caches the
 * fighter slots for every team size from 1 to 7, in dictionaries keyed by that size, together with
 * matching target coordinates. OnOpen unpacks the form data and simulates the fight with
 * Fight.DoFight. It copies the results and player details into EntityManager and into the local
 * fields, then calls _initPosBef, charge and _move in that order. OnUpdate then slides the
 * fighters in one after another through _animBef, and about 2.2 seconds later asks EntityManager
 * to switch to the PVP scene.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using PvpFight35;

public class PvpLoading : BaseUIForm
{
    /// <summary>
    /// These defaults last only until OnOpen overwrites them. charge reads the type and mode, both
    /// team arrays, battleWaL/R, the blood pairs and the user names to fill the panel.
    /// </summary>
    public int PvpType = 1;
    public int PvpMode = 5;
    public int PvpLeftNum = 5;
    public int PvpRightNum = 5;
    /// <summary>
    /// Team member ids are zero-based. charge adds 1 when it builds each portrait resource name,
    /// and the array length picks which slot group (1 to 7) is used.
    /// </summary>
    public int[] arrayHuluwaL = new int[1];
    public int[] arrayHuluwaR = new int[1];
    public int battleWaL;
    public int battleWaR = 1;
    public long maxBloodL = 100;
    public long valBloodL = 45;
    public long maxBloodR = 100;
    public long valBloodR = 76;
    public string userNameL = string.Empty;
    public string userNameR = string.Empty;

    GComponent body;
    /// <summary>
    /// Slots per team size: leftSn/rightSn hold the n children named leftn_k/rightn_k with k
    /// starting at 1. Size 1 uses left1/right1 instead.
    /// </summary>
    GObject[] leftS1 = new GObject[1];
    GObject[] rightS1 = new GObject[1];
    GObject[] leftS2 = new GObject[2];
    GObject[] rightS2 = new GObject[2];
    GObject[] leftS3 = new GObject[3];
    GObject[] rightS3 = new GObject[3];
    GObject[] leftS4 = new GObject[4];
    GObject[] rightS4 = new GObject[4];
    GObject[] leftS5 = new GObject[5];
    GObject[] rightS5 = new GObject[5];
    GObject[] leftS6 = new GObject[6];
    GObject[] rightS6 = new GObject[6];
    GObject[] leftS7 = new GObject[7];
    GObject[] rightS7 = new GObject[7];

    /// <summary>
    /// Keyed by team size 1 to 7. A team array longer than 7 makes the lookups in charge and
    /// _animBef throw KeyNotFoundException, while an empty array just skips them.
    /// </summary>
    Dictionary<int, GObject[]> dicL = new Dictionary<int, GObject[]>();
    Dictionary<int, GObject[]> dicR = new Dictionary<int, GObject[]>();

    /// <summary>
    /// For each team size there is a size-by-2 table of target coordinates. Column 0 is X, column 1
    /// is Y, and row i belongs to slot object i of the same size.
    /// </summary>
    Dictionary<int, float[,]> dicStartPosL = new Dictionary<int, float[,]>();
    Dictionary<int, float[,]> dicStartPosR = new Dictionary<int, float[,]>();

    float[,] sPosL1;
    float[,] sPosR1;
    float[,] sPosL2;
    float[,] sPosR2;
    float[,] sPosL3;
    float[,] sPosR3;
    float[,] sPosL4;
    float[,] sPosR4;
    float[,] sPosL5;
    float[,] sPosR5;
    float[,] sPosL6;
    float[,] sPosR6;
    float[,] sPosL7;
    float[,] sPosR7;
    int leftNum = 1;
    int rightNum = 1;
    /// <summary>
    /// Fractional progress counters for the slide-in. floor(tempL) is the index of the left slot
    /// currently being tweened.
    /// </summary>
    float tempL;
    float tempR;
    /// <summary>
    /// Seconds since _move. The left side starts after 0.3 s and the right side after 0.5 s.
    /// </summary>
    float delayAnimTime;
    bool flag_startAnim;
    /// <summary>
    /// Gates the end timer in OnUpdate. It is cleared after ChangeSceneToPvp, so the switch is
    /// requested only once per open.
    /// </summary>
    bool flag_endAnim = true;
    int indexL;
    int indexR;
    float tempT;
    GObject title;

    private static PvpLoading _instance;
    /// <summary>
    /// Created on first access with FormMode Popup. Later accesses return the same object, so field
    /// values carry over between opens.
    /// </summary>
    public static PvpLoading Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PvpLoading();
                _instance.FormMode = UIFormMode.Popup;
            }
            return PvpLoading._instance;
        }
    }

    /// <summary>
    /// _initUI must run before the two position methods because they read the slot arrays it fills.
    /// Dictionary.Add throws on a duplicate key, so this setup can run only once on a given
    /// instance.
    /// </summary>
    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("pvpPackage", "leitai_loading").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        _initUI();
        _initPosBef();
        _initPosEnd();

    }
    void _initUI()
    {
        body = contentPane.GetChild("vs").asCom;
        leftS1[0] = contentPane.GetChild("left1");
        rightS1[0] = contentPane.GetChild("right1");

        for (int i = 0; i < 2; i++)
        {
            leftS2[i] = contentPane.GetChild("left2_" + (i + 1));
            rightS2[i] = contentPane.GetChild("right2_" + (i + 1));
        }
        for (int i = 0; i < 3; i++)
        {
            leftS3[i] = contentPane.GetChild("left3_" + (i + 1));
            rightS3[i] = contentPane.GetChild("right3_" + (i + 1));
        }
        for (int i = 0; i < 4; i++)
        {
            leftS4[i] = contentPane.GetChild("left4_" + (i + 1));
            rightS4[i] = contentPane.GetChild("right4_" + (i + 1));
        }
        for (int i = 0; i < 5; i++)
        {
            leftS5[i] = contentPane.GetChild("left5_" + (i + 1));
            rightS5[i] = contentPane.GetChild("right5_" + (i + 1));
        }
        for (int i = 0; i < 6; i++)
        {
            leftS6[i] = contentPane.GetChild("left6_" + (i + 1));
            rightS6[i] = contentPane.GetChild("right6_" + (i + 1));
        }
        for (int i = 0; i < 7; i++)
        {
            leftS7[i] = contentPane.GetChild("left7_" + (i + 1));
            rightS7[i] = contentPane.GetChild("right7_" + (i + 1));
        }

        dicL.Add(1, leftS1);
        dicR.Add(1, rightS1);
        dicL.Add(2, leftS2);
        dicR.Add(2, rightS2);
        dicL.Add(3, leftS3);
        dicR.Add(3, rightS3);
        dicL.Add(4, leftS4);
        dicR.Add(4, rightS4);
        dicL.Add(5, leftS5);
        dicR.Add(5, rightS5);
        dicL.Add(6, leftS6);
        dicR.Add(6, rightS6);
        dicL.Add(7, leftS7);
        dicR.Add(7, rightS7);
    }
    /// <summary>
    /// Parks every slot of every size at X -550 on the left and X 1400 on the right, keeping each
    /// slot's Y, so that _animBef can tween them horizontally into place. OnOpen calls this again
    /// so a second open starts from the same X values.
    /// </summary>
    void _initPosBef()
    {
        leftS1[0].position = new Vector2(-550f, leftS1[0].position.y);
        rightS1[0].position = new Vector2(1400f, rightS1[0].position.y);

        for (int i = 0; i < 2; i++)
        {
            leftS2[i].position = new Vector2(-550f, leftS2[i].position.y);
            rightS2[i].position = new Vector2(1400f, rightS2[i].position.y);
        }
        for (int i = 0; i < 3; i++)
        {
            leftS3[i].position = new Vector2(-550f, leftS3[i].position.y);
            rightS3[i].position = new Vector2(1400f, rightS3[i].position.y);
        }
        for (int i = 0; i < 4; i++)
        {
            leftS4[i].position = new Vector2(-550f, leftS4[i].position.y);
            rightS4[i].position = new Vector2(1400f, rightS4[i].position.y);
        }
        for (int i = 0; i < 5; i++)
        {
            leftS5[i].position = new Vector2(-550f, leftS5[i].position.y);
            rightS5[i].position = new Vector2(1400f, rightS5[i].position.y);
        }
        for (int i = 0; i < 6; i++)
        {
            leftS6[i].position = new Vector2(-550f, leftS6[i].position.y);
            rightS6[i].position = new Vector2(1400f, rightS6[i].position.y);
        }
        for (int i = 0; i < 7; i++)
        {
            leftS7[i].position = new Vector2(-550f, leftS7[i].position.y);
            rightS7[i].position = new Vector2(1400f, rightS7[i].position.y);
        }
    }

    void _initPosEnd()
    {
        // Row counts must equal the group sizes used in _initUI, because _animBef indexes the slot
        // array and this table with the same index.
        sPosL1 = new float[1, 2] { { 0f, 175f } };
        sPosR1 = new float[1, 2] { { 660f, 175f } };
        sPosL2 = new float[2, 2] { { 0f, 136f }, { -30, 253 } };
        sPosR2 = new float[2, 2] { { 688f, 136f }, { 660, 253 } };
        sPosL3 = new float[3, 2] { { -7f, 67f }, { 0f, 175f }, { -51f, 324f } };
        sPosR3 = new float[3, 2] { { 698f, 67f }, { 660f, 175f }, { 664f, 324f } };
        sPosL4 = new float[4, 2] { { 0f, 42f }, { -20f, 152f }, { -40f, 262f }, { -60f, 372f } };
        sPosR4 = new float[4, 2] { { 720f, 42f }, { 700f, 152f }, { 680f, 262f }, { 660, 372 } };
        sPosL5 = new float[5, 2] { { -40f, 59f }, { -20, 127 }, { 0f, 195f }, { -30f, 305f }, { -60, 373 } };
        sPosR5 = new float[5, 2] { { 720f, 59f }, { 691f, 127f }, { 660f, 195f }, { 690, 305 }, { 720, 373 } };
        sPosL6 = new float[6, 2] { { -40f, 35f }, { -20f, 99f }, { 0f, 163f }, { -30f, 269f }, { -60, 333 }, { -100, 397 } };
        sPosR6 = new float[6, 2] { { 720f, 35f }, { 691f, 99f }, { 660f, 163f }, { 690f, 269f }, { 720, 333 }, { 760, 397 } };
        sPosL7 = new float[7, 2] { { -70f, 28f }, { -40f, 90f }, { -20, 152 }, { 0f, 214f }, { -30f, 318f }, { -60, 380 }, { -100, 442 } };
        sPosR7 = new float[7, 2] { { 750f, 28f }, { 720f, 90f }, { 691f, 152f }, { 660f, 214f }, { 690f, 318f }, { 720, 380 }, { 760, 442 } };

        dicStartPosL.Add(1, sPosL1);
        dicStartPosR.Add(1, sPosR1);
        dicStartPosL.Add(2, sPosL2);
        dicStartPosR.Add(2, sPosR2);
        dicStartPosL.Add(3, sPosL3);
        dicStartPosR.Add(3, sPosR3);
        dicStartPosL.Add(4, sPosL4);
        dicStartPosR.Add(4, sPosR4);
        dicStartPosL.Add(5, sPosL5);
        dicStartPosR.Add(5, sPosR5);
        dicStartPosL.Add(6, sPosL6);
        dicStartPosR.Add(6, sPosR6);
        dicStartPosL.Add(7, sPosL7);
        dicStartPosR.Add(7, sPosR7);

    }

    /// <summary>
    /// Arms the slide-in for a left team of a members and a right team of b members. It resets the
    /// counters so each open starts from slot 0, and schedules _GoToOverLoading 0.3 s later, the
    /// same moment the left slots begin moving.
    /// </summary>
    void _move(int a, int b)
    {
        EntityManager.SetDelay(0.3f, _GoToOverLoading);
        flag_startAnim = true;
        leftNum = a;
        rightNum = b;
        indexL = 0;
        indexR = 0;
        tempL = 0;
        tempR = 0;
        delayAnimTime = 0f;
    }


    /// <summary>
    /// Called every frame from OnUpdate. After the start delay, the counter advances by six units
    /// per second, so about six slots per second begin their 0.2 s tween toward the targets in
    /// dicStartPosL/R.
    /// </summary>
    void _animBef()
    {
        if (flag_startAnim)
        {
            delayAnimTime += Time.deltaTime;
            float dValue = 0;
            // On screens wider than 2000 px, every target X shifts right by a tenth of the width
            // beyond 1136. For example, 2436 px gives (2436 − 1136) × 0.1 = 130.
            if (Screen.width > 2000)
            {
                dValue = (Screen.width - 1136) * 0.1f;
            }

            if (delayAnimTime > 0.3f)
            {
                if (indexL < leftNum)
                {
                    // Capping the step at 0.033 s keeps each increment at or below 0.198, which is
                    // under 1, so floor never jumps over a slot. Even on a 0.1 s frame the counter
                    // grows by only 0.198.
                    float delTime = Time.deltaTime > 0.033f ? 0.033f : Time.deltaTime;
                    tempL += (delTime * 6);
                    indexL = Mathf.FloorToInt(tempL);
                    // The clamp keeps the index inside the array. Because leftNum − 1 is still
                    // below leftNum, the condition above stays true, and the last slot's tween
                    // restarts every frame until OnUpdate clears flag_startAnim.
                    indexL = indexL >= leftNum ? leftNum - 1 : indexL;
                    dicL[leftNum][indexL].TweenMove(new Vector2(dicStartPosL[leftNum][indexL, 0] + dValue, dicStartPosL[leftNum][indexL, 1]), 0.2f);
                }

                // The right side waits until 0.5 s, 0.2 s after the left, and otherwise mirrors
                // the left logic.
                if (indexR < rightNum && delayAnimTime > 0.5f)
                {
                    float delTime = Time.deltaTime > 0.033f ? 0.033f : Time.deltaTime;
                    tempR += (delTime * 6);
                    indexR = Mathf.FloorToInt(tempR);
                    indexR = indexR >= rightNum ? rightNum - 1 : indexR;
                    dicR[rightNum][indexR].TweenMove(new Vector2(dicStartPosR[rightNum][indexR, 0] + dValue, dicStartPosR[rightNum][indexR, 1]), 0.2f);
                }
            }
        }
    }

    /// <summary>
    /// Types 8 and 0 hide the ring count and ring title and show the single title with a fixed text
    /// per type. Any other positive type shows the count as PvpMode v PvpMode, so 3 gives 3v3. A
    /// negative type matches no branch and leaves these children as they were.
    /// </summary>
    void charge()
    {
        if (PvpType == 8)
        {
            contentPane.GetChild("neitai_num").visible = false;
            contentPane.GetChild("neitai_title").visible = false;
            contentPane.GetChild("biwu_title").visible = true;
            contentPane.GetChild("biwu_title").text = "公会战";
        }else if (PvpType == 0)
        {
            contentPane.GetChild("neitai_num").visible = false;
            contentPane.GetChild("neitai_title").visible = false;
            contentPane.GetChild("biwu_title").visible = true;
            contentPane.GetChild("biwu_title").text = "比武场";
        }
        else if (PvpType > 0)
        {
            contentPane.GetChild("neitai_num").visible = true;
            contentPane.GetChild("neitai_num").text = PvpMode + "v" + PvpMode;
            contentPane.GetChild("neitai_title").visible = true;
            contentPane.GetChild("neitai_title").text = "擂台赛";
            contentPane.GetChild("biwu_title").visible = false;
        }

        // Only the slot group whose size equals the array length receives portraits. The resource
        // name uses the id plus 1, so id 0 loads pvp_wa1.
        for (int i = 0; i < arrayHuluwaL.Length; i++)
        {
            dicL[arrayHuluwaL.Length][i].asCom.GetChild("p").asCom.GetChild("p_wa").asLoader.url = UIPackage.GetItemURL("pvpPackage", "pvp_wa" + (arrayHuluwaL[i] + 1));
        }

        for (int i = 0; i < arrayHuluwaR.Length; i++)
        {
            dicR[arrayHuluwaR.Length][i].asCom.GetChild("p").asCom.GetChild("p_wa").asLoader.url = UIPackage.GetItemURL("pvpPackage", "pvp_wa" + (arrayHuluwaR[i] + 1));
        }

        contentPane.GetChild("name1").text = userNameL;
        contentPane.GetChild("name2").text = userNameR;
        contentPane.GetChild("icon_hulu1").asLoader.url = UIPackage.GetItemURL("HLTrainPackage", "wa_0" + (battleWaL + 1));
        contentPane.GetChild("icon_hulu2").asLoader.url = UIPackage.GetItemURL("HLTrainPackage", "wa_0" + (battleWaR + 1));
        contentPane.GetChild("bar1").asProgress.max = maxBloodL;
        contentPane.GetChild("bar1").asProgress.value = valBloodL;
        contentPane.GetChild("bar2").asProgress.max = maxBloodR;
        contentPane.GetChild("bar2").asProgress.value = valBloodR;
        // The main bar runs from 0 to 100 over 1.6 s, so it finishes before OnUpdate switches
        // scenes at 2.2 s.
        contentPane.GetChild("bar").asProgress.max = 100;
        contentPane.GetChild("bar").asProgress.value = 0;
        contentPane.GetChild("bar").asProgress.TweenValue(100, 1.6f);
    }

    protected override void OnQuitAnim()
    {
    }

    /// <summary>
    /// this.data must be an object[]. An empty array selects the built-in guide setup; otherwise
    /// element 0 is the type as an int.
    /// </summary>
    protected override void OnOpen()
    {
        object[] mysArr = (object[])this.data;

        if (mysArr.Length > 0)
        {
            PvpType = (int)mysArr[0];
            PvpMode = (int)mysArr[0];
            // Type 8 expects a startBattleData at index 1. The fight is simulated with its data
            // and seed, and rankings and points are stored on EntityManager. Team counts and
            // arrays are read back from EntityManager after SetPvpBattleData.
            if (PvpType == 8)
            {
                var GuildMatchBattleData = (startBattleData)mysArr[1];
                Fight fight = Fight.DoFight(GuildMatchBattleData.Data, GuildMatchBattleData.Seed);
                EntityManager.SecdTick = GuildMatchBattleData.Data.FightOptions.MillisecondsPerTick;
                EntityManager.MaxTick = GuildMatchBattleData.Data.FightOptions.MaxTickCount;
                EntityManager.HistoryRanking = GuildMatchBattleData.HistoryRanking;
                EntityManager.NewRanking = GuildMatchBattleData.NewRanking;
                EntityManager.RewardIntegral = GuildMatchBattleData.RewardIntegral;
                EntityManager.JoinPoints = GuildMatchBattleData.JoinPoints;
                EntityManager.FinalPoints = GuildMatchBattleData.FinalPoints;
                EntityManager.Success = GuildMatchBattleData.State;
                EntityManager.Inst.pvpListLoseUser = fight.LostUsers;
                EntityManager.Inst.SetPvpBattleData(fight.FightResult.roleInfo, fight.FightResult.AttackScene, fight.FightResult.RandSeed);
                PvpLeftNum = EntityManager.Inst.pvpNumL;
                PvpRightNum = EntityManager.Inst.pvpNumR;
                arrayHuluwaL = (int[])EntityManager.Inst.pvpArrayWaL.ToArray();
                arrayHuluwaR = (int[])EntityManager.Inst.pvpArrayWaR.ToArray();
                // Converts to the zero-based ids that charge expects by lowering each by 1. A
                // stored 3 becomes 2, and charge then loads pvp_wa3.
                for (int i = 0; i < arrayHuluwaL.Length; i++)
                {
                    arrayHuluwaL[i] = arrayHuluwaL[i] - 1;
                }
                for (int i = 0; i < arrayHuluwaR.Length; i++)
                {
                    arrayHuluwaR[i] = arrayHuluwaR[i] - 1;
                }
                // Here both icon ids are taken without the minus-1 step the other branches apply.
                // charge still adds 1 to each.
                battleWaL = ClubMatchBattle.Instance.myBattleData.BatteryList[0].BatteryID;
                battleWaR = ClubMatchBattle.Instance.otherInfo.HeadIcon;
                maxBloodL = 100;
                valBloodL = 100;
                maxBloodR = 100;
                valBloodR = 100;
                userNameL = MainUI.LoginMsg.szNickname;
                userNameR = ClubMatchBattle.Instance.otherInfo.NickeName;
                EntityManager.Inst.pvpUserNameL = userNameL;
                EntityManager.Inst.pvpUserNameR = userNameR;
                EntityManager.Inst.pvpType = PvpType;
                EntityManager.Inst.pvpModel = PvpMode;

            }
            else
            {
                
                // Every type other than 8 expects a RingStartChallenges at index 3, plus
                // type-specific info at indexes 1 and 2. Its Gift is kept on EntityManager for the
                // win panel.
                var RingStartChallenge = (RingStartChallenges)mysArr[3];
                Fight fight = Fight.DoFight(RingStartChallenge.Data, RingStartChallenge.Seed);
                EntityManager.battleInputData = RingStartChallenge.Data;
                EntityManager.SecdTick = RingStartChallenge.Data.FightOptions.MillisecondsPerTick;
                EntityManager.MaxTick = RingStartChallenge.Data.FightOptions.MaxTickCount;
                EntityManager.HistoryRanking = RingStartChallenge.HistoryRanking;
                EntityManager.NewRanking = RingStartChallenge.NewRanking;
                EntityManager.RewardIntegral = RingStartChallenge.RewardIntegral;
                EntityManager.JoinPoints = RingStartChallenge.JoinPoints;
                EntityManager.FinalPoints = RingStartChallenge.FinalPoints;
                EntityManager.giftData = RingStartChallenge.Gift;
                EntityManager.Success = RingStartChallenge.State;
                EntityManager.Inst.pvpListLoseUser = fight.LostUsers;                
                EntityManager.Inst.SetPvpBattleData(fight.FightResult.roleInfo, fight.FightResult.AttackScene, fight.FightResult.RandSeed);
                PvpLeftNum = EntityManager.Inst.pvpNumL;
                PvpRightNum = EntityManager.Inst.pvpNumR;
                arrayHuluwaL = (int[])EntityManager.Inst.pvpArrayWaL.ToArray();
                arrayHuluwaR = (int[])EntityManager.Inst.pvpArrayWaR.ToArray();
                for (int i = 0; i < arrayHuluwaL.Length; i++)
                {
                    arrayHuluwaL[i] = arrayHuluwaL[i] - 1;
                }
                for (int i = 0; i < arrayHuluwaR.Length; i++)
                {
                    arrayHuluwaR[i] = arrayHuluwaR[i] - 1;
                }
                EntityManager.Inst.pvpType = PvpType;
                EntityManager.Inst.pvpModel = PvpMode;
                if (PvpType == 0)
                {

                    var contestInfo = (ContestInfo)mysArr[1];
                    var pvpFightInfo = (PvpFightInfo)mysArr[2];

                    battleWaL = contestInfo.Head-1;
                    battleWaR = pvpFightInfo.HeadIcon-1;
                    maxBloodL = 100;
                    valBloodL = 100;
                    maxBloodR = 100;
                    valBloodR = 100;
                    userNameL = contestInfo.Name;
                    userNameR = pvpFightInfo.NickeName;
                    EntityManager.Inst.pvpUserNameL = contestInfo.Name;
                    EntityManager.Inst.pvpUserNameR = pvpFightInfo.NickeName;
                    EntityManager.Inst.pvpStrongWaL = contestInfo.Head - 1;
                    EntityManager.Inst.pvpStrongWaR = pvpFightInfo.HeadIcon - 1;

                }
                // Positive types take both sides' battery HP from RingFightMyInfo and
                // PvpFightInfo. A negative type runs neither this block nor the one above, so
                // icons, blood and names keep the previous open's values.
                if (PvpType > 0)
                {
                    var ringFightMyInfo = (RingFightMyInfo)mysArr[1];
                    var pvpFightInfo = (PvpFightInfo)mysArr[2];

                    battleWaL = ringFightMyInfo.HeadIcon - 1;
                    battleWaR = pvpFightInfo.HeadIcon - 1;
                    // A pending BuyBlood restores the left side to full and clears the flag, so it
                    // affects only this battle.
                    if (EntityManager.BuyBlood)
                    {
                        maxBloodL = 100;
                        valBloodL = 100;
                        EntityManager.BuyBlood = false;
                    }
                    else
                    {
                        maxBloodL = ringFightMyInfo.TotalBatteryHP;
                        valBloodL = ringFightMyInfo.SurplusBatteryHP;
                    }
                    maxBloodR = pvpFightInfo.TotalBatteryHP;
                    valBloodR = pvpFightInfo.SurplusBatteryHP;
                    userNameL = ringFightMyInfo.NickeName;
                    userNameR = pvpFightInfo.NickeName;
                    EntityManager.Inst.pvpUserNameL = ringFightMyInfo.NickeName;
                    EntityManager.Inst.pvpUserNameR = pvpFightInfo.NickeName;
                    EntityManager.Inst.pvpStrongWaL = ringFightMyInfo.HeadIcon - 1;
                    EntityManager.Inst.pvpStrongWaR = pvpFightInfo.HeadIcon - 1;
                }
            }

        }
        else
        {
            // Guide mode is a fixed 3v3 with preset ids and names. It is flagged through
            // isPvpGuide, which OnUpdate passes to the scene change.
            EntityManager.isPvpGuide = true;
            battleWaL = 0;
            battleWaR = 2;
            maxBloodL = 100;
            valBloodL = 100;
            maxBloodR = 100;
            valBloodR = 100;
            PvpType = 1;
            PvpMode = 3;
            arrayHuluwaL = new int[] { 0, 1, 5 };
            arrayHuluwaR = new int[] { 2, 3, 4 };
            userNameL = "蓝方";
            userNameR = "红方";
        }
        // Blood is copied to EntityManager first. Then a side whose maximum and current are both 0
        // is reset to 100/100 in both places, so the panel and the battle agree. A side showing 0
        // of 50 is kept as is.
        EntityManager.Inst.pvpMaxBloodL = maxBloodL;
        EntityManager.Inst.pvpValBloodL = valBloodL;
        EntityManager.Inst.pvpMaxBloodR = maxBloodR;
        EntityManager.Inst.pvpValBloodR = valBloodR;
        if (maxBloodL == 0 && valBloodL == 0)
        {
            maxBloodL = 100;
            valBloodL = 100;
            EntityManager.Inst.pvpMaxBloodL = 100;
            EntityManager.Inst.pvpValBloodL = 100;
        }
        if (maxBloodR == 0 && valBloodR == 0)
        {
            maxBloodR = 100;
            valBloodR = 100;
            EntityManager.Inst.pvpMaxBloodR = 100;
            EntityManager.Inst.pvpValBloodR = 100;
        }
        // Slots return to their start X before charge and _move, so the tweens begin from the same
        // place on every open.
        _initPosBef();
        charge();
        _move(arrayHuluwaL.Length, arrayHuluwaR.Length);
        tempT = 0f;
        flag_endAnim = true;
    }

    void pvpNum(int a)
    {
        PvpType = 1;
        PvpMode = a;
        PvpLeftNum = a;
        PvpRightNum = a;
        arrayHuluwaL = new int[a];
        arrayHuluwaR = new int[a];
        for (int i = 0; i < arrayHuluwaL.Length; i++)
        {
            arrayHuluwaL[i] = i;
        }
        for (int i = 0; i < arrayHuluwaR.Length; i++)
        {
            arrayHuluwaR[i] = i;
        }
        battleWaL = arrayHuluwaL[0];
        battleWaR = arrayHuluwaR[0];
        maxBloodL = 100;
        valBloodL = 100;
        maxBloodR = 100;
        valBloodR = 100;
        userNameL = "***";
        userNameR = "***";
    }

    void _GoToOverLoading()
    {
        body.GetTransition("t0").Play();
    }

    /// <summary>
    /// Drives the slide-in every frame. Once tempT passes 2.2 s, it requests the PVP scene with
    /// EntityManager.isPvpGuide and clears both flags, so the request is made once and the slide-in
    /// stops.
    /// </summary>
    protected override void OnUpdate()
    {
        _animBef();

        if (flag_endAnim)
        {
            if (tempT < 2.2f)
            {
                tempT += Time.deltaTime;
            }
            else
            {                
                EntityManager.Inst.ChangeSceneToPvp(EntityManager.isPvpGuide);
                flag_startAnim = false;
                flag_endAnim = false;
            }
        }
    }

}
