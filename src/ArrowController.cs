using UnityEngine;

/// <summary>
/// An arrow in flight, the hero's or an archer creep's. It falls by Manager.gravity and turns along
/// its path. The hero's arrows kill live creeps (a bomb arrow everything in its blast) and count a miss
/// when they leave the screen; an enemy arrow hurts the hero unless shielded.
/// </summary>
public class ArrowController : MonoBehaviour
{
    public float horizontalSpeed;
    public float verticalSpeed;
    public OwnArrow ownArrow;
    public bool isFly;
    public bool isBombArrow;
    // 0: a single arrow; above 0: the triple volley Manager.missTrippleArrows[id - 1] of the hunt.
    public int id;

    public GameObject headBomb;
    public GameObject effectHit;
    public GameObject effectBomb;
    [SerializeField] float radiusBomb;
    [SerializeField] LayerMask layerMaskCreep;
    // Chance (0 to 1) that a kill in the hunt drops an item.
    [SerializeField] float chanceDropItem;

    /// <summary>
    /// Marks a shot of the hero's and sets it flying. Manager sets the speeds before or after this.
    /// </summary>
    public void OnStartPlayer()
    {
        ownArrow = OwnArrow.Player;
        isFly = true;
    }

    public void ActiveEffectHeadArrowBomb()
    {
        headBomb.SetActive(true);
    }

    public void DeactiveEffectHeadArrowBomb()
    {
        headBomb.SetActive(false);
    }

    void Update()
    {
        if (!isFly)
        {
            return;
        }
        transform.position = transform.position + new Vector3(horizontalSpeed, verticalSpeed, 0) * Time.deltaTime;
        verticalSpeed -= Manager.instance.gravity * Time.deltaTime;
        // The sprite points against +x, as Manager's spawn rotation (angle + 180) has it.
        float angle = Mathf.Atan2(verticalSpeed, horizontalSpeed) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle + 180, Vector3.forward);

        Vector3 cam = Camera.main.transform.position;
        if (Mathf.Abs(transform.position.x - cam.x) > GamePlayVariable.GetWidth() + 1
            || cam.y - transform.position.y > GamePlayVariable.GetHeight() + 1)
        {
            isFly = false;
            if (ownArrow == OwnArrow.Player)
            {
                OnMiss();
            }
            gameObject.Recycle();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!isFly || !Manager.instance.isGameRun)
        {
            return;
        }
        if (ownArrow == OwnArrow.Player)
        {
            // Child colliders (a big or shield creep's second box) are parts of their creep.
            CreepController creep = collision.gameObject.GetComponentInParent<CreepController>();
            if (creep != null && creep.isAlive)
            {
                HitCreep(creep);
            }
        }
        else if (collision.gameObject.GetComponentInParent<Player>() != null)
        {
            isFly = false;
            if (!Player.instance.isShield)
            {
                Player.instance.OnAttackedByHit();
            }
            gameObject.Recycle();
        }
    }

    void HitCreep(CreepController creep)
    {
        isFly = false;
        Kill(creep);
        if (isBombArrow)
        {
            Manager.instance.EffectArrow(transform.position, effectBomb);
            foreach (Collider2D col in Physics2D.OverlapCircleAll(transform.position, radiusBomb, layerMaskCreep))
            {
                // Die() clears isAlive, so a creep found through two of its boxes dies once.
                CreepController other = col.GetComponentInParent<CreepController>();
                if (other != null && other.isAlive)
                {
                    Kill(other);
                }
            }
        }
        if (Manager.instance.mode == Mode.BirdHunting && id > 0)
        {
            Manager.instance.missTrippleArrows[id - 1].isHited = true;
        }
        gameObject.Recycle();
    }

    void Kill(CreepController creep)
    {
        creep.Die();
        creep.CountMission();
        int gold = creep.GetCoin();
        Player.instance.coin += gold;
        Player.instance.coinWon += gold;
        Player.instance.killCount++;
        Player.instance.combo++;
        if (Player.instance.combo > Player.instance.maxCombo)
        {
            Player.instance.maxCombo = Player.instance.combo;
        }
        Manager.instance.EffectArrow(creep.transform.position, effectHit);
        if (Manager.instance.mode == Mode.BirdHunting && Random.value < chanceDropItem)
        {
            DataManager.instance.SpawnItemBirdHunting(creep.transform.position);
        }
    }

    /// <summary>
    /// A shot of the hero's left the screen without a kill: the combo breaks, and in the hunt it costs
    /// one miss (a volley only when all three of its arrows missed).
    /// </summary>
    void OnMiss()
    {
        Player.instance.combo = 0;
        if (!Manager.instance.isGameRun || Manager.instance.mode != Mode.BirdHunting)
        {
            return;
        }
        if (id > 0)
        {
            MissTrippleArrow volley = Manager.instance.missTrippleArrows[id - 1];
            volley.countMiss++;
            if (volley.countMiss < 3 || volley.isHited)
            {
                return;
            }
        }
        DataManager.instance.curMissArrow--;
        if (DataManager.instance.curMissArrow <= 0)
        {
            UIManager.instance.OnEndGameBirdHunting();
        }
    }
}
