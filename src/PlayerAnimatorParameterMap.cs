/// <summary>
/// These static strings hold one animator state parameter name and the values used with it. Code
/// can use these fields instead of repeating literals, but each string must match the Animator's
/// spelling exactly.
/// </summary>
public class PlayerAnimatorParameterMap
{
    public static string STATE_VARIABLE = "AnimState";

    public static string IDLE = "PlayerIdle";

    public static string RUN = "PlayerRun";

    public static string JUMP = "PlayerJump";

    public static string TYROLEAN = "Tyrolean";

    public static string DOUBLE_JUMP = "DoubleJump";

    public static string ATTACK = "PlayerAttack";

    public static string AIR_ATTACK = "PlayerAirAttack";

    public static string AIR_INTER = "PlayerAirInter";

    public static string FALLING = "PlayerFalling";

    public static string SPECIAL = "Special";
}
