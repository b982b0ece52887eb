/*
 * Debug helper for the editor and test builds. Awake publishes this instance and its inspector
 * event through static fields. It also disables the component unless enableTestBtn was already
 * true, which turns off Update and OnGUI. Update maps keys to the debug event and to time scale.
 * OnDrawGizmos marks tagged or named scene objects with coloured shapes. OnGUI offers one-shot
 * cheat buttons when showGUI is set.
 */
using UnityEngine;
using UnityEngine.Events;

public class DebugScript : MonoBehaviour
{
    /// <summary>
    /// Awake copies this inspector flag into the static refreshMissionList, which is the field the
    /// header names.
    /// </summary>
    [Header("refreshMissionList")]
    public bool missionManager;
    public UnityEvent myDebugEvent;

    /// <summary>
    /// Starts as true, but Awake overwrites it with missionManager.
    /// </summary>
    public static bool refreshMissionList = true;
    public static UnityEvent debugEvent;
    public static DebugScript debugScript;
    bool showAllMissions;
    bool unlimH;
    bool add5;

    public bool showGUI;

    /// <summary>
    /// Awake reads this flag, so it has to be set before this component wakes up.
    /// </summary>
    public static bool enableTestBtn;

    void Awake()
    {
        // When this is false, Unity stops calling Update and OnGUI on this component.
        enabled = enableTestBtn;
        refreshMissionList = missionManager;
        debugScript = this;
        // The static event aliases this instance's UnityEvent. If several DebugScripts exist, the
        // last one to run Awake wins.
        debugEvent = debugScript.myDebugEvent;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.B))
            debugEvent.Invoke();

        if (Input.GetKeyUp(KeyCode.I))
        {
            // Presses compound: time scale goes 1 → 2 → 4, and each press of U halves it again, 4
            // → 2.
            Time.timeScale *= 2;
        }

        if (Input.GetKeyUp(KeyCode.U))
        {
            Time.timeScale /= 2;
        }
    }

    void OnDrawGizmos()
    {
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnObject");
        foreach (GameObject so in spawnPoints)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(so.transform.position, Vector3.one);
            // Every child of a spawn object gets a radius-1 sphere, still drawn in yellow.
            for (int i = 0; i < so.transform.childCount; i++)
            {
                Gizmos.DrawSphere(so.transform.GetChild(i).transform.position, 1);
            }
        }
        ZType[] zTypes = FindObjectsOfType<ZType>();
        foreach (ZType z in zTypes)
        {
            Gizmos.color = Color.red;
            // The size is Vector3.one + Vector3.up = (1, 2, 1), so enemy markers are twice as tall
            // as the other cubes.
            Gizmos.DrawCube(z.transform.position, Vector3.one + Vector3.up);
        }

        GameObject[] gos = GameObject.FindGameObjectsWithTag("Mission");
        foreach (GameObject g in gos)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawSphere(g.transform.position, 1);
        }
        GameObject go = GameObject.Find("startPoint");
        if (go)
        {
            Gizmos.color = Color.gray;
            Gizmos.DrawSphere(go.transform.position, 2);
        }


        GameObject fo = GameObject.Find("FinishObject");
        if (fo)
        {
            Gizmos.color = Color.gray;
            Gizmos.DrawCube(fo.transform.position, new Vector3(25, 1, 1));
        }

        AmmoHealthStation[] ahs = FindObjectsOfType<AmmoHealthStation>();
        foreach (AmmoHealthStation a in ahs)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawCube(a.transform.position, new Vector3(3, 1, 3));
        }

        // "WayPointRace" is searched only when no object named "WayPoint" exists.
        GameObject wp = GameObject.Find("WayPoint");
        if (!wp)
        {
            wp = GameObject.Find("WayPointRace");
        }
        if (wp)
        {
            Gizmos.color = Color.white;
            int c = wp.transform.childCount;
            for (int i = 0; i < c; i++)
            {
                Gizmos.DrawCube(wp.transform.GetChild(i).position, Vector3.one);
                // The last child links back to child 0, closing the loop. With 3 children the
                // lines are 0-1, 1-2 and 2-0.
                if (i + 1 < c)
                {
                    Gizmos.DrawLine(wp.transform.GetChild(i).position, wp.transform.GetChild(i + 1).position);

                }
                else
                {
                    Gizmos.DrawLine(wp.transform.GetChild(i).position, wp.transform.GetChild(0).position);

                }
            }
        }

        // The same closed loop is drawn for every object tagged "Waypoint", here using a
        // conditional expression.
        GameObject[] wps = GameObject.FindGameObjectsWithTag("Waypoint");
        foreach (GameObject wayp in wps)
        {
            if (wayp)
            {
                Gizmos.color = Color.white;
                int c = wayp.transform.childCount;
                for (int i = 0; i < c; i++)
                {
                    Gizmos.DrawCube(wayp.transform.GetChild(i).position, Vector3.one);
                    Gizmos.DrawLine(wayp.transform.GetChild(i).position, i + 1 < c ? wayp.transform.GetChild(i + 1).position : wayp.transform.GetChild(0).position);
                }
            }
        }
    }

    void OnGUI()
    {
        if (!showGUI) return;

        // Each button is one-shot: clicking sets its flag, which hides the button for the rest of
        // this component's life.
        if (!showAllMissions)
            if (GUI.Button(new Rect(Screen.width / 2f, 50, 150, 50), "ShowAllMissions"))
            {
                showAllMissions = true;
                Transform missions = GameObject.Find("Missions").transform;
                int c = missions.childCount;
                // Sets the saved mission value to 11 and then activates every child of the
                // "Missions" object.
                MyGameSaver.CMission = 11;
                for (int i = 0; i < c; i++)
                {
                    GameObject m = missions.GetChild(i).gameObject;
                    m.SetActive(true);
                }
            }

        if (!unlimH)
            if (GUI.Button(new Rect(Screen.width / 2f, 100, 150, 50), "UnlimHealth&&Ammo"))
            {
                // Each line does its own FindObjectOfType lookup. The health fields are set before
                // unlimHealth and AddHealth(0), and the ammo fields follow the same order.
                FindObjectOfType<PlayerHealth>().health = 1;
                FindObjectOfType<PlayerHealth>().currentHealth = 1;
                FindObjectOfType<PlayerHealth>().unlimHealth = true;
                FindObjectOfType<PlayerHealth>().AddHealth(0);
                FindObjectOfType<WeaponController>().bullets = 1;
                FindObjectOfType<WeaponController>().AddAmmo(0);
                FindObjectOfType<WeaponController>().unlimW = true;
                unlimH = true;
            }

        if (!add5)
            if (GUI.Button(new Rect(Screen.width / 2f, 150, 150, 50), "Add50000"))
            {
                // Adds 50000 to the saved money once, because add5 then hides the button.
                MyGameSaver.PlayerMoney += 50000;
                add5 = true;
            }
    }
}
