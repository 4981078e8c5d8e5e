/*
 * Drives a combat unit's Animator from a UNITSTATE value and converts between states, trigger
 * names and numeric codes. UnitInit sets hp and facing, and the Unit* helpers all go through
 * PlayerStateChange, which resets the outgoing state's trigger, fires the new one, records it in
 * _state and keeps guard mode across a guard-to-counter change. StateToKey gives each state its
 * trigger name, which also keys the rank table CheckStateRank reads, while IntToState and
 * StringToState map numeric and text codes back to states. The protected flags carry guard,
 * counter and damage status for subclasses.
 */
using UnityEngine;
using E;


public class CBaseUnit : MonoBehaviour
{
    public Animator _animator;
    public AnimationClip[] _animation;

    public DIRECTION _direction;
    public UNITSTATE _state;

    public float _hp;
    public float _attack;
    public float _guardTime; // 버티는 시간
    public float _justGuardTime = 0.5f; // 버티는 시간 jgt는 이값보다 같거나 빠
    // 상태 변경에 대한 잠금 플래그
    protected bool _canChangeState = true;
    /// <summary>
    /// While false, PlayerStateChange rejects every request and returns false, so the unit stays in
    /// its last state.
    /// </summary>
    protected bool _isLive = true;
    /// <summary>
    /// Set on entering GUARD; while it stays set, a further GUARD request takes the shortcut that
    /// only replays the Guard clip.
    /// </summary>
    protected bool _isGuardMode = false; // 가드 모드 상태
    protected bool _isActivedCounterAttack = false; //카운터 어택 활성상태
    protected bool _isCounterAttack = false; //카운터한번 했는가
    protected bool _isDamaged = false; //피격중인가
    protected bool _isNoDamageMode = false; //데미지를 받지 않는 모드인가?


    /// <summary>
    /// Only LEFT turns the unit, to face Vector3.back; any other direction keeps the scene
    /// rotation. The int hp is stored as a float.
    /// </summary>
    public void UnitInit(int hp, DIRECTION direction)
    {
        _hp = hp;
        _direction = direction;

        if (_direction == DIRECTION.LEFT)
            transform.rotation = Quaternion.LookRotation(Vector3.back);
    }

    public void UnitIdle()
    {
        PlayerStateChange(UNITSTATE.IDLE);

    }

    public void UnitAttack()
    {
        PlayerStateChange(UNITSTATE.ATTACK);

    }


    /// <summary>
    /// Requests GUARD rather than DAMAGED, so hits go through the guard branch of
    /// PlayerStateChange.
    /// </summary>
    public void UnitDamaged()
    {
        PlayerStateChange(UNITSTATE.GUARD);
    }

    public void UnitDead()
    {
        PlayerStateChange(UNITSTATE.DEAD);
    }


    /// <summary>
    /// Returns false only for a unit whose _isLive is false; every other request is applied and
    /// returns true, and a target equal to the current state is re-triggered.
    /// </summary>
    public virtual bool PlayerStateChange(UNITSTATE state)
    {
        bool isChange = false;


        if (!_isLive)
        {
            return isChange;
        }


        // Layer 0 is inspected so a repeated guard does not restart a Guard clip that is already
        // playing.
        AnimatorStateInfo stateinfo = _animator.GetCurrentAnimatorStateInfo(0);


        // With guard mode already on, GUARD skips the trigger bookkeeping and leaves _state alone;
        // it only forces the Guard clip when another clip is current on layer 0.
        if (state == UNITSTATE.GUARD && _isGuardMode)
        {
            if (!stateinfo.IsName("Guard"))
            {
                _animator.Play("Guard");

            }

            isChange = true;

            return isChange;
        }
        else
        {

            // The outgoing state's trigger is reset so a trigger set earlier but not yet consumed
            // by the Animator cannot fire after the change.
            if (_state == UNITSTATE.GUARD)
            {
                // GUARD 상태가 아닌 다른 상태로 가면 _isGuardMode = false;
                _animator.ResetTrigger(StateToKey(_state));

                if (state != UNITSTATE.COUNT_ATTACK)
                {
                    _isGuardMode = false;
                }// 가드 에서 카운트 어택 가능하게

                _canChangeState = true;
            }
            else if (_state == UNITSTATE.COUNT_ATTACK)
            {
                // Guard mode kept through a GUARD to COUNT_ATTACK change ends with the next change
                // away from COUNT_ATTACK.
                _isGuardMode = false;
                _animator.ResetTrigger(StateToKey(_state));

            }
            else
            {
                _animator.ResetTrigger(StateToKey(_state));

            }

            // Entering GUARD turns guard mode on and sets the Guard_Bool parameter together with
            // the Guard trigger.
            if (state == UNITSTATE.GUARD)
            {
                _isGuardMode = true;

                _animator.SetBool(StateToKey(state) + "_Bool", true); //"Guard_Bool"

                _animator.SetTrigger(StateToKey(state));

            }
            else
            {
                // Every non-guard state fires Idle and then its own trigger, e.g. ATTACK sets both
                // "Idle" and "Attack1"; the Animator's transitions decide how the two are
                // consumed.
                _animator.SetTrigger(StateToKey(UNITSTATE.IDLE));

                _animator.SetTrigger(StateToKey(state));
            }

            // _state changes only here, so the guard shortcut above and a refused call leave it as
            // it was.
            _state = state;
            // Cleared after every applied change; in this method only leaving GUARD sets it back
            // to true.
            _canChangeState = false;

            isChange = true;
        }

        return isChange;
    }


