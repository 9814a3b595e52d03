/// <summary>
/// Bonus kinds beyond the ship types 0..9: the power-up and super-power boosters, and the common
/// power item that raises the gun by one level.
/// </summary>
public enum TypeSpaceShip
{
    POWER_UP = 10,
    SUPER_POWER = 11,
    REVIVAL = 20
}
