/*
 * Floating damage number that rises, shows the damage, sizes itself by percent and removes itself
 * after TimeDestroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HMHandle : MonoBehaviour
{
    //Velocity
    private Rigidbody2D rig;

    //Text
    private Text HMText;

    //Hm
    public int Minus;

    //TimeDestroy
    public float TimeDestroy = 0.3f;

    public int percent = 100;

    string criticalDamage = string.Empty;

    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        HMText = GetComponent<Text>();

        rig.velocity = new Vector2(rig.velocity.x, 14f);

        // Percent 150 or more marks a critical: it adds a "Critical" line, tightens the spacing
        // and lifts the text by 0.5.
        if (percent >= 150)
        {
            criticalDamage = "Critical\n";

            HMText.lineSpacing = 0.8f;

            transform.position = new Vector2(transform.position.x, transform.position.y + 0.5f);
        }

        // Minus is padded to two digits and followed by two random digits: Minus 5 with a roll of
        // 7 shows "-0507".
        HMText.text = criticalDamage + "-" + string.Format("{0:00}{1:00}", Minus, UnityEngine.Random.Range(0, 100));

        // Font size scales with percent: 40 at 150 becomes 60.
        HMText.fontSize = (int)((HMText.fontSize / 100f) * percent);

        StartCoroutine(DestroyThis());
    }

    void Update()
    {
        // Every frame, x scale is set to the grandparent's x scale times 0.01, so two parent
        // levels must exist.
        transform.localScale = new Vector3(transform.parent.parent.localScale.x * 0.01f, 0.01f, 0.01f);
    }

    IEnumerator DestroyThis()
    {
        yield return new WaitForSeconds(TimeDestroy);
        Destroy(gameObject);
    }
}
