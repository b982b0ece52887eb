using UnityEngine;

/// <summary>
/// Mission trigger base: driving the truck in shows the briefing, and DoneMission pays, saves and
/// opens the next mission. missionId runs 1..40 (Level_1 holds 1..20, Level_2 21..40).
/// </summary>
public abstract class MissionBase : MonoBehaviour
{
    public enum MissionType { Time, Danage, TimeDamage }

    public MissionType missionType;
    public int missionId;

    [HideInInspector]
    public int cMissionMoney;
    [HideInInspector]
    public bool activeM;

    public virtual void StartMission()
    {
    }

    public virtual void SetCargoDamage(int health)
    {
    }

    public virtual void PreDoneMission()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        // Only a mission not yet started opens its briefing, and only while no other mission runs.
        if (!other.gameObject.CompareTag("TruckBody") || activeM || MyGameManager.instance.mStart)
            return;

        MyGameManager.instance.currentMission = this;
        MyGameMenuBase.PauseGame(true);
        MyGameMenuBase.ShowPanel("PanelMission");
        MyGameMenuBase.myGameMenu.SetAMissionGUI(missionType);
        MyGameMenu.SetMissionMoney(cMissionMoney);

        // A briefing cancelled earlier leaves its listener behind, so it is dropped before this
        // mission's is added. StartMission clears them once the mission runs.
        MyGameMenuBase.myGameMenu.onMStart.RemoveAllListeners();
        MyGameMenuBase.myGameMenu.onMStart.AddListener(() =>
        {
            MyGameManager.instance.mStart = true;
            StartMission();
        });
    }

    public void DoneMission()
    {
        PreDoneMission();
        MyGameManager.instance.mStart = false;
        LevelScores.AddT(cMissionMoney);
        MyGameSaver.SaveMission(missionId);
        if (MyGameSaver.CMission <= missionId)
            MyGameSaver.CMission = missionId + 1;
        MyGameManager.instance.ActivateMissions();

        // The level is finished once every mission of the scene is saved as done.
        MyGameManager.instance.loadNextLevel = MyGameManager.instance.sceneMissionsList
            .TrueForAll(m => MyGameSaver.LoadMission(m.GetComponent<MissionBase>().missionId));

        MyGameManager.instance.SaveCPlayer();
        MyGameMenuBase.ShowPanel("PanelMissionC");
        MyGameMenuBase.PauseGame(true);
    }
}
