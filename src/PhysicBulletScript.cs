/*
 * A projectile that acts on its first collision and then destroys itself. With makeHit set, it
 * deals a fixed mid-range hit to whatever it struck. Otherwise it spawns fxPrefab and damages
 * everything tagged Player, Enemy or Bochka inside damageRadius, with damage falling off linearly
 * with distance.
 */
using UnityEngine;

public class PhysicBulletScript : MonoBehaviour {

	public bool makeHit;
	public GameObject fxPrefab;
	public GameObject fxMetalPrefab;
	[Range(1f,25f)]
	public float damageRadius = 10.0f; 
	[Range(10, 150)]
	public int minAiDamage = 25;
	[Range(10, 150)]
	public int maxAiDamage = 125;
	[Range(10, 150)]
	public int minPlayerDamage = 25;
	[Range(10, 150)]
	public int maxPlayerDamage = 90;
	
	public void OnCollisionEnter(Collision collision)
	{

        if (makeHit)
        {
            MakeHit(collision);
        }
        else
        {
            GameObject fx = Instantiate(fxPrefab, transform.position, transform.rotation);
            fx.transform.parent = null;
            MakeBoo();
        }
        Destroy(gameObject);
    }

	/// <summary>
	/// Взорвать бомбу
	/// </summary>
	void MakeBoo(){
		Collider[] colliders = Physics.OverlapSphere (transform.position, damageRadius);
		foreach (Collider hit in colliders) {
			if (hit.tag == "Player") {
				float dist = Vector3.Distance (transform.position, hit.transform.position);
				// Damage drops linearly from the maximum at the centre to the minimum at
				// damageRadius. With 90, 25 and radius 10, k is 6.5, so a target 4 away takes 64.
				float k =  (maxPlayerDamage-minPlayerDamage) / damageRadius;
				float damage = maxPlayerDamage - k*dist;
                FindObjectOfType<PlayerHealth>().ApplyDamage((int) damage);
                Debug.Log (hit.name + damage);
			}
			if (hit.tag == "Enemy") {
				float dist = Vector3.Distance (transform.position, hit.transform.position);
				float k =  (maxAiDamage-minAiDamage) / damageRadius;
				int damage = (int) (maxAiDamage - k*dist);
				hit.SendMessage("GetDamage", damage);
				Debug.Log(hit.name+damage);
			}
			
			if(hit.tag=="Bochka"){
				// Barrels take the full maxAiDamage whatever their distance.
				hit.gameObject.SendMessage ("GetDamage", maxAiDamage);
			}
		}
	}
	
	
	
	void MakeHit(Collision a){
		
		if (a.gameObject.tag == "Enemy") {
			// Direct hits use the integer average of the two limits: 75 with the defaults 25 and
			// 125.
			a.gameObject.SendMessage("GetDamage", ((maxAiDamage + minAiDamage) / 2));
			GameObject fx = Instantiate(fxPrefab, transform.position, transform.rotation);
			fx.transform.parent = null;
		} else {
			if (a.gameObject.tag == "Bochka") {
				a.gameObject.SendMessage("GetDamage", ((maxAiDamage + minAiDamage) / 2));
			}
			
			Quaternion fxRotation =  Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0f, 90f, 0f));
			GameObject fx = Instantiate (fxMetalPrefab, transform.position, fxRotation);
			fx.transform.parent = null;
		}
	}
}
