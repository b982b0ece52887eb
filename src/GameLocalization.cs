/*
 * Looks up localized strings by index. GetCL returns the eng, ru or cn text of clList[aa], chosen
 * by the static language code cgl. Awake fills cgl from MyGameSaver.CLanguage only while it is
 * still -1. If no instance exists yet, GetCL instantiates the "GameLocalization" prefab from
 * Resources and uses it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLocalization : MonoBehaviour
{
    /// <summary>
    /// -1 means the language has not been loaded yet. Once it is set, later Awake calls leave it
    /// alone.
    /// </summary>
    public static int cgl = -1;
    static GameLocalization cl;
    [System.Serializable]
    public struct CLStruct
    {
        public string eng;
        public string ru;
        public string cn;
    }

    public List<CLStruct> clList;

    public void Awake()
    {
        cl = this;
        if (cgl == -1)
        {
            cgl = MyGameSaver.CLanguage;
        }
    }

    public static string GetCL(int aa)
    {
        if (!cl)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("GameLocalization"));
            cl = go.GetComponent<GameLocalization>();
        }

        // An index outside clList throws.
        CLStruct cls = cl.clList[aa];
        string text = string.Empty;

        // Any cgl other than 0, 1 or 2 returns an empty string.
        switch (cgl)
        {
            case 0:
                text = cls.eng;
                break;
            case 1:
                text = cls.ru;
                break;
            case 2:
                text = cls.cn;
                break;
        }
        return text;
    }
}
