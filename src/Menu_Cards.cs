/*
 * Card collection screen with five tab buttons. On load it fetches the ids of the cards the user
 * owns. For the chosen tab it instantiates one tile under a grid for each matching card from
 * CardDataBase, then activates the tiles whose ids the server returned. A tab click slides the
 * buttons so the chosen one sits left, rebuilds the grid if the tab changed and resets scrolling.
 * Update clamps the list's vertical position between zero and a bottom limit derived from the
 * count of active tiles. m_listButton and _response are filled in OnLoad and the load reply, and
 * every later handler reads them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class Menu_Cards : MonoBehaviour 
{
    public Transform ListPostion;
    public GameObject m_objElementPrefab;
    public UIGrid m_objGrids;

    public UIButton m_uiButtonBackground1;
    public UIButton m_uiButtonBackground2;
    public UIButton m_uiButtonBackground3;
    public UIButton m_uiButtonBackground4;
    public UIButton m_uiButtonBackground5;

    public UISprite m_uiSpriteBackground1;
    public UISprite m_uiSpriteBackground2;
    public UISprite m_uiSpriteBackground3;
    public UISprite m_uiSpriteBackground4;
    public UISprite m_uiSpriteBackground5;

    //button爪牙状态
    private bool m_bChangeColor1 = false;
    //button军臣状态
    private bool m_bChangeColor2 = false;
    //button杀戮状态
    private bool m_bChangeColor3 = false;
    //button王国状态
    private bool m_bChangeColor4 = false;
    //button特殊状态
    private bool m_bChangeColor98 = false;

    private List<GameObject> m_objForest = new List<GameObject>();//爪牙
    private List<GameObject> m_objHell = new List<GameObject>();//军臣
    private List<GameObject> m_objSavage = new List<GameObject>();//杀戮
    private List<GameObject> m_objKingdom = new List<GameObject>();//王国
    private List<GameObject> m_objSpecial = new List<GameObject>();//特殊
    private List<GameObject> m_objCards = new List<GameObject>();

    /// <summary>
    /// Holds the five tab buttons so the handlers can loop over them; it is filled in OnLoad, so no
    /// handler that reads it may run before that.
    /// </summary>
    private UIButton[] m_listButton = new UIButton[5];

    /// <summary>
    /// Upper limit for ListPostion's local y, recomputed by GetBottonPostion after the first build
    /// and after each tab click; Update clamps to it.
    /// </summary>
    private float bottomPostion;
    /// <summary>
    /// Reply from GetUserCardIds; UpdateEx reads its CardIds array on every rebuild, so it must be
    /// set before any tab is built.
    /// </summary>
    private LitJson.JsonData _response;

    void OnLoad(UISystem.LoadOperation op)
    {
        m_listButton[0] = m_uiButtonBackground1;
        m_listButton[1] = m_uiButtonBackground2;
        m_listButton[2] = m_uiButtonBackground3;
        m_listButton[3] = m_uiButtonBackground4;
        m_listButton[4] = m_uiButtonBackground5;

        // Marks the load as pending; OnAckGetUserCardIds ends it with OnLoadOK.
        op.bInLoading = true;
        HttpClient.Instance.Request("card.php?do=GetUserCardIds", null, OnAckGetUserCardIds);
    }

    void OnAckGetUserCardIds(Response res)
    {
        // OnLoadOK comes before the result check so the loading state ends on failure too; a
        // failed request closes the screen.
        UISystem.Instance.OnLoadOK(this.gameObject);
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.Backward(this.gameObject);
            return;
        }

        _response = res.Data;

        // Puts the Kingdom button in its chosen position (35 left) and every other button in its
        // rest position (35 right), each only if it is not already there, so the tabs start as if
        // Kingdom had been clicked.
        for (int i = 0; i < m_listButton.Length;i++ )
        {
            if (m_listButton[i].name == "button_Kingdom")
            {
                if (m_listButton[i].transform.localPosition.x > -80)
                {
                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(-35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
            else
            {
                if (m_listButton[i].transform.localPosition.x < -85)
                {
                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
        }

        // First fill of the grid; no tiles exist yet, so OnClearList is not needed.
        UpdateEx((int)CardType.CT_KINGDOM);

        bottomPostion = GetBottonPostion();
    }

    /// <summary>
    /// Builds the tiles for one card type in two passes. The first pass walks every card from
    /// CardDataBase and instantiates a tile under the grid for each card that passes the filter.
    /// The second pass takes each id in _response["CardIds"], rebuilds the tile name and activates
    /// the matching tile. m_objCards is only cleared here, not destroyed, so callers must run
    /// OnClearList first or the old tiles stay in the grid.
    /// </summary>
    void UpdateEx(int type)
    {
        m_objCards.Clear();
        CardInfo[] cards = CardDataBase.Instance.GetCards(CardMask.All);
        for (int i = 0; i < cards.Length; ++i)
        {

            // int.Parse throws if Race is not an integer string.
            int race = int.Parse(cards[i].Race);
            // The special tab takes races 99, 96 and 95. Every other tab takes cards whose race
            // equals the CardType value, leaving out race 99 and ids 7000 through 7999.
            if (type == (int)CardType.CT_SPECIAL)
            {
                if (race == 99 || race == 96 || race == 95)
                {
                    GameObject obj = UnityEngine.Object.Instantiate(m_objElementPrefab) as GameObject;
                    obj.transform.parent = m_objGrids.gameObject.transform;
                    // Tiles start at the grid origin with unit scale; Reposition at the end lays
                    // them out.
                    obj.transform.localPosition = new Vector3(0, 0, 0);
                    obj.transform.localScale = Vector3.one;

                    // The name is Race_Star_id with the id zero-padded to ten digits. For example,
                    // race 3, star 5 and id 1024 give 3_5_0000001024, and the padding makes the
                    // string order of ids match their numeric order. The second pass rebuilds this
                    // exact name to find the tile, so both places must stay in step.
                    string strCardId = int.Parse(cards[i].CardId).ToString("0000000000");
                    obj.name = cards[i].Race + "_" + cards[i].Star + "_" + strCardId;
                    obj.GetComponent<CardElement>().Init(cards[i]);

                    m_objCards.Add(obj);
                }
            }
            else
            {
                if (race != 99)
                {
                    if (race == type)
                    {
                        // Ids 7000 through 7999 are left out of the normal tabs.
                        if (int.Parse(cards[i].CardId) > 7999 || int.Parse(cards[i].CardId) < 7000)
                        {
                            GameObject obj = UnityEngine.Object.Instantiate(m_objElementPrefab) as GameObject;
                            obj.transform.parent = m_objGrids.gameObject.transform;
                            obj.transform.localPosition = new Vector3(0, 0, 0);
                            obj.transform.localScale = Vector3.one;

                            // Same naming as in the special branch; the owned-card lookup below
                            // depends on it.
                            string strCardId = int.Parse(cards[i].CardId).ToString("0000000000");
                            obj.name = cards[i].Race + "_" + cards[i].Star + "_" + strCardId;
                            obj.GetComponent<CardElement>().Init(cards[i]);

                            m_objCards.Add(obj);
                        }

                    }
                }

            }


        }

        // Each returned id is looked up, turned into a tile name and searched for among the grid's
        // direct children. Ids whose card is not in the current tab find no tile and are skipped.
        for (int i = 0; i < _response["CardIds"].Count; ++i)
        {
            CardInfo info = CardDataBase.Instance.GetCardForID(_response["CardIds"][i].ToString());
            // Ids missing from CardDataBase are logged and skipped.
            if (info == null)
            {
                DebugLog.Log("don't find cardid " + _response["CardIds"][i].ToString());
                continue;
            }

            string strCardId = int.Parse(info.CardId).ToString("0000000000");
            string cardName = info.Race + "_" + info.Star + "_" + strCardId;
            Transform tile = m_objGrids.gameObject.transform.FindChild(cardName);
            if (tile)
            {
                tile.gameObject.GetComponent<CardElement>().Active(info);
            }
        }

        m_objGrids.Reposition();
    }

    /// <summary>
    /// Counts the active children of ListPostion's first child and turns the count into 140 units
    /// per full row of five, minus 280. Integer division drops a partial row: 23 active gives 23/5
    /// = 4, so 140*4 - 280 = 280, while 7 active gives 140 - 280 = -140.
    /// </summary>
    float GetBottonPostion()
    {
        int cnt = 0;
        Transform parent = ListPostion.GetChild(0);
        for (int i = 0; i < parent.childCount;i++ )
        {
            if (parent.GetChild(i).gameObject.activeSelf)
                cnt += 1;
        }


        return 140 * (cnt / 5) - 280;
    }

    /// <summary>
    /// Runs after every tab click: it refreshes the scroll limit, resets the draggable panel that
    /// is the grid's parent and returns ListPostion to y 0.
    /// </summary>
    void Back()
    {
        bottomPostion = GetBottonPostion();

        m_objGrids.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        ListPostion.localPosition = new Vector3(ListPostion.localPosition.x, 0, ListPostion.localPosition.z);
    }

    /// <summary>
    /// Clamps ListPostion's y each frame to 0 at the top and bottomPostion at the bottom. The
    /// bottom check runs last, so when bottomPostion is negative (fewer than ten active children),
    /// y ends at bottomPostion.
    /// </summary>
    void Update()
    {
        if (ListPostion.localPosition.y < 0)
            ListPostion.localPosition = new Vector3(ListPostion.localPosition.x, 0, ListPostion.localPosition.z);
        if ( ListPostion.localPosition.y > bottomPostion)
            ListPostion.localPosition = new Vector3(ListPostion.localPosition.x, bottomPostion, ListPostion.localPosition.z);
    }

    /// <summary>
    /// DestroyImmediate removes the tiles at once. With a deferred Destroy, the tile-name lookup in
    /// the next UpdateEx could still find an old tile with the same name.
    /// </summary>
    void OnClearList()
    {
        for(int i = 0; i < m_objCards.Count;i++)
        {
            UnityEngine.Object.DestroyImmediate(m_objCards[i]);
        }
        m_objCards.Clear();
    }


    void OnBackButton()
    {
        UISystem.Instance.Backward(this.gameObject);
    }

    /// <summary>
    /// The four handlers below repeat this with their own button name and CardType. A button whose
    /// x is above -80 is at rest, so the clicked tab rebuilds the grid and slides 35 left, while
    /// any other button left of -85 slides 35 right back to rest. For example, a button resting at
    /// -60 moves to -95 when chosen and back to -60 when another tab is chosen. Clicking the tab
    /// already chosen skips the rebuild, but Back still runs.
    /// </summary>
    void OnClickHell()
    {
        for (int i = 0; i < m_listButton.Length; i++)
        {
            if (m_listButton[i].name == "button_Hell")
            {
                if (m_listButton[i].transform.localPosition.x > -80)
                {
                    OnClearList();
                    UpdateEx((int)CardType.CT_HELL);

                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(-35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
            else
            {
                if (m_listButton[i].transform.localPosition.x < -85)
                {
                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
        }

        Back();
    }

    /// <summary>
    /// Same pattern for the Kingdom tab, the tab built on load.
    /// </summary>
    void OnClickKingdom()
    {
        for (int i = 0; i < m_listButton.Length; i++)
        {
            if (m_listButton[i].name == "button_Kingdom")
            {
                if (m_listButton[i].transform.localPosition.x > -80)
                {
                    OnClearList();
                    UpdateEx((int)CardType.CT_KINGDOM);

                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(-35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
            else
            {
                if (m_listButton[i].transform.localPosition.x < -85)
                {
                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
        }

        Back();
    }

    void OnClickSavage()
    {
        for (int i = 0; i < m_listButton.Length; i++)
        {
            if (m_listButton[i].name == "button_Savage")
            {
                if (m_listButton[i].transform.localPosition.x > -80)
                {
                    OnClearList();
                    UpdateEx((int)CardType.CT_SAVAGE);

                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(-35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
            else
            {
                if (m_listButton[i].transform.localPosition.x < -85)
                {
                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
        }

        Back();
    }

    void OnClickForest()
    {
        for (int i = 0; i < m_listButton.Length; i++)
        {
            if (m_listButton[i].name == "button_Forest")
            {
                if (m_listButton[i].transform.localPosition.x > -80)
                {
                    OnClearList();
                    UpdateEx((int)CardType.CT_FOREST);

                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(-35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
            else
            {
                if (m_listButton[i].transform.localPosition.x < -85)
                {
                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
        }

        Back();
    }

    /// <summary>
    /// Same pattern; UpdateEx's special branch picks cards by race list rather than by the CardType
    /// value.
    /// </summary>
    void OnClickSpecial()
    {
        for (int i = 0; i < m_listButton.Length; i++)
        {
            if (m_listButton[i].name == "button_Special")
            {
                if (m_listButton[i].transform.localPosition.x > -80)
                {
                    OnClearList();
                    UpdateEx((int)CardType.CT_SPECIAL);

                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(-35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
            else
            {
                if (m_listButton[i].transform.localPosition.x < -85)
                {
                    TweenPosition tp = TweenPosition.Begin(m_listButton[i].gameObject, 0.1f, m_listButton[i].transform.localPosition + new Vector3(35, 0, 0));
                    tp.method = UITweener.Method.EaseIn;
                }
            }
        }

        Back();
    }


}
