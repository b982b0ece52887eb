/*
 * Tracks the player's health. MyStart loads the saved value for the current car and sets up sound.
 * ApplyDamage and AddHealth change currentHealth and refresh the menu and smoke through SetHealth.
 * Reaching zero starts a game-over coroutine that pauses the game and shows either the
 * mission-failed or the wasted panel.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour {
    //singleton
    private static PlayerHealth _instance;
    public static PlayerHealth instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<PlayerHealth>();
            }
            return _instance;
        }
    }

	AudioSource aSource;
	public int health = 100;
    public int currentHealth;
    AudioClip damageSound;
    public AudioClip dieSound;
    [HideInInspector]
    public bool unlimHealth;
    public GameObject smokeParticle;
	bool startGameOver;
    public void MyStart(){
        aSource = gameObject.AddComponent<AudioSource>();
        aSource.volume = MyGameManager.instance.aiHitVolume;
     int   savedHealth = MyGameSaver.LoadCHealth(MyGameSaver.PlayerCCar);
        // A saved value below 1 means the player starts at full health, so a saved 0 gives 100
        // with the default.
        if (savedHealth<1)
        {
            currentHealth = health;
        } else
        {
            currentHealth = savedHealth;
        }
        MyGameMenu.SetHealth(currentHealth);
        damageSound = MyGameManager.instance.aiHitAudioClip;
    }
		

    public void AddHealth(int h){

        currentHealth += h;
        if (currentHealth > health)
        {
            currentHealth = health;
        }
        SetHealth();
    }

    public void ApplyDamage(int damage){
        // Once health is at or below zero, further hits are ignored, so the game-over sequence
        // runs once per death.
        if (currentHealth < 1)
            return;
        if(!unlimHealth)
        {
            currentHealth -= damage;
        }
        else
        {
            // With unlimHealth set, damage raises currentHealth instead, and nothing caps it.
            currentHealth += damage;
        }

        if (currentHealth > 0)
        {
            SetHealth();
 
            aSource.PlayOneShot(damageSound);
        }
        else
        {
            MyGameMenu.SetHealth(0);
            if (!startGameOver)
            {
                StartCoroutine("StartGameOver");
            }


        }

    }

	IEnumerator StartGameOver(){
        aSource.volume = 1f;
        // The flag blocks a second coroutine during the half-second wait, which runs in scaled
        // time.
        startGameOver = true;
        Debug.Log(currentHealth);
  
        aSource.PlayOneShot(dieSound);
        yield return new WaitForSeconds(0.5f);
        
                MyGameManager.instance.LoadCPlayer();      
        MyAdmobScript.ShowAd();
        MyGameMenuBase.PauseGame(true);
        if (MyGameManager.instance.mStart == true)
        {
            MyGameMenuBase.ShowPanel("PanelMissionF");
        }
        else
        {
            MyGameMenuBase.ShowPanel("PanelWasted");
        }
        startGameOver = false;
	}

    public void SetHealth()
    {
        MyGameMenu.SetHealth(currentHealth);

        if (!unlimHealth && smokeParticle!=null)
        {

            if (currentHealth <= 50)
            {
                smokeParticle.SetActive(true);
                // Example: health 40 gives a scale of 0.6. The first child shows only at 25 or
                // less.
                smokeParticle.GetComponent<ParticleScaler>().particleScale = ((float)(100 - currentHealth)) / 100;
                smokeParticle.transform.GetChild(0).gameObject.SetActive(currentHealth <= 25);
            }
            else
            {
                smokeParticle.SetActive(false);
            }
        }

    }

    public void RestartHealth()
    {

    }
    void OnDisable()
    {

     }
}
