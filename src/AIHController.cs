/*
 * Drives an armed enemy that shoots at a target, by default the object that carries PlayerHealth.
 * Until it detects the target it only waits. Update calls SetAI once the target is within
 * detectRange, and GetDamage calls it if the enemy is hit first. SetAI adds a Rigidbody and starts
 * AiMove, which sets the destination again every 0.1 s. Update then decides canAttack from range
 * and line of sight, and FixedUpdate either stops to shoot or keeps following while turning the
 * model toward the target. AAttack and ADamage, triggered by animation events, resolve the shot
 * and the stagger.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Armed AI
/// </summary>
public class AIHController : AICControllerBase {

    private Renderer aiRenderer;
    private AIHSounds aiSounds;
    [HideInInspector]
    public GameObject aiTarget;
    private Transform aiTransform;

    private Animator anim;
    private Transform animTransform;
    /// <summary>
    /// A pooled muzzle flash is spawned at attackEffectTransform, and Start hides that transform's
    /// own mesh.
    /// </summary>
    public GameObject attackEffect;
    public Transform attackEffectTransform;
    private bool attacking;
    [HideInInspector]
    public Transform attackObject;
    private bool canAttack;

    public int aiDamage = 1;

    [Range(10, 300)]
    public int aiHealth = 100;

    public int aiScores = 50;

    private bool collisionDamage;
    private CollisionDamadeScript collisionDamageScript;
    [Range(0.5f, 10f)]
    public float aiSpeed = 2.5f;

    public float attackRange = 2f;
    private float distance;
    [Range(5f, 150f)]
    public float detectRange = 20f;

    private bool getDamage;
    private RaycastHit hit;

    /// <summary>
    /// Layers tested by the line-of-sight and shot linecasts.
    /// </summary>
    public LayerMask lMask;
    private UnityEngine.NavMeshAgent navMeshAgent;

    [HideInInspector]
    public GameObject particleHit;

    /// <summary>
    /// Becomes true in SetAI and gates following, attacking and the model turn driven by canAttack.
    /// </summary>
    private bool playerDetect;

    private Rigidbody rb;
    private bool setAnim;

    private int setAnimation;

    private float setSpeed;

    private bool startDestroy;
    /// <summary>
    /// The hit chance in percent, compared with a roll from 0 to 99.
    /// </summary>
    public int tochnost = 70;
    private Transform targetTransform;

    void Init()
    {
        anim = GetComponentInChildren<Animator>();
        anim.enabled = false;
        aiTransform = gameObject.transform;
        aiSounds = gameObject.GetComponent<AIHSounds>();
        navMeshAgent = gameObject.GetComponent<UnityEngine.NavMeshAgent>();

        animTransform = anim.gameObject.transform;

        // Uses the first CollisionDamadeScript found in the scene.
        collisionDamageScript = FindObjectOfType<CollisionDamadeScript>();

        if (!aiTarget)
        {
            SetTarget(FindObjectOfType<PlayerHealth>().gameObject);
        }
    }

    private void Start()
    {
        Init();
        distance = Vector3.Distance(aiTransform.position, targetTransform.position);
        SetAnim();

        SetSpeed(aiSpeed);

        attackObject = gameObject.transform.FindChild("attackObject");
        // Only the renderer is hidden. The transform still gives the muzzle position and rotation.
        attackEffectTransform.gameObject.GetComponent<MeshRenderer>().enabled = false;
        particleHit = Resources.Load<GameObject>("ImpactMetalH");

        // FixAnimR changes animTransform, so it must run after Init has set it.
        FixAnimR();
        SetDef();
    }

    /// <summary>
    /// Scales by the inherited cDef and truncates. For example, with cDef 1.5, damage 1 becomes 1
    /// and health 100 becomes 150.
    /// </summary>
    void SetDef()
    {
        aiHealth = (int)(aiHealth * cDef);
        aiDamage = (int)(aiDamage * cDef);
    }
    /// <summary>
    /// Puts a new parent, fixedModel, above the animated object at the same pose and points
    /// animTransform at it. The facing rotation is then applied to the parent, and the Animator
    /// keeps control of its own object.
    /// </summary>
    void FixAnimR()
    {
        GameObject g = new GameObject("fixedModel");
        g.transform.position = animTransform.position;
        g.transform.rotation = animTransform.rotation;
        g.transform.parent = animTransform.parent;
        animTransform.parent = g.transform;
        animTransform = g.transform;
    }

    private void Update()
    {
        distance = Vector3.Distance(aiTransform.position, targetTransform.position);
        // SetAI runs once, on the first frame the target is within detectRange.
        if ((playerDetect == false) && (distance <= detectRange))
        {
            SetAI();
        }

        if (playerDetect == false)
        {
            return;
        }
        if (distance <= attackRange)
        {
            // The line is aimed one unit above the target's pivot; an attack is allowed only if
            // it hits something and the first thing hit is tagged TruckBody.
            canAttack = Physics.Linecast(aiTransform.position, targetTransform.position + Vector3.up, out hit, lMask)
                && hit.collider.CompareTag("TruckBody");
        }
        else
        {
            canAttack = false;
        }
    }
    /// <summary>
    /// Following is limited to after detection, but the model turns toward a point one unit above
    /// the target every step.
    /// </summary>
    public void FixedUpdate()
    {
        if ((playerDetect == true) && (getDamage == false) && (attacking == false))
        {
            AIFallow();
        }
        animTransform.rotation = Quaternion.LookRotation(targetTransform.position + Vector3.up - aiTransform.position);

        // Stops the agent while it has a shot and starts one unless staggered. Otherwise it keeps
        // full speed.
        if (canAttack)
        {
            SetSpeed(0);
            if (!getDamage)
                AIAttack();
        }
        else
        {
            SetSpeed(aiSpeed);
        }
    }

    public override void SetTarget(GameObject a)
    {
        aiTarget = a;
        targetTransform = aiTarget.transform;
    }

    /// <summary>
    /// Turns on the Animator once the target is within 50 units, checking every second. This is
    /// separate from detection.
    /// </summary>
    private void SetAnim()
    {
        if (setAnim == false)
        {
            if (distance <= 50f)
            {
                //anim
                anim.enabled = true;
                SetAnimation(1);

                setAnim = true;
            }
            else
            {
                Invoke("SetAnim", 1);
            }
        }
    }

    /// <summary>
    /// It has no guard of its own, and the callers check playerDetect first so that it runs only
    /// once.
    /// </summary>
    private void SetAI()
    {
        rb = gameObject.AddComponent<Rigidbody>();
        rb.freezeRotation = true;
        rb.mass = 75;
        SetSpeed(aiSpeed);
        aiSounds.DetectSound();
        playerDetect = true;
        AiMove();
    }

    /// <summary>
    /// Reschedules itself every 0.1 s until health reaches zero. It clears any Rigidbody velocity
    /// so that only the agent moves the body.
    /// </summary>
    public void AiMove()
    {
        if (aiHealth > 0)
        {  
            if (rb.velocity != Vector3.zero)
            {
                rb.velocity = Vector3.zero;
            }

            //Передвижение до цели
            navMeshAgent.SetDestination(targetTransform.position);
            Invoke("AiMove", 0.1f);
        }
    }

    void AIFallow()
    {
        SetSpeed(aiSpeed);
        SetAnimation(2);
    }

    /// <summary>
    /// Starts a shot at most once until AAttack clears attacking.
    /// </summary>
    private void AIAttack()
    {
        if (startDestroy)
        {
            return;
        }
        if (attacking == false)
        {
            attacking = true;
            SetAnimation(3);
            aiSounds.AttackSound();
        }
    }

    //ANIMATION!! !
    public override void AAttack()
    {
        if (startDestroy)
        {
            return;
        }

        // Spawned on every shot, whether it hits or not.
        QuickPool.PoolsManager.Spawn("PistolMuzzleFire", attackEffectTransform.position, attackEffectTransform.rotation);

        // The shot hits only if the random roll passes, the line first reaches the truck body and
        // no stagger is active; the muzzle flash plays regardless.
        if ((Random.Range(0, 100) <= tochnost) && Physics.Linecast(aiTransform.position, targetTransform.position + Vector3.up, out hit, lMask) && hit.collider.CompareTag("TruckBody") && (getDamage == false))
        {
            // The impact effect is turned so that its up axis follows the surface normal, and it
            // is lifted 0.001 along the normal so it sits just above the surface.
            Quaternion a = Quaternion.FromToRotation(Vector3.up, hit.normal);
            QuickPool.PoolsManager.Spawn("ImpactMetalH", hit.point + (hit.normal * 0.001f), a);
            aiTarget.SendMessage("ApplyDamage", aiDamage);
            Debug.Log(aiDamage.ToString(), gameObject);
        }

        getDamage = false;
        attacking = false;
    }

    /// <summary>
    /// A hit before detection also triggers detection. A surviving hit halves speed until ADamage
    /// and plays the stagger trigger once per stagger.
    /// </summary>
    public void GetDamage(int damage)
    {
        if (playerDetect == false)
        {
            SetAI();
        }
        aiHealth -= damage;

        if (aiHealth > 0)
        {
            SetSpeed(aiSpeed / 2);
            if (!getDamage)
                SetAnimation(4);
            getDamage = true;
			onHit.Invoke ();
        }

        // The startDestroy check means that further lethal hits do not start the death routine
        // again.
        if ((aiHealth <= 0) && (startDestroy == false))
        {
            StartCoroutine("StartDestroy");
        }
    }

    //ANIMATION!!!
    public override void ADamage()
    {
        // Run from an animation event to end the stagger and restore full speed.
        SetSpeed(aiSpeed);
        getDamage = false;
    }

    /// <summary>
    /// Contact first deals double damage through GetDamage, then single damage every 0.15 s through
    /// StartCollisionDamage while stay remains true.
    /// </summary>
    public void GetCollisinDamage(bool stay)
    {
        if (startDestroy)
        {
            return;
        }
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
        if (startDestroy)
        {
            return;
        }
        if (collisionDamage == false)
        {
            return;
        }

        // This subtracts directly, without the stagger or onHit of GetDamage.
        aiHealth -= collisionDamageScript.GetCollisionDamage();
        if (aiHealth > 0)
        {
            Invoke("StartCollisionDamage", 0.15f);
        }
        else { if (!startDestroy) StartCoroutine("StartDestroy"); }
    }
    /// <summary>
    /// Only changes larger than 0.1 reach the agent.
    /// </summary>
    public void SetSpeed(float f)
    {
        if (System.Math.Abs(f - setSpeed) > 0.1f)
        {
            navMeshAgent.speed = f;
            setSpeed = f;
        }
    }

    /// <summary>
    /// Once health is zero or below, every call forces state 5. State 4 is sent as the trigger d,
    /// and the others as the integer a.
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
    /// The Rigidbody and collider stay in place for the 2.5 s of the death animation and are
    /// removed afterwards. The enemy is then destroyed once no camera sees it.
    /// </summary>
    private IEnumerator StartDestroy()
    {
        startDestroy = true;
        gameObject.layer = 2;
        LevelScores.AddK();
        MyGameMenu.AddScores(aiScores);

        navMeshAgent.enabled = false;
		onDie.Invoke();
        SetAnimation(5);
        aiSounds.DieSound();

        yield return new WaitForSeconds(2.5f);
        Destroy(gameObject.GetComponent<Rigidbody>());
        gameObject.GetComponent<CapsuleCollider>().enabled = false;
        gameObject.GetComponent<AudioSource>().Stop();

        aiRenderer = gameObject.transform.GetChild(0).GetComponentInChildren<Renderer>();

        DestroyAI();
        yield return null;
    }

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
