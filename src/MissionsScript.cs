/*
 * Runs a cargo-delivery mission from a pickup point. Start shows a cargo model, a collision helper
 * and map and scene markers chosen by missionType. StartMission hides them, saves the player
 * state, turns on the delivery point dp, moves the cargo onto the player's car and starts the
 * timer, the cargo-health counter or both. The timer, SetCargoDamage and the delivery side all
 * finish through PreDoneMission, which sets doneMission so the other paths stop. FMission adds the
 * failure steps and restores the state saved at the start.
 */
using UnityEngine;

public class MissionsScript : MissionBase {

    /// <summary>
    /// MissionType time variables
    /// </summary>
    public int missionTime;
 


    /// <summary>
    /// MissionType Danage variable
    /// </summary>
    public int cargoHealth;

    [HideInInspector]
    public GameObject player;
    UILabel timeLabel;
    UILabel healthLabel;

    /// <summary>
    /// Set by PreDoneMission; once true, it blocks further timer ticks and cargo damage.
    /// </summary>
    private bool doneMission = false;

    public GameObject dp;
    GameObject mapMarker;
    GameObject sceneMarker;
    GameObject cargoModel;
    GameObject c3m;
    GameObject mCollider;
    public float cargoStartRotation;
    public int missionMoney = 1000;
    /// <summary>
    /// Types 1 to 3 have their own pool entries. Higher types reuse the type 3 body with an extra
    /// model, which PlayerCar.ShowPricep also does.
    /// </summary>
    [Range(1, 15)]
    public int cargoType = 1;

    // Use this for initialization
    void Start() {
        cMissionMoney = missionMoney;
        gameObject.GetComponent<BoxCollider>().size = new Vector3(12, 12, 5);
        player = PlayerCar.playerCarGo;

        //Определение типов миссий и установка моделек целей и карты
        string sceneMarkerName = string.Empty;
        string mapMarkerName = string.Empty;
       switch (missionType)
        {
            case MissionType.Time:
                sceneMarkerName = "sM2";
                mapMarkerName = "mapM1";
                break;
            case MissionType.Danage:
                sceneMarkerName = "sM3";
                mapMarkerName = "mapM2";
                break;
            case MissionType.TimeDamage:
                sceneMarkerName = "sM1";
                mapMarkerName = "mapM3";
                break;
        }

        if (cargoType > 3)
        {
            // Example: cargoType 7 spawns "c3" and "c37", and the second one is placed at the
            // body's "cargo3/cargo3" child.
            cargoModel = QuickPool.PoolsManager.Spawn("c"+3, transform.position, Quaternion.identity);
            c3m = QuickPool.PoolsManager.Spawn("c3" + cargoType, transform.position, Quaternion.identity);
            var c = cargoModel.transform.Find("cargo3/cargo3");
            c3m.transform.parent = c;
            c3m.transform.localPosition = Vector3.zero;
            c3m.transform.localRotation = Quaternion.identity;
        }
        else
        {
            cargoModel = QuickPool.PoolsManager.Spawn("c" + cargoType, transform.position, Quaternion.identity);
        }
        mCollider = QuickPool.PoolsManager.Spawn("MCollider", transform.position, transform.rotation);
        mapMarker = QuickPool.PoolsManager.Spawn(mapMarkerName, transform.position + new Vector3(0, -15, 0), Quaternion.identity);
        sceneMarker = QuickPool.PoolsManager.Spawn(sceneMarkerName, transform.position + new Vector3(0, 5, 0), Quaternion.identity);

        dp.SetActive(false);
        // The cargo model and its collider are turned by the same yaw so they stay aligned.
        cargoModel.transform.Rotate(new Vector3(0, 1, 0), cargoStartRotation);
        mCollider.transform.Rotate(new Vector3(0, 1, 0), cargoStartRotation);

    }

    /// <summary>
    /// Запуск миссии
    /// </summary>
    public override void StartMission()
    {
        MyGameManager.instance.SaveCPlayer();
        dp.SetActive(true);
        dp.GetComponent<MissionsDPScript>().MyStart(this);
        // TimeDamage matches both checks, so it shows both the timer and the cargo health.
        if (missionType == MissionType.Time || missionType == MissionType.TimeDamage)
        {
            MyGameMenuBase.myGameMenu.SetTimer(true);
            StartTimer();
        }
        if (missionType == MissionType.Danage || missionType == MissionType.TimeDamage)
        {
            MyGameMenuBase.myGameMenu.SetCargoHealth(true);
            MyGameMenuBase.myGameMenu.SetCargoHealth(cargoHealth);
        }

        QuickPool.PoolsManager.Despawn(mCollider);
        QuickPool.PoolsManager.Despawn(sceneMarker);
        QuickPool.PoolsManager.Despawn(mapMarker);
        // The extra model is detached first so it and the body are despawned as separate objects.
        if (cargoType>3){
            c3m.transform.parent = null;
            QuickPool.PoolsManager.Despawn(c3m);
        }
        QuickPool.PoolsManager.Despawn(cargoModel);

        activeM = true;
        MyGameMenuBase.myGameMenu.onMStart.RemoveAllListeners();
        SetCargo();
        CarPricep.SetPricepDamage(this);
        // Zero damage only pushes the current cargoHealth to the menu label, because the guard
        // passes while health is above zero.
        SetCargoDamage(0);
    }


    void SetCargo()
    {
        // The body is frozen only around ShowPricep and is released again within the same call.
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        PlayerCar.playerCar.ShowPricep(cargoType);
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }



    /// <summary>
    /// Запуск столбца таймера
    /// </summary>
    void StartTimer()
    {
        // The count is decremented before it is displayed. With missionTime 60, the first tick
        // shows 59, and the mission fails when the count reaches 0, about 59 seconds later.
        missionTime--;
        MyGameMenuBase.myGameMenu.SetTimer(missionTime);
        if (missionTime > 0)
        {
            if (!doneMission)
            {
                // The timer re-invokes itself each second; once doneMission is set, the chain
                // stops at the next tick, which fails nothing.
                Invoke("StartTimer", 1f);
            }
        }
        else if (!doneMission)
        {
            FMission();
        }
    }

    /// <summary>
    /// Получение урона грузом при миссии .Danage
    /// </summary>
    /// <param name="health"></param>
    public override void SetCargoDamage(int health)
    {
        if (cargoHealth <= 0 || doneMission)
            return;
        // Example: cargoHealth 30 and a hit of 45 leave -15, which is shown and fails the mission;
        // later hits return early.
        cargoHealth -= health;
        MyGameMenuBase.myGameMenu.SetCargoHealth(cargoHealth);
        if (cargoHealth <= 0)
        {
            FMission();
        }
    }

    /// <summary>
    /// Shared wind-up for both success and failure: it hides both counters, turns off the delivery
    /// point, stops the car and removes the trailer.
    /// </summary>
    public override void PreDoneMission()
    {
        MyGameMenuBase.myGameMenu.SetTimer(false);
        MyGameMenuBase.myGameMenu.SetCargoHealth(false);
        doneMission = true;
        dp.SetActive(false);
        CarPricep.SetPricepDamage(false);
        PlayerCar.playerCar.StopCar();
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        PlayerCar.playerCar.HidePricep();
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }
    public void FMission()
    {
        PreDoneMission();

        // Restores the player state saved by SaveCPlayer in StartMission, then pauses the game on
        // the failure panel.
        MyGameManager.instance.LoadCPlayer();
        MyGameMenuBase.ShowPanel("PanelMissionF");
        MyGameMenuBase.PauseGame(true);
    }
}
