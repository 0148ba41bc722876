/*
 * Holds a label reference for a skill name, with no behavior.
 */
using UnityEngine;

public class EvolveSkillInfoView : MonoBehaviour
{
    public UILabel M_Label_SkillName;
}
