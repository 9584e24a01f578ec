/*
 * An invincibility pickup: adds one invincibility to the stock; lifeTime is the length it reports.
 */
public class PowerUpInvincibility : PowerUp
{
    public float lifeTime = 10f;
}
