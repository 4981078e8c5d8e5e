/*
 * Relays each call it receives to the assigned _baseEnemy, with one forwarding method per enemy
 * action and no state of its own. Public methods on a component like this can be picked as Unity
 * animation event handlers, so clip events on this object reach the enemy logic.
 */
using UnityEngine;

public class EnemyAnimationEvent : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before any method runs; every method dereferences it with no null check, so
    /// an unset field throws NullReferenceException.
    /// </summary>
    public CBaseEmemy _baseEnemy;
    
    public void EventPreAttackNotice()
    {
        _baseEnemy.EventPreAttackNotice();
    }
    
    public void EventAttackNotie()
    {
        _baseEnemy.EventAttackNotie();
    }
    
    public void EventAttackNoticeDisable( float time = 0 )
    {
        _baseEnemy.EventAttackNoticeDisable( time );
    }

    public void EventReadyToNextAttack()
    {
        _baseEnemy.ReadyToNextAttack();
    }
    
    public void EventAttackActive()
    {
        _baseEnemy.AttackActive();
    }

    public void EventMonsterSkill1()
    {
        _baseEnemy.MonsterSkill1();
    }

    public void EventSwordAttack()
    {
        _baseEnemy.EventSwordAttack();
    }

    public void EventSwordAttack2()
    {
        _baseEnemy.EventSwordAttack2();
    }
    
    public void EventWolfAttack()
    {
        _baseEnemy.EventWolfAttack();
    }
    
    
    public void MonsterSkillMeteoStart()
    {
        _baseEnemy.MonsterSkillMeteoStart();
    }
    
    public void MonsterSkillMeteoEnd()
    {
        _baseEnemy.MonsterSkillMeteoEnd();
    }

    public void EventMonsterSkill2()
    {
        _baseEnemy.MonsterSkill2();
    }

    public void EventWolfMonsterPreAttack()
    {
        _baseEnemy.EventWolfMonsterPreAttack();
    }
    
    public void EventMonsterPreAttack()
    {
        _baseEnemy.EventMonsterPreAttack();
    }
    
    public void EventMonsterEndPreAttack()
    {
        _baseEnemy.EventMonsterEndPreAttack();
    }
    
    public void EventMonsterSkill3()
    {
        _baseEnemy.MonsterSkill3();
    }

    public void EventDeadEffect()
    {
        _baseEnemy.EventDeadEffect();
    }

    /// <summary>
    /// Makes the same call as EventReadyToNextAttack, so either name reaches ReadyToNextAttack.
    /// </summary>
    public void ReadyToNextAttack()
    {
        _baseEnemy.ReadyToNextAttack();
    }
    
    /// <summary>
    /// Makes the same call as EventAttackActive.
    /// </summary>
    public void AttackActive()
    {
        _baseEnemy.AttackActive();
    }
}
