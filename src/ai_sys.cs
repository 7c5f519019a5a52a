/*
 * Steers and fires an enemy plane through the plane_sys component on the same object. Main starts
 * three repeating timers at randomized per-instance intervals: find_near_enemy picks a target
 * among "Player"-tagged objects, ai picks an action state, and attack tries the guns. Update
 * applies the current action every frame, either by easing plane_sys.move_dir or by turning the
 * transform toward the target. Action codes are 0 random steering, 1 tracking the target, 2
 * climbing, 3 descending and 4 frozen, where ai, no_crash and attack do nothing. ai_level, derived
 * from the saved mission number, scales most of the random chances.
 */
using System;
using UnityEngine;

[Serializable]
public class ai_sys : MonoBehaviour
{
    public GameObject enemy = default(GameObject);
    public GameObject enemy_bad = default(GameObject);
    public plane_sys plane_sys = default(plane_sys);
    public string enemytag = default(string);
    public GameObject[] enemy_all = default(GameObject[]);
    public float enemy_dis;
    public float enemy_bad_dis;
    public float now_dis;
    public float trackspeed;
    public float dotvector;
    public int action;
    public Vector2 move_dir;
    public Vector3 enemy_dir;
    public float next_runaway;
    public bool attacked;
    public float ai_level;
    public float next_rot;

    public virtual System.Collections.IEnumerator Start()
    {
        this.attacked = false;
        this.plane_sys = (plane_sys)this.gameObject.GetComponent("plane_sys");
        this.enemytag = "Player";
        this.find_near_enemy();
        this.ai();
        this.next_runaway = 0;

        // Mission 0 gives 2.2 and mission 30 gives about 5.17; from mission 49 (2.2 + 4.85) the
        // cap of 7 applies.
        this.ai_level = 2.2f + (PlayerPrefs.GetInt("mission") / 10.1f);
        if (this.ai_level > 7)
        {
            this.ai_level = 7;
        }
        yield return new WaitForSeconds(0.1f);
        // Planes scaled above 1.1 replace the level after the 0.1 s wait with a formula that has
        // no cap: mission 20 gives about 5.8 and mission 100 about 7.4.
        if (transform.localScale.x > 1.1f)
        {
            this.ai_level = PlayerPrefs.GetInt("mission") / 50.1f + 5.4f;
        }
    }

    /// <summary>
    /// Picks the nearest target in the forward half-space (dot above 0.1), keeping a target behind
    /// as a fallback; enemy_dis starts at 9999 so any real distance wins.
    /// </summary>
    public virtual void find_near_enemy()
    {
        GameObject ua = default(GameObject);

        this.enemy_dis = 9999;
        this.enemy_all = GameObject.FindGameObjectsWithTag(this.enemytag);
        // Blanks every tagged object that shares this plane's root, so the plane never targets its
        // own parts; ua is null.
        for (int _check = 0; _check < this.enemy_all.Length; _check++)
        {
            if (object.ReferenceEquals(this.enemy_all[_check].transform.root.gameObject, this.transform.root.gameObject))
            {
                this.enemy_all[_check] = ua;
            }
        }
        this.enemy = ua;
        this.enemy_bad = ua;
        var _enemy = default(GameObject);
        var _enemy_array = this.enemy_all;
        for (int _enemyIter = 0; _enemyIter < _enemy_array.Length; _enemyIter++)
        {
            _enemy = _enemy_array[_enemyIter];
            if (_enemy)
            {
                var _now_dis = default(float);
                _now_dis = Vector3.Distance(this.transform.position, _enemy.transform.position);
                // With acc 0.1, any dot above 0.85 already passes, so the tracking side effect of
                // check_aim never fires here.
                if (this.check_aim(0.1f, _enemy))
                {
                    if (this.enemy_dis > _now_dis)
                    {
                        this.enemy_dis = _now_dis;
                        this.enemy = _enemy;
                    }
                }
                else
                {
                    if (this.enemy_dis > _now_dis)
                    {
                        this.enemy_bad_dis = _now_dis;
                        this.enemy_bad = _enemy;
                    }
                }
            }
        }
        if (!this.enemy)
        {
            this.enemy = this.enemy_bad;
            this.enemy_dis = this.enemy_bad_dis;
        }
    }