    /// <summary>
    /// The returned name serves as the Animator trigger and as the key of the player's state table;
    /// ATTACK maps to "Attack1" and TIME_OUT_DEAD to "DeadCRPT". A state without a case returns
    /// null, which the dictionary lookup in CheckStateRank rejects with ArgumentNullException.
    /// </summary>
    public string StateToKey(UNITSTATE state)
    {
        string stateKey = null;
        switch (state)
        {
            case UNITSTATE.IDLE: stateKey = "Idle"; break;
            case UNITSTATE.ATTACK: stateKey = "Attack1"; break;
            case UNITSTATE.ATTACK_2: stateKey = "Attack2"; break;
            case UNITSTATE.ATTACK_3: stateKey = "Attack3"; break;
            case UNITSTATE.GUARD: stateKey = "Guard"; break;
            case UNITSTATE.COUNT_ATTACK: stateKey = "CounterAttack"; break;
            case UNITSTATE.SATTACK_1: stateKey = "SAttack1"; break;
            case UNITSTATE.SATTACK_2: stateKey = "SAttack2"; break;
            case UNITSTATE.SATTACK_3: stateKey = "SAttack3"; break;
            case UNITSTATE.DAMAGED: stateKey = "Damaged"; break;
            case UNITSTATE.DEAD: stateKey = "Dead"; break;
            case UNITSTATE.TIME_OUT_DEAD: stateKey = "DeadCRPT"; break;
            case UNITSTATE.PREATTACK: stateKey = "PreAttack"; break;
            case UNITSTATE.PREATTACK2: stateKey = "PreAttack2"; break;
            case UNITSTATE.PREATTACK3: stateKey = "PreAttack3"; break;
            case UNITSTATE.STUN: stateKey = "Stun"; break;
            case UNITSTATE.ATTACK_4: stateKey = "Attack4"; break;
            case UNITSTATE.ATTACK_5: stateKey = "Attack5"; break;
            case UNITSTATE.ATTACK_6: stateKey = "Attack6"; break;
            case UNITSTATE.ATTACK_7: stateKey = "Attack7"; break;
            case UNITSTATE.CRITICAL_1: stateKey = "Critical1"; break;
            case UNITSTATE.CRITICAL_2: stateKey = "Critical2"; break;
            case UNITSTATE.JUMPUP: stateKey = "JumpUp"; break;
            case UNITSTATE.JUMPDOWN: stateKey = "JumpDown"; break;
            case UNITSTATE.SKIPACTION: stateKey = "SkipAction"; break;

        }

        return stateKey;
    }

    /// <summary>
    /// Both ranks come from DataManager's player state table whichever unit calls it, and each
    /// state needs an entry under its StateToKey name or the lookup throws KeyNotFoundException.
    /// Going from rank 2 to rank 5 returns 1, equal ranks return 0, and rank 5 to rank 2 returns
    /// -1.
    /// </summary>
    public int CheckStateRank(UNITSTATE fromState, UNITSTATE toState)
    {
        int isRankUp;
        var fromState_rank = (DataManager.Instance._playerData._dicStateData[StateToKey(fromState)]._rank);
        var toState_rank = DataManager.Instance._playerData._dicStateData[StateToKey(toState)]._rank;

        if (fromState_rank < toState_rank)
        {
            isRankUp = 1; //Rank 높은상태로 변한 경우
        }
        else if (fromState_rank == toState_rank)
        {
            isRankUp = 0; //바뀐 상태의 랭크가 동일한 경우
        }
        else
        {
            isRankUp = -1; //Rank 낮은상태로 변한 경우
        }


        return isRankUp;

    }


