/// <summary>
/// A boss whose Start runs both attack animations at normal speed and whose StartSpecial plays
/// attack1 or attack2 when the current special is Attack1 or Attack2.
/// </summary>
public class WorgenEnemy : BaseAttackBoss 
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        animationRunner.animation["attack1"].speed = 1.0f;
        animationRunner.animation["attack2"].speed = 1.0f;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        if (IsCurrentSpecial("Attack1"))
        {
            PlayAnimation("attack1");
        }

        if (IsCurrentSpecial("Attack2"))
        {
            PlayAnimation("attack2");
        }
    }
}
