/*
 * Applies damage to a character's health on the server and sends the result to clients, where
 * subscribers' coroutines are queued as parallel animations. TakeDamage lowers the current value,
 * reports rounded amounts per damage type, then kills the character if it is now dead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class Health : VolatileStat
{
    public delegate void OnDeathHandler();

    public delegate IEnumerator ClientDamageDelegate(int amount, int physicalDamage, int magicalDamage, int trueDamage, int healing);

    public event ClientDamageDelegate OnClientDamageUpdate;

    public delegate IEnumerator ClientBonusValueDelegate(float currentMax, float currentValue);

    public event ClientBonusValueDelegate OnBonusValueUpdate;

    /// <summary>
    /// Takes the damage off the current value and shows the amounts per type on clients; a
    /// character brought to zero dies.
    /// </summary>
    [Server]
    public void TakeDamage(Damage damage)
    {
        CurrentValue -= damage.Total;
        // The current value is rounded up, so 0.2 left shows as 1 rather than 0. Healing is always
        // 0 on this path.
        RpcUpdateClientSide(Mathf.CeilToInt(CurrentValue), Mathf.RoundToInt(damage[DamageType.PHYSICAL]),
            Mathf.RoundToInt(damage[DamageType.MAGICAL]), Mathf.RoundToInt(damage[DamageType.TRUE]), 0);
        CharacterData character = GetComponent<CharacterData>();
        if (character != null && character.IsDead)
        {
            character.Die();
        }
    }

    [ClientRpc]
    private void RpcUpdateClientSide(int amount, int physicalDamage, int magicalDamage, int trueDamage, int healing)
    {
        // With no subscriber, nothing is queued, so the update is dropped.
        if (this.OnClientDamageUpdate == null)
        {
            return;
        }

        // The event is invoked once to build the coroutine. With several subscribers, only the
        // last one's enumerator is queued.
        ClientAnimator.Instance.EnqueueParallelAnimation(
            this.OnClientDamageUpdate(amount, physicalDamage, magicalDamage, trueDamage, healing),
            "HEALTH CHANGE " + this.name);
    }
    
    [ClientRpc]
    private void RpcOnbonusValueChange(float currentMax, float currentValue) 
    {
        if (this.OnBonusValueUpdate == null)
        {
            return;
        }

        ClientAnimator.Instance.EnqueueParallelAnimation(this.OnBonusValueUpdate(currentMax, currentValue), "MAX HEALTH CHANGE " + this.name);
    }
}
