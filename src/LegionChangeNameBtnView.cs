/*
 * Relays OnShowChangeLegionNameView as a ShowChangeLegionNameView broadcast through UISystem.
 */
using UnityEngine;
using ClientCommon;
public class LegionChangeNameBtnView : MonoBehaviour {

	private void OnShowChangeLegionNameView()
	{
		UISystem.Instance.BroadcastMessage("ShowChangeLegionNameView");
	}
}
