/*
 * Runs every creature in the scene, the player and NPCs alike, with one component whose isNpc flag
 * picks input or AI. Update does the ground check, the frame-counted invincibility flicker,
 * falling out, cooldowns, the two form changes (fading back into a slime, or a slime absorbing a
 * creature it stands on) and the player's attacks and jumps. FixedUpdate handles death, calls
 * NpcMove for NPCs and moves the player. The animator bools "side" and "back", with the sign of
 * localScale.x, set the facing that every attack uses. Form changes save state, jump, speed and
 * health to PlayerPrefs, and death or falling sets flags on ResetGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Order matters: NpcMove picks prey by comparing these values and FixedUpdate mirrors sprites only
/// from RAT up, so reordering changes who hunts whom.
/// </summary>
public enum e_state
{
    SLIME,
    RAT,
    KOBOLD,
    MAGE,
    JOKER,
    BIRD
}

public class Controller : MonoBehaviour
{
    public float speed;
    public float jump = 5;
    public int health = 1;
    /// <summary>
    /// Frame counter, set to 60 by a jump; Update zeroes it once it falls to 30, so a new jump
    /// waits about 30 frames.
    /// </summary>
    int jumpCd = 0;
    /// <summary>
    /// Seconds off the ground; jumping needs it at most 0.1, which leaves a short grace window
    /// after walking off an edge.
    /// </summary>
    float airTime = 0;
    public e_state state;
    public bool isNpc;
    /// <summary>
    /// Patrol corners, overwritten in Start.
    /// </summary>
    public Vector3[] ways = new Vector3[4];
    public GameObject healthObj;
    bool shift;
    bool dead;
    /// <summary>
    /// Invincibility counted in frames, not seconds; DoDamage ignores hits while it is above zero.
    /// </summary>
    float invinc;
    /// <summary>
    /// Creature a slime has landed on, set in isOnGround and consumed in Update.
    /// </summary>
    GameObject absorb;
    public GameObject slash;
    public GameObject target;
    /// <summary>
    /// Attack cooldown in seconds, counted down by Time.deltaTime.
    /// </summary>
    float atkCd = 0;
    /// <summary>
    /// Index into ways of the corner being walked to.
    /// </summary>
    int offset;
    // Start is called before the first frame update
    void Start()
    {
        // The corners step left, back, right and forward by 1.5 each, so the last one is the spawn
        // position and the patrol square closes.
        ways[0] = transform.position + Vector3.left * 1.5f;
        ways[1] = ways[0] + Vector3.back * 1.5f;
        ways[2] = ways[1] + Vector3.right * 1.5f;
        ways[3] = ways[2] + Vector3.forward * 1.5f;
    }

    /// <summary>
    /// Picks a target, walks the patrol square or closes in, attacks when in range, and sets
    /// animator flags and scale from the final move vector. FixedUpdate calls it only for living
    /// NPCs.
    /// </summary>
    public void NpcMove()
    {
        if (target != null && target.GetComponent<Controller>().dead)
        {
            target = null;
        }

        // A target more than 4 units away is dropped, so the NPC returns to patrolling.
        if(target != null)
        {
            Vector3 distance = target.transform.position - transform.position;
            if(distance.magnitude > 4)
            {
                target = null;
            }
        }

        foreach (Controller cr in FindObjectsOfType<Controller>())
        {
            if (!cr.dead)
            {
                // Non-rats prey on living creatures with a lower state, for example a KOBOLD on
                // SLIME and RAT; rats prey on higher states. Equal states never match, so an NPC
                // never picks itself.
                if (state != e_state.RAT && cr.state < state || state == e_state.RAT && cr.state > state)
                {
                    if (target != null)
                    {
                        Vector3 tardist = target.transform.position - transform.position;
                        // A current target within 2 units is kept; one farther away is swapped for
                        // any closer candidate.
                        if (tardist.magnitude > 2)
                        {
                            if (tardist.magnitude > (cr.transform.position - transform.position).magnitude)
                                target = cr.gameObject;
                        }
                    }
                    else
                    {
                        target = cr.gameObject;
                    }
                }
            }
        }
        Vector3 move = transform.position - ways[offset];
        // Coming within 0.1 of a corner advances to the next, wrapping from 3 back to 0.
        if (move.magnitude < 0.1f)
        {
            offset++;
        }
        if (offset > 3)
        {
            offset = 0;
        }

        move = (ways[offset] - transform.position).normalized;

        Vector3 attackDir;
        if (target != null)
        {
            Vector3 distance = target.transform.position - transform.position;
            // Within 2 units the patrol direction is replaced by a straight line to the target.
            if (distance.magnitude <= 2)
            {
                Debug.Log(distance.magnitude);
                move = (target.transform.position - transform.position).normalized;
            }
        }
        if (target != null)
        {
            Vector3 distance = target.transform.position - transform.position;
            // A mage fires once per 0.8 s at this range and creeps at a tenth of its pace while
            // doing so.
            if (distance.magnitude <= 2 && state == e_state.MAGE)
            {
                if (atkCd <= 0)
                {
                    if (!GameObject.Find("slashSound").GetComponent<AudioSource>().isPlaying)
                    {
                        GameObject.Find("slashSound").GetComponent<AudioSource>().Play();
                    }
                    // "side" with positive localScale.x means left, negative means right;
                    // otherwise "back" means forward and neither means back. The z rotation of 90,
                    // -90, 0 or 180 turns the spawned sprite to match.
                    attackDir = GetComponentInChildren<Animator>().GetBool("side") ? (transform.localScale.x > 0 ? Vector3.left : Vector3.right) : GetComponentInChildren<Animator>().GetBool("back") ? Vector3.forward : Vector3.back;
                    // The NPC mage spawns its projectile two thirds of a unit out, the player's
                    // mage a full unit.
                    GameObject attack = Instantiate(slash, transform.position + attackDir / 1.5f, Quaternion.Euler(90, 0, GetComponentInChildren<Animator>().GetBool("side") ? (transform.localScale.x > 0 ? 90 : -90) : (GetComponentInChildren<Animator>().GetBool("back") ? 0 : 180)));
                    attack.GetComponent<fireball>().par = this.transform;
                    attack.GetComponent<fireball>().dir = attackDir;
                    atkCd = 0.8f;
                }
                move = move.normalized / 10;
            }
        }
        // Runs inside FixedUpdate, where Time.deltaTime returns the fixed step; NPCs move at half
        // their speed.
        GetComponent<Rigidbody>().MovePosition(transform.position + move * Time.deltaTime * speed / 2);
        if (move.magnitude > 0)
        {
            GetComponentInChildren<Animator>().SetBool("isWalking", true);
        }
        else
        {
            GetComponentInChildren<Animator>().SetBool("isWalking", false);
        }

        if (Mathf.Abs(move.x) > Mathf.Abs(move.z))
        {
            GetComponentInChildren<Animator>().SetBool("side", true);
        }
        else if (GetComponentInChildren<Animator>().GetBool("isWalking"))
        {
            GetComponentInChildren<Animator>().SetBool("side", false);
        }
        // x scale -1 mirrors the sprite when moving toward +x; rats and birds also flip vertically
        // when moving toward -z without facing sideways.
        transform.localScale = new Vector3(move.x > 0 ? -1 : 1, move.z <= 0 && !GetComponentInChildren<Animator>().GetBool("side") && (state == e_state.RAT || state == e_state.BIRD) ? -1 : 1, 1);
        if (move.z > 0.1f)
        {
            GetComponentInChildren<Animator>().SetBool("back", true);
        }
        else
        {
            GetComponentInChildren<Animator>().SetBool("back", false);
        }

        if (target != null)
        {
            Vector3 distance = target.transform.position - transform.position;
            // Melee reach is 0.6 units; only rats and kobolds slash, for 1 and 2 damage, on a 1 s
            // cooldown.
            if (distance.magnitude <= 0.6f)
            {
                if(atkCd <= 0)
                {
                    if (state == e_state.RAT || state == e_state.KOBOLD)
                    {
                        if (!GameObject.Find("slashSound").GetComponent<AudioSource>().isPlaying)
                        {
                            GameObject.Find("slashSound").GetComponent<AudioSource>().Play();
                        }
                        attackDir = GetComponentInChildren<Animator>().GetBool("side") ? (transform.localScale.x > 0 ? Vector3.left : Vector3.right) : GetComponentInChildren<Animator>().GetBool("back") ? Vector3.forward : Vector3.back;
                        GameObject attack = Instantiate(slash, transform.position + attackDir, Quaternion.Euler(90, 0, GetComponentInChildren<Animator>().GetBool("side") ? (transform.localScale.x > 0 ? 90 : -90) : (GetComponentInChildren<Animator>().GetBool("back") ? 0 : 180)));
                        // Parenting keeps the slash on the attacker while it moves.
                        attack.transform.parent = transform;
                        attack.GetComponent<Slash>().damage = state == e_state.RAT ? 1 : 2;
                        atkCd = 1;
                    }
                   
                }
            }
        }

    }

    /// <summary>
    /// At zero or less health the creature is marked dead, which FixedUpdate acts on; otherwise it
    /// gets 40 frames of invincibility, during which Update flickers its sprite.
    /// </summary>
    public void DoDamage(int damage)
    {
        if (invinc <= 0)
        {
            health -= damage;
            if (!GameObject.Find("hitSound").GetComponent<AudioSource>().isPlaying)
            {
                GameObject.Find("hitSound").GetComponent<AudioSource>().Play();
            }
            if (health <= 0)
            {
                GetComponentInChildren<Animator>().SetBool("dead", true);
                dead = true;

            }
            else
            {
                invinc = 40;
            }
        }
    }

    void OnDrawGizmos()
    {

        
    }

    /// <summary>
    /// Removes only NPCs; the player object is left in place.
    /// </summary>
    public void DestroyThis()
    {
        if (isNpc)
        {
            Destroy(gameObject);
        }
    }

    bool isOnGround()
    {
        // Casts a 0.4 by 0.4 footprint 0.1 units down against layer mask 1, the Default layer; any
        // hit other than this creature counts as ground. A slime standing on another creature
        // records it in absorb, which starts absorption in Update.
        RaycastHit[] hits = Physics.BoxCastAll(transform.position, new Vector3(0.2f, 0, 0.2f), -Vector3.up, Quaternion.identity, 0.1f, 1);
        if(hits != null)
        {
            foreach(RaycastHit hit in hits)
            {
                if(hit.transform.GetComponent<Controller>() == null || hit.transform.GetComponent<Controller>() != this)
                {
                    if(hit.transform.GetComponent<Controller>() != null && state == e_state.SLIME)
                    {
                        absorb = hit.transform.gameObject;
                    }
                    return true;
                }
            }
        }
        
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        bool onGround = isOnGround();
        if (healthObj != null)
        {
            // 80 pixels of bar width per health point, for example 240 for a rat's 3.
            healthObj.GetComponent<RectTransform>().sizeDelta = new Vector2(80 * health, 80);
        }
        if (invinc > 0)
        {
            // One step per frame, so 40 lasts 40 frames whatever the frame rate.
            invinc--;
        }
        // Alpha toggles between 0.5 and 1 whenever the counter lands on a multiple of 10; after a
        // hit sets 40 that is at 30, 20 and 10. Skipped while shifting, which drives the color
        // itself.
        if (invinc % 10 == 0 && invinc > 0 && !shift)
        {
            GetComponentInChildren<SpriteRenderer>().color = GetComponentInChildren<SpriteRenderer>().color.a > 0.5f ? new Color(1, 1, 1, 0.5f) : new Color(1, 1, 1, 1);
            
        }
        // Below y = -4 the player's scene reloads and an NPC is removed.
        if (transform.position.y < -4)
        {
            if (!isNpc)
            {
                FindObjectOfType<ResetGame>().changeMap = true;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        if (!onGround)
        {
            airTime += Time.deltaTime;
        }
        else
        {
            // With the clamp below, jumpCd is either 0 or above 30, so airTime resets only once
            // the jump cooldown is over.
            if (jumpCd <= 10)
            {
                airTime = 0;
            }
            
        }
        if (jumpCd > 0)
        {
            jumpCd--;
        }
        if (jumpCd <= 30)
        {
            jumpCd = 0;
        }
        if(atkCd > 0)
        {
            atkCd -= Time.deltaTime;
        }

        if (!isNpc)
        {
            // A player in any non-slime form starts reverting when "Drop" is held or health is
            // down to 1.
            if (Input.GetButton("Drop") || health == 1)
            {
                if (state != e_state.SLIME)
                {
                    shift = true;
                }
            }
        }

        if(shift)
        {
            if (!GameObject.Find("absorbSound").GetComponent<AudioSource>().isPlaying)
            {
                GameObject.Find("absorbSound").GetComponent<AudioSource>().Play();
            }
            // Per second red and green fall by 4 and alpha by 1, so red hits zero in about a
            // quarter second; invinc stays at 40 meanwhile.
            GetComponentInChildren<SpriteRenderer>().color -= new Color(2, 2, 0, 0.5f) * Time.deltaTime * 2;
            invinc = 40;
            if(GetComponentInChildren<SpriteRenderer>().color.r <= 0)
            {
                shift = false;
                // Fully faded, the player becomes a slime: slime animator and sprite, jump 4,
                // speed 3, health 1, all saved.
                GetComponentInChildren<Animator>().runtimeAnimatorController = GameObject.Find("AnimatorContainer").GetComponent<AnimContainer>().anims[0];
                GetComponentInChildren<SpriteRenderer>().sprite = GameObject.Find("AnimatorContainer").GetComponent<AnimContainer>().slimeSprite;
                state = e_state.SLIME;
                jump = 4;
                speed = 3;
                health = 1;
                PlayerPrefs.SetInt("state", (int)state);
                PlayerPrefs.SetFloat("jump", jump);
                PlayerPrefs.SetFloat("speed", speed);
                PlayerPrefs.SetInt("health", health);
                transform.localScale = new Vector3(1, 1, 1);
                GetComponentInChildren<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                // Until the fade finishes the rest of Update is skipped, so no attacks or jumps.
                return;
            }
            
        }

        if(absorb != null)
        {
            // Marking the victim dead stops its AI in FixedUpdate while it shrinks, keeping its
            // mirroring signs, and this sprite fades.
            absorb.GetComponent<Controller>().dead = true;
            if (GetComponentInChildren<SpriteRenderer>().color.r > 0)
            {
                if (!GameObject.Find("absorbSound").GetComponent<AudioSource>().isPlaying)
                {
                    GameObject.Find("absorbSound").GetComponent<AudioSource>().Play();
                }
                absorb.transform.localScale -= new Vector3(absorb.transform.localScale.x > 0 ? 1 : -1, absorb.transform.localScale.y > 0 ? 1 : -1) * Time.deltaTime * 2;
                GetComponentInChildren<SpriteRenderer>().color -= new Color(2, 2, 0, 0.5f) * Time.deltaTime * 2;
            }
            else
            {
                // When the fade completes the slime takes the victim's animator, state, jump,
                // speed and slash prefab, with health 3 as a rat or 4 otherwise, saves them and
                // destroys the victim.
                GetComponentInChildren<Animator>().runtimeAnimatorController = absorb.GetComponentInChildren<Animator>().runtimeAnimatorController;
                state = absorb.GetComponent<Controller>().state;
                jump = absorb.GetComponent<Controller>().jump;
                speed = absorb.GetComponent<Controller>().speed;
                health = state == e_state.RAT ? 3 : 4;
                PlayerPrefs.SetInt("state", (int)state);
                PlayerPrefs.SetFloat("jump", jump);
                PlayerPrefs.SetFloat("speed", speed);
                PlayerPrefs.SetInt("health", health);
                this.slash = absorb.GetComponent<Controller>().slash;
                Destroy(absorb);
                absorb = null;
                GetComponentInChildren<SpriteRenderer>().transform.localScale = new Vector3(1, 1, 1);
                transform.localScale = new Vector3(1, 1, 1);
            }
            // Each absorbing frame ends here, skipping attacks, jumps and the color recovery
            // below.
            return;
        }

        // Red rises 4 per second back to 1; then, once invincibility ends, the color is set to
        // opaque white, which also ends any flicker.
        if(GetComponentInChildren<SpriteRenderer>().color.r < 1 && !shift)
        {
            GetComponentInChildren<SpriteRenderer>().color += new Color(2, 2, 0, 1) * Time.deltaTime * 2;
        }
        else if(invinc <= 0 && !shift)
        {
            GetComponentInChildren<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
        if (!isNpc)
        {
            // The slash sound plays for any form, but only rats, kobolds and mages spawn an
            // attack.
            if (Input.GetButton("Action") && atkCd <= 0)
            {
                if (!GameObject.Find("slashSound").GetComponent<AudioSource>().isPlaying)
                {
                    GameObject.Find("slashSound").GetComponent<AudioSource>().Play();
                }
                if (state == e_state.RAT || state == e_state.KOBOLD)
                {
                    Vector3 attackDir = GetComponentInChildren<Animator>().GetBool("side") ? (transform.localScale.x > 0 ? Vector3.left : Vector3.right) : GetComponentInChildren<Animator>().GetBool("back") ? Vector3.forward : Vector3.back;
                    GameObject attack = Instantiate(slash, transform.position + attackDir, Quaternion.Euler(90, 0, GetComponentInChildren<Animator>().GetBool("side") ? (transform.localScale.x > 0 ? 90 : -90) : (GetComponentInChildren<Animator>().GetBool("back") ? 0 : 180)));
                    attack.transform.parent = transform;
                    attack.GetComponent<Slash>().damage = state == e_state.RAT ? 1 : 2;
                    atkCd = 1;
                }
                if(state == e_state.MAGE)
                {
                    Vector3 attackDir = GetComponentInChildren<Animator>().GetBool("side") ? (transform.localScale.x > 0 ? Vector3.left : Vector3.right) : GetComponentInChildren<Animator>().GetBool("back") ? Vector3.forward : Vector3.back;
                    GameObject attack = Instantiate(slash, transform.position + attackDir, Quaternion.Euler(90, 0, GetComponentInChildren<Animator>().GetBool("side") ? (transform.localScale.x > 0 ? 90 : -90) : (GetComponentInChildren<Animator>().GetBool("back") ? 0 : 180)));
                    attack.GetComponent<fireball>().par = this.transform;
                    attack.GetComponent<fireball>().dir = attackDir;
                    atkCd = 0.8f;
                }
            }
        }
        GetComponentInChildren<Animator>().SetBool("onGround", onGround);
        if (!isNpc)
        {
            // Setting airTime to 1 and jumpCd to 60 blocks repeats until the player lands and the
            // cooldown clears.
            if (airTime <= 0.1f && Input.GetButton("Jump") && jumpCd <= 0)
            {
                if (!GameObject.Find("jumpSound").GetComponent<AudioSource>().isPlaying)
                {
                    GameObject.Find("jumpSound").GetComponent<AudioSource>().Play();
                }
                airTime = 1;
                GetComponent<Rigidbody>().velocity += Vector3.up * jump;
                GetComponentInChildren<Animator>().SetTrigger("jump");
                jumpCd = 60;
            }
        }
       
    }

    private void FixedUpdate()
    {
        
        // A dead player reloads the map; a dead NPC slime ends the game. Returning also halts
        // every dead NPC's AI.
        if(dead)
        {
            if (!isNpc)
            {
                FindObjectOfType<ResetGame>().changeMap = true;
            }
            else
            {
                if(state == e_state.SLIME)
                {
                    FindObjectOfType<ResetGame>().endGame = true;
                    FindObjectOfType<ResetGame>().changeMap = true;
                }
            }
            return;
        }
        if (isNpc && !dead)
        {
            NpcMove();
        }
        if (!isNpc)
        {
            // Steering stops once the player has dropped below ground level.
            if (transform.position.y >= -0.001f)
            {
                GetComponent<Rigidbody>().MovePosition(transform.position + (Vector3.right * Input.GetAxis("Horizontal") + Vector3.forward * Input.GetAxis("Vertical")) * Time.fixedDeltaTime * speed);
            }
        }


        if (!isNpc)
        {
            // Slimes never mirror; other forms use the same rule as NpcMove.
            if (state >= e_state.RAT)
            {
                if (Mathf.Abs(Input.GetAxis("Horizontal")) + Mathf.Abs(Input.GetAxis("Vertical")) > 0.01f)
                {
                    transform.localScale = new Vector3(Input.GetAxis("Horizontal") > 0 ? -1 : 1, Input.GetAxis("Vertical") <= 0 && !GetComponentInChildren<Animator>().GetBool("side") && (state == e_state.RAT || state == e_state.BIRD) ? -1 : 1, 1);
                }
            }

            if (Mathf.Abs(Input.GetAxis("Horizontal")) + Mathf.Abs(Input.GetAxis("Vertical")) > 0.1f)
            {
                GetComponentInChildren<Animator>().SetBool("isWalking", true);
            }
            else
            {
                GetComponentInChildren<Animator>().SetBool("isWalking", false);
            }

            // When idle, "back" and "side" keep their values, so facing stays on the last walking
            // direction.
            if (Input.GetAxis("Vertical") > 0)
            {
                GetComponentInChildren<Animator>().SetBool("back", true);
            }
            else if (GetComponentInChildren<Animator>().GetBool("isWalking"))
            {
                GetComponentInChildren<Animator>().SetBool("back", false);
            }

            if (Mathf.Abs(Input.GetAxis("Horizontal")) > Mathf.Abs(Input.GetAxis("Vertical")))
            {
                GetComponentInChildren<Animator>().SetBool("side", true);
            }
            else if (GetComponentInChildren<Animator>().GetBool("isWalking"))
            {
                GetComponentInChildren<Animator>().SetBool("side", false);
            }
        }
       
    }

    
}
