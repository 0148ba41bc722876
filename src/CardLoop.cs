using System;
using UnityEngine;

/// <summary>
/// A scrolling row of card tiles (UICardElement) to pick from; the tapped tile becomes the
/// selected one, and onFinished tells the owner the row has settled.
/// </summary>
public class CardLoop : MonoBehaviour
{
    /// <summary>The payload of OnEquipElement: a tile's id and whether it is now equipped.</summary>
    public class EquipStruct
    {
        public string id;
        public bool equip;
    }

    /// <summary>Lets a tutorial step hold the row and select a card of it ("Card_&lt;id&gt;", "UserCard_&lt;id&gt;").</summary>
    public class CardLoopIWrapper : IUIWrapper
    {
        CardLoop m_pobjLoop;

        public CardLoopIWrapper(CardLoop loop)
        {
            m_pobjLoop = loop;
        }

        public void Pause()
        {
            m_pobjLoop.m_bPaused = true;
        }

        public void Resume()
        {
            m_pobjLoop.m_bPaused = false;
        }

        public void Control(string param)
        {
            string id = param.Substring(param.LastIndexOf('_') + 1);
            foreach (Transform child in m_pobjLoop.transform)
            {
                UICardElement element = child.GetComponent<UICardElement>();
                if (element != null && (element.ID == id || element.cardId == id))
                {
                    m_pobjLoop.m_objSelectCard = child.gameObject;
                    m_pobjLoop.Finished();
                    return;
                }
            }
        }
    }

    public GameObject m_objCardElement;
    public Action onFinished;
    public CardLoopIWrapper m_CardLoopIWrapper;

    GameObject m_objSelectCard;
    Func<string, bool, bool> m_pfunEquip;
    Action<bool> m_pfunDetails;
    bool m_bPaused;

    public GameObject SelectCardObj
    {
        get { return m_objSelectCard; }
    }

    void Awake()
    {
        m_CardLoopIWrapper = new CardLoopIWrapper(this);
    }

    public void Init(Func<string, bool, bool> onEquip, Action<bool> onDetails)
    {
        m_pfunEquip = onEquip;
        m_pfunDetails = onDetails;
    }

    public void addCardElement(string id, int level, bool equip)
    {
        GameObject tile = Instantiate(m_objCardElement) as GameObject;
        tile.transform.parent = transform;
        tile.transform.localScale = Vector3.one;
        UICardElement element = tile.GetComponent<UICardElement>();
        element.setCard(id, level, equip);
        if (m_pfunEquip != null)
        {
            element.m_OnGUIClickCardEquip = new UICardElement.OnGUIClickCardEquip(m_pfunEquip);
        }
        if (m_pfunDetails != null)
        {
            element.m_OnGUISeeDetails = new UICardElement.OnGUISeeDetails(m_pfunDetails);
        }
    }

    /// <summary>Selects the first tile (none when the row is empty).</summary>
    public void Recenter(bool bImmediate)
    {
        m_objSelectCard = transform.childCount > 0 ? transform.GetChild(0).gameObject : null;
        Finished();
    }

    public void Clear()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        transform.DetachChildren();
        m_objSelectCard = null;
    }

    /// <summary>Sent up by a tapped tile.</summary>
    void OnClickCard(Transform tile)
    {
        if (m_bPaused)
        {
            return;
        }
        m_objSelectCard = tile.gameObject;
        Finished();
    }

    void Finished()
    {
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
