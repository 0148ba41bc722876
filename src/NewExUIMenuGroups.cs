/// <summary>
/// The channel menu and goods pages of the newer recharge screen (NewRecharge): the same as the older one's.
/// </summary>
public class NewExUIMenuGroups : ExUIMenuGroups
{
}
