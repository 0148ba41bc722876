/*
 * Queues reward descriptions as underscore-separated strings and shows each one as a slider
 * message box. AddBonus only enqueues. Show drains the whole queue in one pass, asking the UI
 * system for one box per reward and filling it inside the creation callback according to the type
 * in the first field. The caller's callback goes to whichever box is created while the queue is
 * empty, and is called with 1 at once when nothing is queued. Card and rune names, stars and
 * images come from the card and rune databases, and labels come from the language system's ID
 * table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class BonusShow
{
    static private Queue<String> m_queueBonus = new Queue<string>();    // 奖励队列，格式为：类型_参数0_参数...
    static private Dictionary<String, int> m_dictWordProperties;
    static private Dictionary<String, int> m_dictBattleProperties;

    /// <summary>
    /// Bonuses wait here until the next Show; adding the same string twice shows it twice.
    /// </summary>
    static public void AddBonus(String bonus)
    {          
        m_queueBonus.Enqueue(bonus);
    }

    /// <summary>
    /// Shows queued rewards on the low message box layer.
    /// </summary>
    static public void Show(MessageBox.MessageBoxCallback callback)
    {
        Show(UISystem.Layer.Layer_MessageBox_Low, callback);
    }

    static public void Show(UISystem.Layer layerIndex, MessageBox.MessageBoxCallback callback)
    {
        // When nothing is queued, no box is created and the callback gets 1 at once.
        if (m_queueBonus.Count == 0)
        {
            if (callback != null)
                callback(1);
            return;
        }

        while (m_queueBonus.Count > 0)
        {
            // bonus is declared inside the loop, so each creation callback reads its own reward
            // string even if it runs after the loop has finished.
            string bonus = m_queueBonus.Dequeue();
            
            UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", layerIndex, (UnityEngine.GameObject layer) => {

                Slider_MsgBox box = layer.GetComponent<Slider_MsgBox>();
                // Field 0 is the reward type, and later fields are its arguments, read per case as
                // the case comments show. A type that matches no case leaves the box without Init.
                string[] values = bonus.Split('_');
                switch (values[0])
                {
                case "CoinsExp":   // CoinsExp_100_20
                    // Coin and exp amounts are passed as the raw strings from fields 1 and 2.
                    box.Init("Coin_Exp_Brief");
                    box.Set("SetTitle", "congratulations5");
                    box.Set("SetCoins", values[1]);
                    box.Set("SetExp", values[2]);   
                    
                    if (int.Parse(values[2]) > 0)
                    {
                    }
                    break;
                case "HonorCoinsExp":   // HonorCoinsExp_100_20_100
                    box.Init("Coin_Exp_Brief");
                    box.Set("SetTitle", "congratulations5");
                    box.Set("SetCoins", values[1]);
                    box.Set("SetExp", values[2]);   
                    
                    // For example, HonorCoinsExp_100_20_100 splits into four fields: coins 100,
                    // exp 20 and honor 100. Unlike CoinsExp, this box also gets AutoOnClick.
                    box.Set("SetHonor", values[3]);
                    box.AutoOnClick();

                    if (int.Parse(values[2]) > 0)
                    {
                    }
                    break;
                case "MazeCoinsExp":   // MazeCoinsExp_100_20
                    box.Init("Coin_Exp_Brief");
                    box.Set("SetTitle", "congratulations6");
                    box.Set("SetCoins", values[1]);
                    box.Set("SetExp", values[2]);  
                    
                    MessageBoxContent content = box.m_pobjContent.GetComponent<MessageBoxContent>();
                    // An exp of 0, as in MazeCoinsExp_100_0, hides both the exp sprite and the exp
                    // label. Field 2 must parse as an integer or int.Parse throws.
                    if (int.Parse(values[2]) == 0)
                    {
                        content.m_Sprite_Exp.gameObject.SetActive(false);
                        content.m_pobjLabelExp.gameObject.SetActive(false);
                    }
                    break;
                case "Coins":   // Coins_100
                    // Only field 1 is used, shown as the description next to the coin sprite.
                    box.Init("Coin_Brief");
                    box.Set("SetTitle", "恭喜你获得游戏币");
                    box.Set("SetSprite", "icon_coin_2");
                    box.Set("SetDiscp", values[1]);
                    break;
                case "Lvup":   // Lvup_1_100_100
                    // The level in the title comes from the current user data, not from the bonus
                    // string; fields 1 to 3 supply the stat gains.
                    box.Init("Title_Brief");
                    box.Set("SetTitle", "恭喜您升到了$0级");
                    string[] fillArgs = new string[1];
                    fillArgs[0] = UserData.Instance.Info.Level.ToString();
                    box.Set("FillTitle", fillArgs);


                    // The picture is the player's own avatar head, chosen by avatar and sex.
                    box.Set("SetTexture", Common.GetCardHeadPath(UserData.Instance.Info.Avatar, UserData.Instance.Info.Sex.ToString()));

                    string strArguments = String.Empty;

                    // For Lvup_1_100_100, COST+ gets 1 and FillString is given 100 from field 2
                    // for the health text. Because there is a fourth field, the friend limit text
                    // is appended and FillString is given its 100.
                    strArguments = "COST+" + values[1] + ", " + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("英雄血量+$0");
                  

                    fillArgs[0] = values[2];
                    strArguments = Common.FillString(strArguments, fillArgs);

                    // Field 3 is optional: Lvup_1_100 has three fields and shows no friend limit
                    // text.
                    if (values.Length >= 4)
                    {
                        strArguments += ", " + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("好友数量上限+$0");
                        fillArgs[0] = values[3];
                        strArguments = Common.FillString(strArguments, fillArgs);
                    }
                    box.Set("SetDiscp", strArguments);
                    break;
                case "Cards":   // Cards_1_10
                    box.Init("Icon_Brief");
                    box.Set("SetTitle", "congratulations1");

                    // An unknown card ID still shows the box, with an empty texture, an empty
                    // description and one star. The count from field 2 is set either way.
                    CardInfo card = Singleton<CardDataBase>.Instance.GetCardForID(values[1]);
                    if (card != null)
                    {
                        box.Set("SetTexture", Common.GetCardHeadPath(card.CardId));
                        box.Set("SetDiscp", card.CardName);
                        box.Set("SetStar", card.Star);
                    }
                    else
                    {
                        box.Set("SetTexture", String.Empty);
                        box.Set("SetDiscp", String.Empty);
                        box.Set("SetStar", 1);
                    }
                    box.Set("SetIconCount", values[2]);

                    break;
                case "Card":   // Card_1
                    box.Init("Icon_Brief");
                    box.Set("SetTitle", "congratulations1");

                    // Same as Cards but without a count.
                    CardInfo card2 = Singleton<CardDataBase>.Instance.GetCardForID(values[1]);
                    if (card2 != null)
                    {
                        box.Set("SetTexture", Common.GetCardHeadPath(card2.CardId));
                        box.Set("SetDiscp", card2.CardName);
                        box.Set("SetStar", card2.Star);
                    }
                    else
                    {
                        box.Set("SetTexture", String.Empty);
                        box.Set("SetDiscp", String.Empty);
                        box.Set("SetStar", 1);

                    }
                    break;
                case "MazeCard":
                    // Same layout as Card with a different title key.
                    box.Init("Icon_Brief");
                    box.Set("SetTitle", "congratulations2");

                    CardInfo card3 = Singleton<CardDataBase>.Instance.GetCardForID(values[1]);
                    if (card3 != null)
                    {
                        box.Set("SetTexture", Common.GetCardHeadPath(card3.CardId));
                        box.Set("SetDiscp", card3.CardName);
                        box.Set("SetStar", card3.Star);
                    }
                    else
                    {
                        box.Set("SetTexture", String.Empty);
                        box.Set("SetDiscp", String.Empty);
                        box.Set("SetStar", 1);
                    }
                    break;

                case "Rune":   // Rune_70201002
                    box.Init("Icon_Brief");
                    box.Set("SetTitle", "congratulations3");

                    // Rune images use the rune image path rather than the card head path, and a
                    // missing rune falls back the same way as a missing card.
                    RuneInfo rune1 = Singleton<RuneDataBase>.Instance.GetRuneForID(values[1]);
                    if (rune1 != null)
                    {
                        box.Set("SetTexture", Common.GetRuneImgPath(rune1.RuneId));
                        box.Set("SetDiscp", rune1.RuneName);
                        box.Set("SetStar", rune1.Star);
                    }
                    else
                    {
                        box.Set("SetTexture", String.Empty);
                        box.Set("SetDiscp", String.Empty);
                        box.Set("SetStar", 1);
                    }
                    break;
                case "MazeRune":
                    box.Init("Icon_Brief");
                    box.Set("SetTitle", "congratulations4");

                    // MazeRune differs from Rune only in its title key.
                    RuneInfo rune2 = Singleton<RuneDataBase>.Instance.GetRuneForID(values[1]);
                    if (rune2 != null)
                    {
                        box.Set("SetTexture", Common.GetRuneImgPath(rune2.RuneId));
                        box.Set("SetDiscp", rune2.RuneName);
                        box.Set("SetStar", rune2.Star);
                    }
                    else
                    {
                        box.Set("SetTexture", String.Empty);
                        box.Set("SetDiscp", String.Empty);
                        box.Set("SetStar", 1);
                    }
                   break;
                case "Cash":   // Cash_10
                    box.Init("Icon_Brief");
                    box.Set("SetTitle", "congratulations5");
                    // The amount from field 1 is appended directly to the localized prefix, with
                    // no separator added.
                    box.Set("SetDiscp", Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_2") + values[1]);
                    box.Set("SetSprite", "icon_dimond_2");
                    break;
                case "Ticket":   // Ticket_10
                    box.Init("Icon_Brief");
                    box.Init("Icon_Brief");
                    box.Set("SetTitle", "congratulations5");
                    // Same pattern as Cash, with the ticket prefix and sprite.
                    box.Set("SetDiscp", Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_3") + values[1]);
                    box.Set("SetSprite", "icon_piece_1");
                    break;
                case "Chip":   // Chip_10
                    box.Init("Icon_Brief");
                    box.Set("SetTitle", "congratulations5");
                    box.Set("SetDiscp", Singleton<LanguageSystem>.Instance.IDTable.GetUIString("magicChip") + values[1]);
                    box.Set("SetSprite", "icon_piece_large.jpg");
                    break;
                case "CardChip":   // CardChip_1_10
                    box.Init("Icon_CardTreating");

                    // This case writes straight to the content component instead of going through
                    // Set.
                    MessageBoxContent mbc = box.m_pobjContent.GetComponent<MessageBoxContent>();

                    CardInfo card1 = Singleton<CardDataBase>.Instance.GetCardForID(values[1]);
                    // With a known card, the description reads the card name, the localized chip
                    // text and the count from field 2, such as 10 in CardChip_1_10, and the head
                    // texture arrives later through the load callback. With an unknown card, both
                    // keep whatever the template holds.
                    if (card1 != null)
                    {
                        mbc.m_pobjLabelDiscp.text = card1.CardName + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("cardChip") + values[2];
                        ResourceSystem.Load(Common.GetCardHeadPath(card1.CardId), delegate(UnityEngine.Object texture)
                        {
                            mbc.m_pobjTextureIcon.mainTexture = texture as UnityEngine.Texture;
                        } );
                    }

                    // The sprite icon is turned on whether or not the card was found.
                    mbc.m_pobjSpriteIcon.gameObject.SetActive(true);

                    break;
                case "MostCards":
                    box.Init("MostIcon_Brief");
                    MostIconBoxContent content1 = box.m_pobjContent.GetComponent<MostIconBoxContent>();

                    // IDs in field 1 are separated by '*' because '_' already separates fields.
                    // MostCards_101*102*103 yields three IDs, so slots 1 to 3 are filled, each
                    // with count "0".
                    string[] carIDs = values[1].Split('*');
                    DebugLog.Log(carIDs.Length);
                    content1.HideIcon(false);
                    // One to six IDs fill that many slots; seven or more match no branch, so no
                    // slot is set.
                    if (carIDs.Length == 1)
                    {
                        content1.SetTexture1(carIDs[0], "0");
                    }
                    else if (carIDs.Length == 2)
                    {
                        content1.SetTexture1(carIDs[0], "0");
                        content1.SetTexture2(carIDs[1], "0");
                    }
                    else if (carIDs.Length == 3)
                    {
                        content1.SetTexture1(carIDs[0], "0");
                        content1.SetTexture2(carIDs[1], "0");
                        content1.SetTexture3(carIDs[2], "0");
                    }
                    else if (carIDs.Length == 4)
                    {
                        content1.SetTexture1(carIDs[0], "0");
                        content1.SetTexture2(carIDs[1], "0");
                        content1.SetTexture3(carIDs[2], "0");
                        content1.SetTexture4(carIDs[3], "0");
                    }
                    else if (carIDs.Length == 5)
                    {
                        content1.SetTexture1(carIDs[0], "0");
                        content1.SetTexture2(carIDs[1], "0");
                        content1.SetTexture3(carIDs[2], "0");
                        content1.SetTexture4(carIDs[3], "0");
                        content1.SetTexture5(carIDs[4], "0");
                    }
                    else if (carIDs.Length == 6)
                    {
                        content1.SetTexture1(carIDs[0], "0");
                        content1.SetTexture2(carIDs[1], "0");
                        content1.SetTexture3(carIDs[2], "0");
                        content1.SetTexture4(carIDs[3], "0");
                        content1.SetTexture5(carIDs[4], "0");
                        content1.SetTexture6(carIDs[5], "0");
                    }                   
                    break;
                case "MostCardChips":
                    box.Init("MostIcon_Brief");
                    MostIconBoxContent content2 = box.m_pobjContent.GetComponent<MostIconBoxContent>();

                    DebugLog.Log(values.Length);
                    content2.HideIcon(false);
                    // Here each field after the type is one card written as "ID*count", so
                    // values.Length minus 1 is the number of slots. MostCardChips_101*5_102*3 has
                    // three fields and fills slot 1 with card 101, count 5, and slot 2 with card
                    // 102, count 3. Two to seven fields are handled, and each field must contain
                    // '*' or reading index 1 throws.
                    if (values.Length == 2)
                    {
                        string[] carIDs1 = values[1].Split('*');
                        content2.SetTexture1(carIDs1[0], carIDs1[1]);
                    }
                    else if (values.Length == 3)
                    {
                        string[] carIDs2 = values[1].Split('*');
                        content2.SetTexture1(carIDs2[0], carIDs2[1]);
                        carIDs2 = values[2].Split('*');
                        content2.SetTexture2(carIDs2[0], carIDs2[1]);

                    }
                    else if (values.Length == 4)
                    {
                        string[] carIDs3 = values[1].Split('*');
                        content2.SetTexture1(carIDs3[0], carIDs3[1]);
                        carIDs3 = values[2].Split('*');
                        content2.SetTexture2(carIDs3[0], carIDs3[1]);
                        carIDs3 = values[3].Split('*');
                        content2.SetTexture3(carIDs3[0], carIDs3[1]);
                    }
                    else if (values.Length == 5)
                    {
                        string[] carIDs4 = values[1].Split('*');
                        content2.SetTexture1(carIDs4[0], carIDs4[1]);
                        carIDs4 = values[2].Split('*');
                        content2.SetTexture2(carIDs4[0], carIDs4[1]);
                        carIDs4 = values[3].Split('*');
                        content2.SetTexture3(carIDs4[0], carIDs4[1]);
                        carIDs4 = values[4].Split('*');
                        content2.SetTexture4(carIDs4[0], carIDs4[1]);
                    }
                    else if (values.Length == 6)
                    {
                        string[] carIDs5 = values[1].Split('*');
                        content2.SetTexture1(carIDs5[0], carIDs5[1]);
                        carIDs5 = values[2].Split('*');
                        content2.SetTexture2(carIDs5[0], carIDs5[1]);
                        carIDs5 = values[3].Split('*');
                        content2.SetTexture3(carIDs5[0], carIDs5[1]);
                        carIDs5 = values[4].Split('*');
                        content2.SetTexture4(carIDs5[0], carIDs5[1]);
                        carIDs5 = values[5].Split('*');
                        content2.SetTexture5(carIDs5[0], carIDs5[1]);
                    }
                    else if (values.Length == 7)
                    {
                        string[] carIDs6 = values[1].Split('*');
                        content2.SetTexture1(carIDs6[0], carIDs6[1]);
                        carIDs6 = values[2].Split('*');
                        content2.SetTexture2(carIDs6[0], carIDs6[1]);
                        carIDs6 = values[3].Split('*');
                        content2.SetTexture3(carIDs6[0], carIDs6[1]);
                        carIDs6 = values[4].Split('*');
                        content2.SetTexture4(carIDs6[0], carIDs6[1]);
                        carIDs6 = values[5].Split('*');
                        content2.SetTexture5(carIDs6[0], carIDs6[1]);
                        carIDs6 = values[6].Split('*');
                        content2.SetTexture6(carIDs6[0], carIDs6[1]);
                    }
                    break;                
                }

                // The queue length is read when this creation callback runs, not when the box was
                // requested. If CreateMessageBox runs the callback immediately, only the box for
                // the last dequeued reward gets the caller's callback. If it runs later, after the
                // loop has emptied the queue, every box gets it.
                if(m_queueBonus.Count == 0)
                box.SetCallback(callback);
            } );
        }

        // Leaves the queue empty for the next round of AddBonus calls.
        m_queueBonus.Clear();        
    }
}