    /// <summary>
    /// Chooses the action from the target distance and ai_level; the altitude check and no_crash
    /// run last, so climbing or descending override the chase decision.
    /// </summary>
    public virtual void ai()
    {
        if (this.action != 4)
        {
            if (this.enemy_dis > 100)
            {
                this.trackspeed = UnityEngine.Random.value * 2.5f + 1;
                this.action = 1;
            }
            else
            {
                if (this.enemy_dis > 50 && this.enemy_dis <= 100)
                {
                    // Tracking chance in the 50–100 band is 0.7*(level+3)/8.1: about 0.45 at level
                    // 2.2 and 0.86 at level 7.
                    if (!(UnityEngine.Random.value <= 0.7f * ((this.ai_level + 3) / 8.1f)))
                    {
                        this.rot();
                        this.action = 0;
                    }
                    else
                    {
                        this.trackspeed = UnityEngine.Random.value * 2 * ((this.ai_level + 3) / 8.1f) + 2;
                        this.action = 1;
                    }
                }
                else
                {
                    if (this.enemy_dis <= 50)
                    {
                        // Within 50 the tracking chance is 0.7*(level+4)/9.1: about 0.48 at level
                        // 2.2 and 0.85 at level 7.
                        if (!(UnityEngine.Random.value <= 0.7f * ((this.ai_level + 4) / 9.1f)))
                        {
                            this.rot();
                            this.action = 0;
                        }
                        else
                        {
                            this.trackspeed = UnityEngine.Random.value * 2 * ((this.ai_level + 3) / 8.1f) + 2;
                            this.action = 1;
                        }
                    }
                }
            }

            // Random.Range with ints draws 300 to 399, so the ceiling varies on each call.
            if (this.transform.position.y > UnityEngine.Random.Range(300, 400))
            {
                this.go_lower();
                this.action = 3;
            }
            this.no_crash();
        }
    }

