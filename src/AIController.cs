/*
 * Drives a melee enemy that chases a target with a NavMeshAgent, hits it at close range, takes
 * damage and dies. Start calls SetAI, which polls every 0.5 s until the target is within 50 units,
 * then adds a Rigidbody and starts AiMove, which sets the agent's destination again every 0.1 s.
 * Update measures distances and decides canAttack, and FixedUpdate turns that into following,
 * attacking and speed changes. Animation events forwarded by AnimationEventScript call AAttack and
 * ADamage, which apply the hit and clear the attacking and stagger flags. Once farther than
 * despawnDistance, the enemy goes to AISpawner.DespawnAI and resumes in OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AIController : AICControllerBase
{
    private Renderer aiRenderer;
    private AISounds aiSounds;
    /// <summary>
    /// When left empty, Init sets it to PlayerCar.playerCarGo. AAttack sends the ApplyDamage
    /// message to it.
    /// </summary>
    public GameObject aiTarget;
    private Transform aiTransform;

    private Animator anim;
    /// <summary>
    /// Set by AIAttack and cleared only in AAttack. While it is set, FixedUpdate does not call
    /// AIFallow.
    /// </summary>
    private bool attacking;
    /// <summary>
    /// The child named attackObject, found when SetAI activates. Attack distances are measured from
    /// it to the nearest point on the bounds of the target's collider.
    /// </summary>
    [HideInInspector]
    public Transform attackObject;
    private bool canAttack;

    [Range(1, 100)]
    public int aiDamage = 25;

    [Range(10, 3000)]
    public int aiHealth = 100;

    public int aiScores = 25;

    private bool collisionDamage;
    /// <summary>
    /// SetAI takes this from the static CollisionDamadeScript.collisionDamadeScript. It supplies
    /// the per-tick amount for collision damage.
    /// </summary>
    private CollisionDamadeScript collisionDamageScript;

    [Range(0.5f, 10f)]
    public float aiSpeed = 2.5f;

    [Range(0.1f, 3f)]
    public float attackRange = 2f;

    private Vector3 destinationV3;
    private float distance;
    private float distanceToObstacle;
    [Range(5f, 150f)]
    public float detectRange = 20f;

    /// <summary>
    /// The stagger flag. GetDamage sets it while health stays positive, and ADamage or AAttack
    /// clear it. While set, it blocks following and starting an attack.
    /// </summary>
    private bool getDamage;

    private UnityEngine.NavMeshAgent navMeshAgent;
    [Range(1f, 10f)]
    public float preAttackRange = 5f;
    private Rigidbody rb;

    [HideInInspector]
    public bool setAI;
    /// <summary>
    /// The last value sent to the Animator, kept so that repeated requests are skipped.
    /// </summary>
    private int setAnimation;

    /// <summary>
    /// Starts at 0, so an early SetSpeed(0) changes nothing.
    /// </summary>
    private float setSpeed;

    private bool startDestroy;
    /// <summary>
    /// While canAttack holds, the agent stops at or below this gap and speeds up again only above
    /// stopDistance + 0.2. Gaps between the two keep the current speed.
    /// </summary>
    public float stopDistance = 0.5f;

    private Collider targetCollider;
    private Transform targetTransform;

    private bool despawned = false;
    /// <summary>
    /// Taken from MyGameManager, or 10000 for a boss.
    /// </summary>
    private float despawnDistance;
    private bool mainAI = false;

    private void Init()
    {
        anim = GetComponentInChildren<Animator>();
        if (!anim.gameObject.GetComponent<AnimationEventScript>())
        {
            anim.gameObject.AddComponent<AnimationEventScript>();
        }
        anim.enabled = false;
        aiTransform = gameObject.transform;
        aiSounds = gameObject.GetComponent<AISounds>();
         navMeshAgent = gameObject.GetComponent<UnityEngine.NavMeshAgent>();
        // Objects whose name contains "Boss" are marked mainAI and get a despawn distance so large
        // that, in practice, they stay active.
        if (gameObject.name.Contains("Boss"))
        {
            mainAI = true;
            despawnDistance = 10000;
        } else { despawnDistance = MyGameManager.instance.despawnDistance; }

        if (!aiTarget)
        {
            SetTarget(PlayerCar.playerCarGo);
        }
    }

    /// <summary>
    /// The -1 clears the cached animation so that AIFallow sends state 2 to the Animator again when
    /// a despawned enemy is reactivated.
    /// </summary>
    private void OnEnable()
    {
        if (despawned)
        {
            setAnimation = -1;
            AIFallow();
            despawned = false;
        }
    }
    /// <summary>
    /// Scales by the inherited cDef and truncates. For example, with cDef 0.7, health 100 becomes
    /// 70 and damage 25 (17.5) becomes 17.
    /// </summary>
    void SetDef()
    {
        aiHealth = (int)(aiHealth * cDef);
        aiDamage = (int)(aiDamage * cDef);
    }
    private bool firstStart = true;

    private void Start()
    {
        if (firstStart == false)
        {
            return;
        }
        Init();
        // Filled in before SetAI so that its 50-unit check has a value on the first call.
        distance = Vector3.Distance(aiTransform.position, targetTransform.position);
        SetAI();
        firstStart = false;
        SetDef();
    }

    /// <summary>
    /// The distance is refreshed before the setAI check so that the polling in SetAI sees current
    /// values even before activation.
    /// </summary>
    private void Update()
    {
        distance = Vector3.Distance(aiTransform.position, targetTransform.position);

        if (setAI == false)
        {
            return;
        }
        if (distance <= preAttackRange)
        {
            // This runs only within preAttackRange. For example, at a distance of 4 with a
            // preAttackRange of 5, the gap from attackObject to the target's collider bounds is
            // compared with attackRange (2).
            distanceToObstacle = Vector3.Distance(attackObject.position, targetCollider.ClosestPointOnBounds(attackObject.position));
            canAttack = distanceToObstacle <= attackRange;
        }
        else
        {
            canAttack = false;
        }
    }
    /// <summary>
    /// Follows when it is neither staggered nor mid-swing, starts an attack when in reach, and then
    /// applies the stop and resume band on distanceToObstacle.
    /// </summary>
    public void FixedUpdate()
    {
        if (setAI == false)
        {
            return;
        }

        if ((getDamage == false) && (attacking == false))
        {
            AIFallow();
        }

        if (canAttack && !getDamage)
        {
            AIAttack();
        }

        if (!canAttack)
        {
            return;
        }

        if (distanceToObstacle <= stopDistance)
        {
            SetSpeed(0);
        }

        if (distanceToObstacle > (stopDistance + 0.2f))
        {
            SetSpeed(aiSpeed);
        }
    }

    /// <summary>
    /// The collider is taken from the target's children, and it is the collider used to measure
    /// attack distance.
    /// </summary>
    public override void SetTarget(GameObject a)
    {
        aiTarget = a;
        targetTransform = aiTarget.transform;
        targetCollider = aiTarget.GetComponentInChildren<Collider>();
    }

    /// <summary>
    /// Polls every 0.5 s through Invoke until the target is within 50 units. After that, setAI
    /// stays true and later calls do nothing.
    /// </summary>
    private void SetAI()
    {
        if (setAI == false)
        {
            if (distance <= 50f)
            {
                attackObject = gameObject.transform.FindChild("attackObject");
                collisionDamageScript = CollisionDamadeScript.collisionDamadeScript;

                //anim
                anim.enabled = true;
                SetAnimation(2);

                // Rotation is frozen so that physics contacts cannot tip the body over.
                rb = gameObject.AddComponent<Rigidbody>();
                rb.freezeRotation = true;
                rb.mass = 75;
                SetSpeed(aiSpeed);

                AiMove();
                setAI = true;
            }
            else
            {
                Invoke("SetAI", 0.5f);
            }
        }
    }

    /// <summary>
    /// Reschedules itself every 0.1 s while health is positive, and every 1 s without moving while
    /// despawned. Any Rigidbody velocity is cleared each time so that only the agent moves the
    /// body.
    /// </summary>
    public void AiMove()
    {
        if (aiHealth <= 0)
        {
            return;
        }

        if (rb.velocity != Vector3.zero)
        {
            rb.velocity = Vector3.zero;
        }

        // Inside preAttackRange it heads for the nearest point on the target's collider, not the
        // target's pivot.
        destinationV3 = (distance < preAttackRange) ? targetCollider.ClosestPointOnBounds(attackObject.position) : targetTransform.position;

        if (despawned == false)
        { 
            navMeshAgent.SetDestination(destinationV3);
            Invoke("AiMove", 0.1f);
        } else { Invoke("AiMove", 1); }
    }

    /// <summary>
    /// A boss farther than 50 units stands still. Other enemies run with animation 2, and past
    /// despawnDistance they are marked despawned once and handed to the spawner.
    /// </summary>
    void AIFallow()
    {
        if (mainAI && distance > 50)
        {
            SetSpeed(0);
            return;
        }
        SetSpeed(aiSpeed);
        SetAnimation(2);
        if (despawned == true)
        {
            return;
        }
        if (distance > despawnDistance)
        {
            despawned = true;
            AISpawner.DespawnAI(gameObject);
        }
    }

    /// <summary>
    /// Starts a swing at most once until AAttack clears attacking, and never while dying.
    /// </summary>
    private void AIAttack()
    {
        if (startDestroy)
        {
            return;
        }
        if (attacking)
        {
            return;
        }
        attacking = true;
        SetAnimation(3);

        aiSounds.AttackSound();
    }

    //ANIMATION!!
    public override void AAttack()
    {
        if (startDestroy)
        {
            return;
        }
        // Damage lands only if the target is still within attackRange plus 0.2 when the animation
        // event fires and no stagger has begun since. Both flags are cleared either way.
        if ((distanceToObstacle <= (attackRange + 0.2f)) && (getDamage == false))
        {
            aiTarget.SendMessage("ApplyDamage", aiDamage);
        }
        getDamage = false;
        attacking = false;
    }

    public void GetDamage(int damage)
    {
        if (startDestroy)
        {
            return;
        }

        // Hits before activation are ignored.
        if (setAI == false)
        {
            return;
        }
        aiHealth -= damage;

        // A surviving hit halves speed until ADamage and plays the stagger trigger only once per
        // stagger. Every surviving hit fires onHit.
        if (aiHealth > 0)
        {
            SetSpeed(aiSpeed / 2);
            if (!getDamage)
                SetAnimation(4);
            getDamage = true;
			onHit.Invoke ();
        }

        if (aiHealth <= 0)
        {
            if (!startDestroy)
                StartCoroutine("StartDestroy");
        }
    }
    //ANIMATION!!
    public override void ADamage()
    {
        // Run from an animation event to end the stagger and restore full speed.
        SetSpeed(aiSpeed);
        getDamage = false;
    }

    /// <summary>
    /// The first hit from a contact counts double, through GetDamage. After that,
    /// StartCollisionDamage takes the single amount every 0.15 s until this is called with false.
    /// For example, with an amount of 10: 20 at once, then 10 per tick.
    /// </summary>
    public void GetCollisinDamage(bool stay)
    {
        collisionDamage = stay;
        if ((aiHealth > 0) && (collisionDamage))
        {
            if (collisionDamageScript.GetCollisionDamage() > 0)
            {
                GetDamage(collisionDamageScript.GetCollisionDamage() * 2);
            }
            if (aiHealth > 0)
            {
                Invoke("StartCollisionDamage", 0.15f);
            }
        }
    }

    public void StartCollisionDamage()
    {
        if (aiHealth <= 0)
        {
            return;
        }

        if (collisionDamage == false)
        {
            return;
        }
        // This subtracts directly and so skips the stagger and onHit in GetDamage.
        aiHealth -= collisionDamageScript.GetCollisionDamage();
        if (aiHealth > 0)
        {
            Invoke("StartCollisionDamage", 0.15f);
        }
        else { if (!startDestroy) StartCoroutine("StartDestroy"); }
    }
    /// <summary>
    /// Changes smaller than 0.1 are ignored, so the agent is not reset every frame.
    /// </summary>
    public void SetSpeed(float f)
    {
        if (System.Math.Abs(f - setSpeed) < 0.1f)
        {
            return;
        }
        navMeshAgent.speed = f;
        setSpeed = f;
    }

    /// <summary>
    /// Once health is zero or below, every call forces state 5.
    /// </summary>
    public void SetAnimation(int f)
    {
        if (aiHealth <= 0)
        {
            anim.SetInteger("a", 5);
            return;
        }
        if (f == setAnimation)
        {
            return;
        }

        // State 4 is sent as the trigger d, and every other state as the integer a.
        if (f == 4)
        {
            anim.SetTrigger("d");
        }
        else
        {
            anim.SetInteger("a", f);
        }
        setAnimation = f;
    }

    /// <summary>
    /// Runs once. It sets startDestroy, which makes the other entry points return.
    /// </summary>
    private IEnumerator StartDestroy()
    {
        startDestroy = true;

        // Layer 2 is Unity's built-in Ignore Raycast layer.
        gameObject.layer = 2;

        LevelScores.AddK();
        MyGameMenu.AddScores(aiScores);

        navMeshAgent.enabled = false;
		onDie.Invoke();
        SetAnimation(5);
        aiSounds.DieSound();

        Destroy(gameObject.GetComponent<Rigidbody>());
        gameObject.GetComponent<CapsuleCollider>().enabled = false;

        // Gives the death animation and sound 2.5 s before the object can be removed.
        yield return new WaitForSeconds(2.5f);
        gameObject.GetComponent<AudioSource>().Stop();

        aiRenderer = gameObject.transform.GetChild(0).GetComponentInChildren<Renderer>();

        DestroyAI();
        yield return null;
    }

    /// <summary>
    /// Checks every second and destroys the enemy only once no camera renders it.
    /// </summary>
    private void DestroyAI()
    {
        if (aiRenderer.isVisible == false)
        {
            Destroy(gameObject);
        }
        else
        {
            Invoke("DestroyAI", 1f);
        }
    }
}
