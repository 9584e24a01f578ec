/*
 * A pooled pickup. Spawn makes it active; the player touching it while active raises
 * PlayerHitPowerUp and despawns it. Despawn hides it and raises DespawnPowerUp so its owner can
 * take it back into the pool.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public delegate void PowerUpEventHandler<T>(T args);
    public event PowerUpEventHandler<GameObject> PlayerHitPowerUp;
    public event PowerUpEventHandler<GameObject> DespawnPowerUp;

    private bool isActive;

    public bool IsActive
    {
        get { return isActive; }
    }

    public virtual void Spawn()
    {
        isActive = true;
    }

    public virtual void Despawn()
    {
        isActive = false;
        gameObject.SetActiveRecursively(false);
        OnDespawnPowerUp();
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (isActive && other.gameObject.CompareTag("Player"))
        {
            OnPlayerHitPowerUp();
            Despawn();
        }
    }

    protected virtual void OnPlayerHitPowerUp()
    {
        if (PlayerHitPowerUp != null)
        {
            PlayerHitPowerUp(gameObject);
        }
    }

    protected virtual void OnDespawnPowerUp()
    {
        if (DespawnPowerUp != null)
        {
            DespawnPowerUp(gameObject);
        }
    }
}
