/// <summary>
/// режим управления: автомат, ручной, ждущий
/// </summary>
public enum GunControllState
{
    Auto, Manual, WaitSwitch
}
