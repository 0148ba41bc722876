using UnityEngine;

/// <summary>
/// One new-skill candidate in the evolve screen's centred skill list: it shows the skill's name
/// (through the EvolveSkillInfoView beside it) and picks the skill when tapped or when the list
/// comes to rest with it in the centre.
/// </summary>
public class EvolveMainSKillItemView : MonoBehaviour
{
    public EvolveMainView m_SelectGroup;

    int m_n32ID;

    public void SetTxt(string skillId)
    {
        m_n32ID = int.Parse(skillId);
        GetComponent<EvolveSkillInfoView>().M_Label_SkillName.text = Singleton<SkillDataBase>.Instance.GetSkillData(skillId).Name;
    }

    void OnClick()
    {
        m_SelectGroup.OnEvolveClickElement(m_n32ID);
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            m_SelectGroup.EnableSelfReset();
        }
    }

    /// <summary>Broadcast when the skill list stops moving: the centred item is the pick.</summary>
    void UpdateEvolveMainSKillItemView()
    {
        if (m_SelectGroup.center.centeredObject == gameObject)
        {
            m_SelectGroup.OnEvolveClickElement(m_n32ID);
        }
    }
}
