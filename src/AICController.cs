/*
 * Drives an enemy car that chases and shoots at the player. Start finds child transforms and the
 * player, then polls CheckTarget every 0.1 s after a 0.5 s delay. CheckTarget turns driving on
 * only inside detectDistance and fires when the player is roughly ahead; StartAttack limits shots
 * to one per weaponSpeed seconds, and AAttack rolls a distance-based hit chance before a linecast.
 * GetDamage lowers health, scales smoke and starts StartDestroy once, which disables control and
 * hands off to DestroyAI. The startDestroy flag stops all further targeting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class AICController : AICControllerBase
{
    public float aiDamage = 2;
    private float aiPHealth;
    public int aiHealth = 25;

    private Renderer aiRenderer;
    private Transform aiTransform;

    private Transform attackEffectTransform;

    private ParticleSystem attackEffect;

    private bool setSpeed = true;

    public Transform fallowTarget; // Следовать за...

    public float detectDistance = 50f;

    public RaycastHit hit;

    public LayerMask lMask;

    private Transform playerTransform;

    private float shootDirection; //Переменная которая будет считать угол поворота машины игрока относительно виждения компьютера

    private Vector3 shootDirectionV3;

    private Transform shootPoint;

    private AudioSource shootSound;

    private GameObject smokeParticle;

    private bool startAttack;

    private bool startDestroy;

    private int tochnost = 75;

    private RCC_CarControllerV3 thisCarControllerV3;

    public float weaponSpeed = 0.5f;

    private void Start()
    {
        SetDef();
        name += "CarAI";
        aiTransform = transform;
        smokeParticle = aiTransform.Find("SmokeParticle").gameObject;
        attackEffectTransform = aiTransform.Find("AttackEffectTransform");
        shootPoint = aiTransform.Find("ShootPoint");
        playerTransform = FindObjectOfType<PlayerHealth>().gameObject.transform;
        InvokeRepeating("CheckTarget", 0.5f, 0.1f);

        thisCarControllerV3 = GetComponent<RCC_CarControllerV3>();
        // setSpeed starts true, so this call really sets canControl false and the car waits until
        // the player comes near.
        SetSpeed(false);
        shootSound = attackEffectTransform.gameObject.GetComponent<AudioSource>();
        shootSound.spatialBlend = 1;
        shootSound.rolloffMode = AudioRolloffMode.Linear;
        attackEffect = attackEffectTransform.gameObject.GetComponentInChildren<ParticleSystem>();
        // Converts health to percent and must follow SetDef: with 25 health, 100/25 = 4, so 25
        // health reads as 100.
        aiPHealth = 100f/aiHealth;
        
    }

    private void SetDef()
    {
        // cDef is static and shared by every enemy; with cDef 2, health 25 becomes 50 and damage 2
        // becomes 4.
        aiHealth = (int) (aiHealth*cDef);
        aiDamage = (int) (aiDamage*cDef);
    }

    private void CheckTarget()
    {
        if (startDestroy)
            return;
        if (Vector3.Distance(aiTransform.position, playerTransform.position) > detectDistance)
        {
            SetSpeed(false);
        }
        else
        {
            SetSpeed(true);
        }

        shootDirectionV3 = (playerTransform.position - aiTransform.position).normalized;

        // With both vectors normalized the dot is the cosine of the angle, so 0.85 allows about 32
        // degrees either side of forward.
        shootDirection = Vector3.Dot(shootDirectionV3, aiTransform.forward);

        if (shootDirection >= 0.85f)
        {
            Attack();
        }
    }

    public void Attack()
    {
        if (!startAttack)
        {
            StartCoroutine("StartAttack");
        }
    }
    public IEnumerator StartAttack()
    {
        // Set before the wait so Attack calls during the cooldown are ignored.
        startAttack = true;
        attackEffect.Play(true);
        shootSound.Play();
		AAttack();
        yield return new WaitForSeconds(weaponSpeed);
        startAttack = false;
    }

    public override void AAttack()
    {
        float a = Vector3.Distance(playerTransform.position, aiTransform.position);
        // Hit chance falls with distance: at 30 units it is 100 - 20 = 80, and a roll above 80
        // misses; past 150 units it is negative and every roll misses.
        tochnost = (int)(100 - a / 1.5f);
        if (Random.Range(0, 100) > tochnost)
        {
            return;
        }
        // Aims one unit above the player's pivot and tests only lMask layers; a hit on anything
        // but a Player-tagged or "body" collider is only logged.
        if (Physics.Linecast(shootPoint.position, playerTransform.position + Vector3.up, out hit, lMask))
        {
            if (hit.collider.CompareTag("Player") || hit.collider.name == "body")
            {
                Quaternion impactRot = Quaternion.FromToRotation(Vector3.up, hit.normal);
                // The small offset along the normal keeps the impact effect just off the surface.
                QuickPool.PoolsManager.Spawn("ImpactMetal10", hit.point + hit.normal*0.001f, impactRot);
                playerTransform.gameObject.SendMessage("ApplyDamage", (int)aiDamage);
                Debug.Log(aiDamage + " " + tochnost, gameObject);
                
            }
            Debug.Log(hit.collider.gameObject.name, gameObject);       
        }
    }

    public void GetDamage(int damage)
    {
        aiHealth -= damage;

        if (aiHealth > 0)
        {
            // Health as percent: 10 of 25 gives 40, so smoke scale 0.6; below 25 the first child
            // effect is also shown.
            float a = aiHealth * aiPHealth;

            if (a <= 50)
            {
                smokeParticle.SetActive(true);
                smokeParticle.GetComponent<ParticleScaler>().particleScale = (100 - a)/100;
                smokeParticle.transform.GetChild(0).gameObject.SetActive(a <= 25);
            }
            onHit.Invoke();
        }

        // The flag keeps later hits from starting a second destruction.
        if (aiHealth <= 0 && !startDestroy)
        {
            StartCoroutine("StartDestroy");
        }
    }

    public void GetCollisinDamage(bool stay)
    {
    }

    private IEnumerator StartDestroy()
    {
        startDestroy = true;
        // Layer 2 is Unity's Ignore Raycast layer, so shots and linecasts pass through the wreck.
        gameObject.layer = 2;
        LevelScores.AddK();
        QuickPool.PoolsManager.Spawn("CarBoo", transform.position, transform.rotation);
        Destroy(aiTransform.Find("Chassis/Driver").gameObject);
        onDie.Invoke();
        GetComponent<RCC_AICarController>().enabled = false;
        GetComponent<RCC_CarControllerV3>().enabled = false;
        smokeParticle.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        WheelCollider[] wc = aiTransform.Find("Wheel Colliders").GetComponentsInChildren<WheelCollider>();
        foreach (var wheel in wc)
        {
            wheel.enabled = false;
            // With wheel colliders off, box colliders keep the wreck resting on the ground.
            wheel.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 1);
        }
        gameObject.GetComponent<AudioSource>().Stop();
        aiRenderer = aiTransform.Find("Chassis").gameObject.GetComponentInChildren<Renderer>();
        DestroyAI();
        yield return null;
    }

    private void DestroyAI()
    {
        // Retries each second until no camera sees the chassis renderer, so the car never vanishes
        // on screen.
        if (!aiRenderer.isVisible)
        {
            Destroy(gameObject);
        }
        else
        {
            Invoke("DestroyAI", 1f);
        }
    }

    public void SetSpeed(bool f)
    {
        // CheckTarget calls this every tick, so unchanged values skip the controller write.
        if (f == setSpeed)
            return;
        thisCarControllerV3.canControl = f;
        setSpeed = f;
    }
    public override void SetTarget(GameObject a)
    {
        // Replaces the player transform found in Start.
        playerTransform = a.transform;
    }

    private void OnDrawGizmos()
    {
        if (Application.isPlaying)
        {
        }
    }

}