    /// <summary>
    /// Codes run 0–5 for IDLE through COUNT_ATTACK, 6–8 for DAMAGED, DEAD and TIME_OUT_DEAD, 9–11
    /// for SATTACK_1–3, 12–22 for PREATTACK up to SKIPACTION, with 23 and 24 as ATTACK_6 and
    /// ATTACK_7. Any other code, such as 25 or -1, falls back to IDLE.
    /// </summary>
    public UNITSTATE IntToState(int state)
    {
        UNITSTATE stateNum = UNITSTATE.IDLE;

        switch (state)
        {
            case 0:
                stateNum = UNITSTATE.IDLE;
                break;
            case 1:
                stateNum = UNITSTATE.ATTACK;
                break;
            case 2:
                stateNum = UNITSTATE.ATTACK_2;
                break;
            case 3:
                stateNum = UNITSTATE.ATTACK_3;
                break;
            case 4:
                stateNum = UNITSTATE.GUARD;
                break;
            case 5:
                stateNum = UNITSTATE.COUNT_ATTACK;
                break;
            case 9:
                stateNum = UNITSTATE.SATTACK_1;
                break;
            case 10:
                stateNum = UNITSTATE.SATTACK_2;
                break;
            case 11:
                stateNum = UNITSTATE.SATTACK_3;
                break;
            case 6:
                stateNum = UNITSTATE.DAMAGED;
                break;
            case 7:
                stateNum = UNITSTATE.DEAD;
                break;
            case 8:
                stateNum = UNITSTATE.TIME_OUT_DEAD;
                break;
            case 12:
                stateNum = UNITSTATE.PREATTACK;
                break;
            case 13:
                stateNum = UNITSTATE.PREATTACK2;
                break;
            case 14:
                stateNum = UNITSTATE.PREATTACK3;
                break;
            case 15:
                stateNum = UNITSTATE.STUN;
                break;
            case 16:
                stateNum = UNITSTATE.ATTACK_4;
                break;
            case 17:
                stateNum = UNITSTATE.ATTACK_5;
                break;
            case 23:
                stateNum = UNITSTATE.ATTACK_6;
                break;
            case 24:
                stateNum = UNITSTATE.ATTACK_7;
                break;
            case 18:
                stateNum = UNITSTATE.CRITICAL_1;
                break;
            case 19:
                stateNum = UNITSTATE.CRITICAL_2;
                break;
            case 20:
                stateNum = UNITSTATE.JUMPUP;
                break;
            case 21:
                stateNum = UNITSTATE.JUMPDOWN;
                break;
            case 22:
                stateNum = UNITSTATE.SKIPACTION;
                break;

        }

        return stateNum;
    }


    /// <summary>
    /// Reverses StateToKey and also accepts "Attack" for ATTACK; matching is case-sensitive, and
    /// any other string, null included, yields IDLE.
    /// </summary>
    public UNITSTATE StringToState(string state)
    {
        UNITSTATE stateNum = UNITSTATE.IDLE;

        switch (state)
        {
            case "Idle":
                stateNum = UNITSTATE.IDLE;
                break;
            case "Attack":
                stateNum = UNITSTATE.ATTACK;
                break;
            case "Attack1":
                stateNum = UNITSTATE.ATTACK;
                break;
            case "Attack2":
                stateNum = UNITSTATE.ATTACK_2;
                break;
            case "Attack3":
                stateNum = UNITSTATE.ATTACK_3;
                break;
            case "Guard":
                stateNum = UNITSTATE.GUARD;
                break;
            case "CounterAttack":
                stateNum = UNITSTATE.COUNT_ATTACK;
                break;
            case "SAttack1":
                stateNum = UNITSTATE.SATTACK_1;
                break;
            case "SAttack2":
                stateNum = UNITSTATE.SATTACK_2;
                break;
            case "SAttack3":
                stateNum = UNITSTATE.SATTACK_3;
                break;
            case "Damaged":
                stateNum = UNITSTATE.DAMAGED;
                break;
            case "Dead":
                stateNum = UNITSTATE.DEAD;
                break;
            case "DeadCRPT":
                stateNum = UNITSTATE.TIME_OUT_DEAD;
                break;
            case "PreAttack":
                stateNum = UNITSTATE.PREATTACK;
                break;
            case "PreAttack2":
                stateNum = UNITSTATE.PREATTACK2;
                break;
            case "PreAttack3":
                stateNum = UNITSTATE.PREATTACK3;
                break;
            case "Stun":
                stateNum = UNITSTATE.STUN;
                break;
            case "Attack4":
                stateNum = UNITSTATE.ATTACK_4;
                break;
            case "Attack5":
                stateNum = UNITSTATE.ATTACK_5;
                break;
            case "Attack6":
                stateNum = UNITSTATE.ATTACK_6;
                break;
            case "Attack7":
                stateNum = UNITSTATE.ATTACK_7;
                break;
            case "Critical1":
                stateNum = UNITSTATE.CRITICAL_1;
                break;
            case "Critical2":
                stateNum = UNITSTATE.CRITICAL_2;
                break;
            case "JumpUp":
                stateNum = UNITSTATE.JUMPUP;
                break;
            case "JumpDown":
                stateNum = UNITSTATE.JUMPDOWN;
                break;
            case "SkipAction":
                stateNum = UNITSTATE.SKIPACTION;
                break;

        }

        return stateNum;
    }
}
