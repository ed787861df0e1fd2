/*
 * Aims and fires at the player while the player is inside this object's trigger. FixedUpdate
 * switches between a looping shooting clip and a one-shot end clip, rotates toward the player and
 * schedules shootBullet 0.2 seconds later, with IsFire as a guard. Each shot spawns a BulletTurret
 * at each enabled fire point and gives it speed, damage and its check point. Clearing IsActive
 * stops all of this.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class gunturret : MonoBehaviour
{
    float RotationZ;
    Transform player;
    ArrayList list = new ArrayList();
    ArrayList Checkfires = new ArrayList();
    public GameObject bullet;
    Controller ctl;
    Rigidbody2D rgb;
    Animator anim;
    AudioSource Audio;
    public AudioClip AudioShoot;
    public AudioClip AudioEndShoot;

    public float Speed = 3;
    public int Damage = 10;
    private float SpeedBullet = -40f;
    bool IsFire;
    public bool IsPlayer;
    public bool[] Guns;
    bool IsPlaySoundShoot;
    bool IsPlayerSoundEnd = true;
    public bool IsActive = true;

    // Use this for initialization
    void Start () {
        player = GameObject.Find("Player").transform;

        // The children fire (1) to (3) and check fire (1) to (3) fill indexes 0 to 2, so Guns[i]
        // refers to the pair with suffix i + 1. This means Guns must have at most three entries.
        for (int i = 1; i < 4;i++)
        {
            Transform t = transform.FindChild("fire (" + i + ")");
            GameObject g = transform.FindChild("check fire (" + i + ")").gameObject;
            list.Add(t);
            Checkfires.Add(g);
        }           
        ctl = player.GetComponent<Controller>();
        rgb = player.GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        Audio = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            IsPlayer = true;
            anim.Play("fire");
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            IsPlayer = false;
            anim.Play("Idle");
        }
    }

    void FixedUpdate()
    {
        if (IsActive)
        {
            // The two flags start each clip once per enter or exit rather than on every physics
            // step. IsPlayerSoundEnd starts true, so no end clip plays before the first shooting
            // clip.
            if (IsPlayer && !IsPlaySoundShoot)
            {
                Audio.clip = AudioShoot;
                Audio.loop = true;
                Audio.Stop();
                Audio.Play();
                IsPlaySoundShoot = true;
                IsPlayerSoundEnd = false;
            }
            else if (!IsPlayer && !IsPlayerSoundEnd)
            {
                Audio.clip = AudioEndShoot;
                Audio.loop = false;
                Audio.Stop();
                Audio.Play();
                IsPlayerSoundEnd = true;
                IsPlaySoundShoot = false;
            }

            if (IsPlayer)
            {
                if (player != null)
                {
                    // Zeroing x and y keeps only the z and w parts, so the turret spins in the 2D
                    // plane. Lerp then turns it gradually at Speed.
                    Quaternion _lookRotation = Quaternion.LookRotation(transform.position - player.transform.position, Vector3.forward);
                    _lookRotation.x = 0;
                    _lookRotation.y = 0;
                    transform.rotation = Quaternion.Lerp(transform.rotation, _lookRotation, Time.deltaTime * Speed);
                }

                if (!IsFire && player != null)
                {
                    IsFire = true;
                    Invoke("shootBullet", 0.2f);
                }
            }
        }
       
    }

    public void SoundExplosion()
    {
        GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(2, 1);
    }

    void shootBullet()
    {
        for (int i = 0; i < Guns.Length; i++)
        {
            if (Guns[i])
            {
                GameObject newB = Instantiate(bullet, ((Transform)list[i]).position, bullet.transform.rotation);
                BulletTurret bt = newB.GetComponent<BulletTurret>();
                bt.Speed = SpeedBullet;
                bt.Damage = Damage;
                bt.checkfire = (GameObject)Checkfires[i];
                // IsFire is cleared only inside an enabled gun, so if no Guns entry is true, no
                // further shot is scheduled.
                IsFire = false;
            }
        }        
    }

    public void OnDestroy()
    {
        Destroy(this.gameObject);
    }
}
