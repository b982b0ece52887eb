/*
 * Per-level counters held on one instance that Awake registers statically. AddK and AddV increment
 * k and v. AddT stores t and adds the same amount to MyGameSaver.PlayerMoney. Every static member
 * needs an instance that has already run Awake.
 */
using UnityEngine;

public class LevelScores : MonoBehaviour
{
    public static LevelScores levelScores;

    public int k, v, t;

    public void Awake()
    {
        levelScores = this;
    }

    public static void AddK()
    {
        levelScores.k++;
    }

    public static int getK
    {
        get
        {
            return levelScores.k;
        }
    }

    public static void AddV()
    {
        levelScores.v++;
    }

    public static int getV
    {
        get
        {
            return levelScores.v;
        }
    }

    public static void AddT(int a)
    {
        // t is overwritten while money accumulates: calling AddT(100) twice leaves t at 100 and
        // adds 200 to money.
        levelScores.t = a;
        MyGameSaver.PlayerMoney+=a;
    }

    public static int getT
    {
        get
        {
            return levelScores.t;
        }
    }
}
