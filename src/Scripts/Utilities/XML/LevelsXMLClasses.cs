/*
 * Plain data records. LevelExp pairs a character level with an experience value and a money
 * reward. PositionBonus gives, for a ranking position, the experience for normal and boss levels
 * plus money.
 */
using UnityEngine;


//Informacji na temat leveli potrzebne do dalszych obliczeń
public class LevelExp
{
    public int level;
    public int exp;
    public int money;

    //Konstruktor klasy domyślny
    public LevelExp(int level, int exp, int money)
    {
        this.level = level;
        this.exp = exp;
        this.money = money;
    }
}

public class PositionBonus
{
    public int position;
    public int normalExp;
    public int bossExp;
    public int money;

    //Konstruktor
    public PositionBonus(int position, int normalExp, int bossExp, int money)
    {
        this.position = position;
        this.normalExp = normalExp;
        this.bossExp = bossExp;
        this.money = money;
    }
}
