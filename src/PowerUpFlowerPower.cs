/*
 * A flower pickup: gives the player powerUpValue petals.
 */
public class PowerUpFlowerPower : PowerUp
{
    public int powerUpValue = 1;
}
