/// <summary>
/// Four states, numbered 0 to 3 in the order declared.
/// </summary>
public enum ZombieState
{
    Idle,
    Walk,
    Attack,
    Death
}
