/*
 * Shows the avatar picker. Init hides the settings menu's clear button, requests the owned avatar
 * card ids, and shows the current avatar. The response handler builds one header per eligible card
 * and activates the owned ones. It also sets the scroll limit, which Update uses to keep the
 * list's y between 0 and bottomPostion.
 */
using UnityEngine;
using JALVEDOR.Protocol.HTTP;
using LitJson;

public class HeadersInterface : MonoBehaviour
{
    GameObject m_objMenuSetInterface = null;

    public GameObject m_objHeaderPrefab = null;

    public UIGrid m_objGrids = null;

    public UITexture headview = null;

    public Transform ListPostion;

    /// <summary>
    /// This defaults to 0, so the list cannot scroll until GetAllAvatars has filled the grid.
    /// </summary>
    private float bottomPostion;

    private float GetBottonPostion()
    {
        int n32ObjCount = 0;
        Transform tranHeaderList = ListPostion.GetChild(0);

        for (int n32Index = 0; n32Index < tranHeaderList.childCount; n32Index++)
        {
            if (tranHeaderList.GetChild(n32Index).gameObject.activeSelf == true)
            {
                n32ObjCount++;
            }

        }
        // Four headers fit per row and each row is 140 units tall, so the integer division counts
        // only full rows; 280 is subtracted for the rows already visible. For example, 13 active
        // headers give 140*3-280 = 140, and anything under 12 gives a limit of zero.
        float limit = 140 * (n32ObjCount / 4) - 280;
        return Mathf.Max(limit, 0f);
    }

    void Update()
    {
        if (ListPostion.localPosition.y < 0)
        {
            ListPostion.localPosition = new Vector3(ListPostion.localPosition.x, 0, ListPostion.localPosition.z);
        }

		// This second clamp holds y at or under bottomPostion, which is never negative.
		if(ListPostion.localPosition.y > bottomPostion)
		{
			ListPostion.localPosition = new Vector3(ListPostion.localPosition.x, bottomPostion, ListPostion.localPosition.z);
		}
    }
    /// <summary>
    /// The clear button is hidden while the picker is open. It is restored when the request fails,
    /// and the menu's return handler restores it when the picker is closed.
    /// </summary>
    public void Init(GameObject obj)
    {
        if (Menu_SetInterface.m_Button_ClearEx != null)
        {
            if (Menu_SetInterface.m_Button_ClearEx.activeSelf == true)
            {
                Menu_SetInterface.m_Button_ClearEx.SetActive(false);
            }
        }
        m_objMenuSetInterface = obj;

        HttpClient.Instance.Request("card.php?do=GetAvatarCardids", null, GetAllAvatars);

        UISystem.Instance.ShowLoading(obj);
        ChangeView(UserData.Instance.Info.Avatar);
    }
    void GetAllAvatars(Response res)
    {
        UISystem.Instance.OnLoadOK(m_objMenuSetInterface);
        if (res.NetError == true || res.Success == false)
        {
            if (Menu_SetInterface.m_Button_ClearEx != null)
            {
                if (Menu_SetInterface.m_Button_ClearEx.activeSelf == false)
                {
                    Menu_SetInterface.m_Button_ClearEx.SetActive(true);
                }
            }
            // When the request fails, the picker removes itself and no headers are built.
            Object.Destroy(gameObject);
            return;
        }

        DebugLog.Log(res.Data.ToJson());

        // The first header, named "000000", is built with no card info.
        GameObject obj = GameObject.Instantiate(m_objHeaderPrefab) as GameObject;
        obj.transform.parent = m_objGrids.gameObject.transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = Vector3.one;
        obj.name = "000000";
        obj.GetComponent<HeaderPrefab>().Init(m_objMenuSetInterface, null, this);
        CardInfo[] infos = Singleton<CardDataBase>.Instance.GetCards(CardMask.ALL);

        for (int i = 0; i < infos.Length; ++i)
        {
            int n32race = int.Parse(infos[i].Race);
            // Only cards whose Race parses to one of the listed values get a header. Race and
            // CardId must be integer strings, because int.Parse throws otherwise.
            if (n32race != 99 && n32race != 1 && n32race != 2 && n32race != 3 && n32race != 4 && n32race != 96 && n32race != 95) {
                continue;
            }
            // Cards with ids from 7000 to 7999 inclusive are skipped.
            if (int.Parse(infos[i].CardId) > 7999 || int.Parse(infos[i].CardId) < 7000)
            {
                GameObject newobj = GameObject.Instantiate(m_objHeaderPrefab) as GameObject;
                newobj.transform.parent = m_objGrids.gameObject.transform;
                newobj.transform.localPosition = new Vector3(0, 0, 0);
                newobj.transform.localScale = Vector3.one;
                // The name encodes race, star and a ten-digit zero-padded id. The owned-card
                // lookup below rebuilds exactly this string to find the header.
                string cardid = int.Parse(infos[i].CardId).ToString("0000000000");
                newobj.name = infos[i].Race + "_" + infos[i].Star + "_" + cardid;
                newobj.GetComponent<HeaderPrefab>().Init(m_objMenuSetInterface, infos[i], this);
            }
        }
        for (int i = 0; i < res.Data["CardIds"].Count; ++i)
        {
            CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(res.Data["CardIds"][i].ToString());
            string cardid = int.Parse(info.CardId).ToString("0000000000");
            Transform trans = m_objGrids.gameObject.transform.FindChild(info.Race + "_" + info.Star + "_" + cardid);
            // Owned ids that have no header, such as cards filtered out above, are ignored.
            if (trans)
            {
                trans.gameObject.GetComponent<HeaderPrefab>().Active(info);
            }
        }

        bottomPostion = GetBottonPostion();
        m_objGrids.Reposition();
    }
    public void ChangeView(string id)
    {
        // This tests the stored avatar, not the id argument. The sex-specific head path is used
        // only when the stored avatar is "0".
        if (UserData.Instance.Info.Avatar.ToString().CompareTo("0") != 0)
        {
            Debug.Log("aaaaaaaaaaaa");
            ResourceSystem.Load(Common.GetCardHeadPath(id), delegate(UnityEngine.Object asset)
            {
                headview.mainTexture = asset as Texture;
            });
        }
        else {
            Debug.Log("aaaaaadddaaaaaa");
            ResourceSystem.Load(Common.GetCardHeadPath(id, UserData.Instance.Info.Sex.ToString()), delegate(UnityEngine.Object asset)
            {
                headview.mainTexture = asset as Texture;
            });
        }
    }
}
