// Holder kept by EnemyManager and UnitPlayer as a scene reference; none of its members is called.
using UnityEngine;

public class CommandManager : MonoBehaviour
{
}
