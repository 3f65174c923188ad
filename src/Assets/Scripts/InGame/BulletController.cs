/*
 * Moves a fired bullet each physics step and drives its follow camera and the time scale. On
 * impact it scores the hit, spawns holes, effects and sounds, damages the target and notifies the
 * in-game manager. ShotBullet must be called first: it sets direction, power, wind and
 * destination, aims the camera and switches the game to the FlyBullet state. FixedUpdate then
 * chooses a path by comparing lastHitPosition to the (6,0,0) sentinel: free flight with
 * accumulating wind and raycasts, or forced flight straight to a given point. Both paths end the
 * same way, freezing the bullet and destroying it after 1.8 seconds.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SocialPlatforms;

public class BulletController : MonoBehaviour
{
    public bool lastBullet;

    public Vector3 startPoition;

    public float bulletFlyTime = 2.0f;

    public float windSubRate;

    public bool isReachedToTarget = false;

    public Vector3 flyForwardDir;

    public Vector3 windDir;

    public GameObject bulletObject;

    public GameObject beforeHitObject;

    public Vector3 hittedPosition;

    /// <summary>
    /// (6,0,0) also serves as the free-flight sentinel that FixedUpdate checks.
    /// </summary>
    public Vector3 lastHitPosition = new Vector3(6, 0, 0);

    public Vector3 beforePosition;

    public float currentFlyTime;

    /// <summary>
    /// -1 means nothing has been scored; a qualifying first hit resets it to 0 before adding, so a
    /// miss reports -1.
    /// </summary>
    int addScore = -1;

    bool isFlyPlaySound = false;

    float bulletPower;

    public FollowCamera bulletFollowCamera;

    void Awake()
    {
        
    }

    /// <summary>
    /// Wind displacement added each step. It grows every step, so the drift speeds up the longer
    /// the bullet flies.
    /// </summary>
    Vector3 accWindDirPower = Vector3.zero;

    public void ShotBullet(Vector3 flyForwardDir, float bulletPower, Vector3 windDir, bool lastBullet, Vector3 lastHitPosition)
	{
        this.flyForwardDir = flyForwardDir;
        this.windDir = windDir;
        accWindDirPower = Vector3.zero;

        this.lastBullet = lastBullet;
        this.bulletPower = bulletPower;
        // The (6,0,0) offset makes a Vector3.zero argument land exactly on the sentinel and keeps
        // free flight. For example, (0,1,10) becomes (6,1,10) and selects the forced path.
        this.lastHitPosition = lastHitPosition + new Vector3(6, 0, 0);

		isFlyPlaySound = false;

		// The last bullet's camera starts at offset (-0.5, 0.5, -0.5); the others start at (-1, 0,
		// 0).
		if(lastBullet)
        {
            bulletFollowCamera.transform.position = transform.position + new Vector3(-0.5f, 0.5f, -0.5f);
        }
        else
        {
            bulletFollowCamera.transform.position = transform.position + new Vector3(-1.0f, 0.0f, 0.0f);
        }
        bulletFollowCamera.ResetCamera();

		// Both flight paths measure their 2- and 3-unit thresholds from this start point.
		beforePosition = startPoition = this.transform.position;

        bulletFollowCamera.target = this.transform;
        // 불렛 카메라 방향 보도록 변경.
        bulletFollowCamera.transform.LookAt(this.transform);

        StartCoroutine(Common.InGmaeManager.SetGameState(InGameFlowState.FlyBullet));
    }

    /// <summary>
    /// Forced flight does no wind and no per-step raycast. The bullet creeps for the first 2 units,
    /// then moves straight at lastHitPosition at 20 × flyAdjustValue units per second, and resolves
    /// the hit once it reaches the target's z.
    /// </summary>
    void ForceFlyBulletFixedUpdate()
    {
        float startPointDist = Vector3.Distance(transform.position, startPoition);

        if(isReachedToTarget == false)
        {
            if(startPointDist < 2)
            {
                // A last bullet with a zero time limit creeps at 0.05 of its direction per second;
                // unlike free flight, this path leaves the time scale and the last-bullet sound
                // alone.
                if(lastBullet && Common.nowStageData.limitTime == 0)
                {
                    transform.position += flyForwardDir * Time.deltaTime * 0.05f;
                }
                else
                {
                    transform.position += flyForwardDir * Time.deltaTime * Common.flyAdjustValue;
                }
            }
            else
            {
                if(isFlyPlaySound == false)
                {
                    isFlyPlaySound = true;
                    SoundManager.Instance.PlaySFX("std_ingame_flybullet");
                }

                // Time speeds up with power: a bulletPower of 0.4 gives a time scale of 1 + 0.5 =
                // 1.5.
                Time.timeScale = 1 + (bulletPower * 1.25f);

                transform.position = Vector3.MoveTowards(transform.position, lastHitPosition, Time.deltaTime * 20.0f * Common.flyAdjustValue);
            }
        }
        else
        {
            return;
        }
    
        bulletFollowCamera.gameObject.SetActive(true);

        // Past 3 units from the start, the camera switches from static placement to slow follow.
        if(startPointDist > 3)
        {
            bulletFollowCamera.isStaticMove = false;
            bulletFollowCamera.isSlowFollow = true;
        }
        else
        {
            bulletFollowCamera.isStaticMove = true;
        }

        RaycastHit hit;

        // Arrival is judged by z alone, with 0.01 tolerance. The ray then starts 0.01 behind the
        // bullet and looks 1 unit forward for the collider.
        if(this.transform.position.z >= lastHitPosition.z - 0.01f)
        {
            // 과녁에 도착.
            if(Physics.Raycast(this.transform.position - new Vector3(0, 0, 0.01f), this.transform.forward, out hit, 1) == true)
            {
                beforeHitObject = hit.collider.gameObject;
                hittedPosition = lastHitPosition;
                if(hit.collider.gameObject.tag.Contains("ScoreHitPoint") == true)
                {
                    Common.InGmaeManager.mainPlayer.bulletFollowCamera.ShakeCamera(0.1f);
                    TargetBoardContatiner findTarget = ClientUtil.FindParentsByType<TargetBoardContatiner>(hit.collider.gameObject.transform);
                    
                    // Only a name above 0 resets the -1 here, so a first hit named "0" leaves
                    // addScore at -1 + 0 = -1.
                    if(addScore == -1 && int.Parse(hit.collider.gameObject.name) > 0)
                    {
                        addScore = 0;
                    }
                    // Collider names must parse as integers; int.Parse throws on anything else.
                    addScore += int.Parse(hit.collider.gameObject.name);

                    // Random.Range with integer bounds excludes 5, so one of hole prefabs 0 to 4
                    // is spawned under the hit object's parent.
                    var bulletHole = Instantiate(Common.ResourceLoad("Prefabs/BulletHole/default_bullethole_" + Random.Range(0, 5)), 
                    hit.point, 
                    Quaternion.identity, hit.collider.gameObject.transform.parent) as GameObject;
                    
                    // Falls back to the brick effect when there is no container or no effect. The
                    // effect is placed 0.3 toward -z and turned 180 degrees about y.
                    if(null == findTarget || findTarget.targetHitEffect == null)
                    {
                        Instantiate(Common.ResourceLoad("Prefabs/Effect/BulletHit_Brick"), 
                        hit.point - new Vector3(0, 0, 0.3f), 
                        Quaternion.Euler(new Vector3(0, 180, 0)));
                    }
                    else
                    {
                        Instantiate(findTarget.targetHitEffect, 
                        hit.point - new Vector3(0, 0, 0.3f), 
                        Quaternion.Euler(new Vector3(0, 180, 0)));
                    }

                    if(null == findTarget || findTarget.targetHitSoundName == null || findTarget.targetHitSoundName.Length == 0)
                    {
                        SoundManager.Instance.PlaySFX("std_target_default");
                    }
                    else
                    {
                        // 타겟 데미지 운드 사운드 출력.
                        SoundManager.Instance.PlaySFX(findTarget.targetHitSoundName);
                    }
                    
                    hit.collider.gameObject.transform.GetComponentInParent<TargetBoardBase>().DamagedTarget(addScore);
                    // Hole size follows bulletHoleScale of the nearest TargetBoardBase above the
                    // collider.
                    bulletHole.transform.localScale *= hit.collider.gameObject.transform.GetComponentInParent<TargetBoardBase>().bulletHoleScale;

                    if (findTarget != null)
                    {
                        bulletFollowCamera.isZoomView = true;
                        bulletFollowCamera.zoomTarget = this.transform;
                    }
                }
                else
                {
                    beforeHitObject = null;
                    bulletFollowCamera.isZoomView = false;
                    bulletFollowCamera.isSlowFollow = false;
                }
            }
            // Arrival finishes the shot even when the ray found nothing; addScore then stays -1.
            isReachedToTarget = true;
            bulletObject.SetActive(false);
            Time.timeScale = 1;
            // Making the rigidbody kinematic and setting the time scale back to 1 undoes the
            // flight speed-up before ReachedBullet runs.
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            Destroy(this.gameObject, 1.8f);

            // This path does not check bonus layers, so no bonus value is passed.
            Common.InGmaeManager.ReachedBullet(addScore, this.gameObject);
        }

        currentFlyTime += Time.deltaTime;
    }

    float currentDirTime;

    /// <summary>
    /// Free flight, used while lastHitPosition still equals the sentinel. Nothing runs until a
    /// follow camera is assigned.
    /// </summary>
    private void FixedUpdate()
    {
        if(bulletFollowCamera == null)
        {
            return;
        }

        // Any other value routes to forced flight, whether it was set by ShotBullet or by a
        // rival-mode hit below.
        if(lastHitPosition != new Vector3(6, 0, 0))
        {
            ForceFlyBulletFixedUpdate();
            return;
        }

        // Ray length: set to this step's travel only past 2 units, otherwise it stays -1.
        float dist = -1;

        float startPointDist = Vector3.Distance(transform.position, startPoition);

        if(isReachedToTarget == false)
        {
            if(startPointDist < 2)
            {
                // Near the muzzle, the last bullet of a stage with zero limitTime plays its own
                // sound, slows time to 0.7 and creeps at 0.05 per second.
                if(lastBullet && Common.nowStageData.limitTime == 0)
                {
                    if(isFlyPlaySound == false)
                    {
                        isFlyPlaySound = true;
                        SoundManager.Instance.PlaySFX("std_ingame_Lastflybullet");
                    }

                    Time.timeScale = 0.7f;
                    transform.position += flyForwardDir * Time.deltaTime * 0.05f;
                }
                else
                {
                    Time.timeScale = 1.0f;
                    transform.position += flyForwardDir * Time.deltaTime * Common.flyAdjustValue;
                }
            }
            else
            {
                if(isFlyPlaySound == false)
                {
                    isFlyPlaySound = true;
                    SoundManager.Instance.PlaySFX("std_ingame_flybullet");
                }

                Time.timeScale = 1 + (bulletPower * 1.25f);

                beforePosition = this.transform.position;
                transform.position += flyForwardDir * Time.deltaTime * Common.flyAdjustValue;
                // Wind accumulates. If each step adds 0.01, the offsets applied are 0.01, 0.02,
                // 0.03 and so on, so the total drift grows quadratically.
                accWindDirPower += (windDir * Time.deltaTime * Common.windPowerAdjustValue);
                transform.position += accWindDirPower;
                // The raycast below reaches only as far as the bullet moved in this step.
                dist = Vector3.Distance(beforePosition, this.transform.position);
            }
        }
        else
        {
            return;
        }

        bulletFollowCamera.gameObject.SetActive(true);

        if(startPointDist > 3)
        {
            bulletFollowCamera.isStaticMove = false;
            bulletFollowCamera.isSlowFollow = true;
        }
        else
        {
            bulletFollowCamera.isStaticMove = true;
        }

        Debug.DrawRay(this.transform.position, this.transform.forward, Color.green);
        RaycastHit hit;

		// hitDir shifts the ray origin for pierce re-checks, hitTargetCache holds the last
		// container hit, and bonusKeyHitValue collects bonus-layer scores.
		Vector3 hitDir = Vector3.zero;
		TargetBoardContatiner hitTargetCache = null;

		int bonusKeyHitValue = 0;

		beforeHitObject = null;

		// Each pass scores one collider, then either finishes the shot or re-casts from the hit
		// object so a weak target can be pierced.
		while(Physics.Raycast(this.transform.position + hitDir, this.transform.forward, out hit, dist) == true
		      && isReachedToTarget == false)
        {
            // Stops when the shifted origin is farther than the step distance or the same collider
            // is hit again; leaving this way does not finish the shot.
            if(Vector3.Distance(this.transform.position, this.transform.position + hitDir) > dist || beforeHitObject == hit.collider.gameObject)
            {
                break;
            }
            beforeHitObject = hit.collider.gameObject;
	        bool needHitCheckAgain = false;

            if(NetworkManager.Instance.rivalPlayer != null)
            {
                // With a rival present, the hit point overwrites lastHitPosition, so any later
                // FixedUpdate on this bullet takes the forced path.
                lastHitPosition = hit.point;
            }

	       	if(hit.collider.gameObject.tag.Contains("ScoreHitPoint") == true)
	       	{
                if(Prefs.GetBoolean(PrefsKeys.Vibrate) == true)
                {
                    Vibration.Vibrate(50);
                }

				Common.InGmaeManager.mainPlayer.bulletFollowCamera.ShakeCamera(0.1f);

                TargetBoardContatiner findTarget = ClientUtil.FindParentsByType<TargetBoardContatiner>(hit.collider.gameObject.transform);

                // Hitting the same weak container twice in a row ends piercing.
                if(findTarget != null && findTarget.isWeakTarget == true && findTarget == hitTargetCache)
                {
                    break;
                }

                hitTargetCache = findTarget;

                if(findTarget != null)
                {
					needHitCheckAgain = findTarget.isWeakTarget;
                }
                
                // Here a name of 0 also resets the -1: a first hit "0" gives 0, and a first hit
                // "10" gives 10.
                if(addScore == -1 && int.Parse(hit.collider.gameObject.name) >= 0)
                {
                    addScore = 0;
                }

				int hitScore = int.Parse(hit.collider.gameObject.name);

                // Bonus-layer hits go to bonusKeyHitValue instead of addScore; if one comes first,
                // addScore is reset to 0 but not increased.
                if(LayerMask.NameToLayer("BonusGold") != hit.collider.gameObject.layer && LayerMask.NameToLayer("BonusCash") != hit.collider.gameObject.layer)
                {
                    addScore += hitScore;
                }
				else
				{
					bonusKeyHitValue = hitScore;
				}

                var bulletHole = Instantiate(Common.ResourceLoad("Prefabs/BulletHole/default_bullethole_" + Random.Range(0, 5)), 
                hit.point, 
                Quaternion.identity, hit.collider.gameObject.transform.parent) as GameObject;

                hittedPosition = hit.point;

                if(null == findTarget || findTarget.targetHitEffect == null)
                {
                    Instantiate(Common.ResourceLoad("Prefabs/Effect/BulletHit_Brick"), 
                    hit.point - new Vector3(0, 0, 0.3f), 
                    Quaternion.Euler(new Vector3(0, 180, 0)));
                }
                else
                {
                    Instantiate(findTarget.targetHitEffect, 
                    hit.point - new Vector3(0, 0, 0.3f), 
                    Quaternion.Euler(new Vector3(0, 180, 0)));
                }

                if(null == findTarget || findTarget.targetHitSoundName == null || findTarget.targetHitSoundName.Length == 0)
                {
                    SoundManager.Instance.PlaySFX("std_target_default");
                }
                else
                {
                    // 타겟 데미지 운드 사운드 출력.
                    SoundManager.Instance.PlaySFX(findTarget.targetHitSoundName);
                }
                
                // DamagedTarget receives the running total, so a second target hit while piercing
                // sees the sum of both hits.
                hit.collider.gameObject.transform.GetComponentInParent<TargetBoardBase>().DamagedTarget(addScore);
                bulletHole.transform.localScale *= hit.collider.gameObject.transform.GetComponentInParent<TargetBoardBase>().bulletHoleScale;

                if(null != findTarget)
                {
					// A weak target moves the ray origin to the hit object's position and re-casts
					// without finishing the shot or zooming.
					if(needHitCheckAgain == true)
					{
						hitDir = hit.transform.position - this.transform.position;
						continue;
					}

                    bulletFollowCamera.isZoomView = true;
                    bulletFollowCamera.zoomTarget = this.transform;
                }
            }
            else
            {
                // A collider not tagged ScoreHitPoint still stops the bullet below, with zoom and
                // slow follow switched off.
                bulletFollowCamera.isZoomView = false;
                bulletFollowCamera.isSlowFollow = false;
                beforeHitObject = null;
            }

			// Finishing hides the mesh, resets the time scale, freezes the rigidbody, destroys the
			// bullet after 1.8 s and reports both score and bonus.
			if(needHitCheckAgain == false)
			{
				isReachedToTarget = true;
				bulletObject.SetActive(false);
				Time.timeScale = 1;
				GetComponent<Rigidbody>().isKinematic = true;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				Destroy(this.gameObject, 1.8f);

				Common.InGmaeManager.ReachedBullet(addScore, this.gameObject, bonusKeyHitValue);
	            break;
			}
        }

        // Accumulates flight time until a later step finds isReachedToTarget set and returns
        // early.
        currentDirTime += Time.deltaTime;
    }

    void OnDestroy()
    {
    }
}