    public virtual void no_crash()
    {
        if (this.action != 4)
        {
            var _hit = default(RaycastHit);
            // Only ground straight ahead and closer than 25 units triggers a climb; other hits
            // within the 500-unit ray are ignored.
            Physics.Raycast(this.transform.position, this.transform.forward, out _hit, 500);
            if (_hit.collider)
            {
                if (_hit.collider.tag == "ground")
                {
                    if (!(_hit.distance >= 25))
                    {
                        this.go_higher();
                        this.action = 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Throttled by next_rot, so a new random, mostly horizontal heading is drawn at most every 1.3
    /// to 2.3 seconds.
    /// </summary>
    public virtual void rot()
    {
        if (Time.time > this.next_rot)
        {
            this.move_dir = new Vector2(UnityEngine.Random.Range(-0.99f, 0.99f), UnityEngine.Random.Range(-0.05f, 0.05f));
            this.next_rot = Time.time + UnityEngine.Random.value + 1.3f;
        }
    }

    public virtual void turn_around()
    {
        if (UnityEngine.Random.value > 0.5f)
        {
            this.move_dir = new Vector2(1, UnityEngine.Random.Range(-0.05f, 0.05f));
        }
        else
        {
            this.move_dir = new Vector2(-1, UnityEngine.Random.Range(-0.05f, 0.05f));
        }
    }

    public virtual void go_higher()
    {
        this.move_dir = new Vector2(UnityEngine.Random.Range(-0.99f, 0.99f), UnityEngine.Random.Range(0.2f, 0.5f));
    }

    public virtual void go_lower()
    {
        this.move_dir = new Vector2(UnityEngine.Random.Range(-0.99f, 0.99f), UnityEngine.Random.Range(-0.8f, -0.2f));
    }

    /// <summary>
    /// The turn-or-chase choice runs at most once every 2 s, because Update counts next_runaway
    /// down to zero. Every call then either adds speed or sets yanjingshe_time; the second happens
    /// with chance 0.15*(level+3)/8, about 0.1 at level 2.2.
    /// </summary>
    public virtual void run_away()
    {
        if (!(this.next_runaway > 0))
        {
            if (!(UnityEngine.Random.value <= 0.5f * ((this.ai_level + 3) / 8)))
            {
                this.turn_around();
                this.action = 0;
            }
            else
            {
                this.trackspeed = UnityEngine.Random.value + 3;
                this.action = 1;
            }
            this.next_runaway = 2;
        }
        if (!(UnityEngine.Random.value <= 0.15f * ((this.ai_level + 3) / 8)))
        {
            this.plane_sys.do_addspeed(UnityEngine.Random.Range(0.2f, 1.5f));
        }
        else
        {
            this.plane_sys.yanjingshe_time = 1.2f;
        }
    }

    /// <summary>
    /// Returns true when the dot of forward and the target direction exceeds acc, where 1 is dead
    /// ahead and 0 is at right angles. A dot above 0.85 that still misses acc switches to fast
    /// tracking unless the plane is at 300 height or above.
    /// </summary>
    public virtual bool check_aim(float acc, GameObject enemy_in)
    {
        this.dotvector = Vector3.Dot(this.transform.forward, (enemy_in.transform.position - this.transform.position).normalized);
        if (this.dotvector > acc)
        {
            return true;
        }
        else
        {
            if (this.dotvector > 0.85f)
            {
                this.trackspeed = UnityEngine.Random.value + 4;
                if (!(this.transform.position.y >= 300))
                {
                    this.action = 1;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Checks every tagged object rather than only the current target. The sniper fires when the
    /// aim passes 0.95, a sniper_sys is set and a draw beats 0.99 - level/15.4, which is about 15%
    /// at level 2.2 and 46% at level 7. Otherwise an aim above 0.9 opens a 0.5 s machine-gun
    /// window.
    /// </summary>
    public virtual void attack()
    {
        for (int _check = 0; _check < this.enemy_all.Length; _check++)
        {
            if (this.action != 4)
            {
                if (this.enemy_all[_check])
                {
                    if (this.check_aim(0.95f, this.enemy_all[_check]) && this.plane_sys.sniper_sys && !(UnityEngine.Random.value <= 0.99f - this.ai_level / 15.4f))
                    {
                        this.plane_sys.sniper_fire();
                        if (this.enemy)
                        {
                            // The shotgun range test uses enemy_dis, the distance to the current
                            // target, not to the entry being checked.
                            if (!(this.enemy_dis >= 80))
                            {
                                this.plane_sys.shootgun_fire();
                            }
                        }
                    }
                    else
                    {
                        if (this.check_aim(0.9f, this.enemy_all[_check]))
                        {
                            if (this.enemy)
                            {
                                if (!(this.enemy_dis >= 80))
                                {
                                    this.plane_sys.shootgun_fire();
                                }
                            }
                            this.plane_sys.machinegun_firetime = 0.5f;
                        }
                    }
                }
            }
        }
    }

    public virtual void Update()
    {
        if (!(this.next_runaway <= 0))
        {
            this.next_runaway -= Time.deltaTime;
        }
        // Normalizing here makes rot, go_higher and go_lower yield unit directions whatever their
        // random magnitudes.
        this.move_dir = this.move_dir.normalized;
        if (this.action == 0)
        {
            this.plane_sys.move_dir = Vector2.Lerp(this.plane_sys.move_dir, this.move_dir, Time.deltaTime * 5);
        }
        else
        {
            if (this.action == 1)
            {
                if (this.enemy)
                {
                    // If the target is gone, enemy_dir keeps its last value and the plane keeps
                    // turning that way.
                    this.enemy_dir = (this.enemy.transform.position - this.transform.position).normalized;
                }
                // The turn rate is 0.5 + trackspeed/6 per second, so a trackspeed of 3 gives 1.0.
                // Meanwhile plane_sys.move_dir eases toward zero at 1 unit per second, so the
                // plane flies straight at the target.
                this.transform.forward = Vector3.Lerp(this.transform.forward, this.enemy_dir, Time.deltaTime * (0.5f + this.trackspeed / 6));
                this.plane_sys.move_dir = Vector3.MoveTowards(this.plane_sys.move_dir, Vector2.zero, Time.deltaTime);
            }
            else
            {
                if (this.action == 2)
                {
                    this.plane_sys.move_dir = Vector2.Lerp(this.plane_sys.move_dir, this.move_dir, Time.deltaTime * 5);
                }
                else
                {
                    if (this.action == 3)
                    {
                        this.plane_sys.move_dir = Vector2.Lerp(this.plane_sys.move_dir, this.move_dir, Time.deltaTime * 5);
                    }
                    else
                    {
                        if (this.action == 4)
                        {
                        }
                    }
                }
            }
        }
    }

    public virtual void Main()
    {
        // find_near_enemy and ai start after 1 s and attack after 5 s. The random intervals keep
        // several planes from acting on the same frame.
        InvokeRepeating("find_near_enemy", 1, 0.3f + UnityEngine.Random.value);
        InvokeRepeating("ai", 1, 0.5f + UnityEngine.Random.value * 0.8f);
        InvokeRepeating("attack", 5, 0.2f + UnityEngine.Random.value * 0.3f);
    }
}
