using System.Collections.Generic;
using LitJson;

/// <summary>
/// The VIP screen's data, which the recharge screen fills from the VIP list and the VIP views read:
/// the level shown (Vip), the number of levels (VipMax) and each privilege's text per level
/// (arrData[privilege][level]["Info"]). The VIP screen's script is not in this code; only its data is.
/// </summary>
public class VipMainView
{
    public static int Vip;
    public static int VipMax;
    public static Dictionary<string, Dictionary<string, JsonData>> arrData = new Dictionary<string, Dictionary<string, JsonData>>();
}
