/*
 * Enemy ball with hit points and a turn countdown. hpColor fades from white to red as hp falls, so
 * 50 of 100 gives (1, 0.5, 0.5), and AddDamage deactivates the ball once hp drops below 1.
 */
using UnityEngine;

public class EnemyBallController : CharaBallController
{
    public int hp = 100;
    public int maxHp = 100;

    public int maxTurnCount
    {
        get;
        set;
    }

    public int turnCount
    {
        get;
        set;
    }

    public Color hpColor
    {
        get
        {
            float pcln = hp / (float)maxHp;
            return new Color(1, pcln, pcln);
        }

        set
        { }
    }

    public void AddDamage(int damage)
    {
        hp -= damage;
        if (hp < 1)
        {
            hp = 0;
            gameObject.SetActive(false);
        }
    }
}
