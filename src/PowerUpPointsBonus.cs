/*
 * A points pickup: adds pointBonusValue to the score (times the multiplier).
 */
public class PowerUpPointsBonus : PowerUp
{
    public int pointBonusValue = 100;
}
