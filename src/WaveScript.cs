/*
 * Moves an object sideways at a fixed speed while its sprite fades out, then destroys it after
 * 0.25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveScript : MonoBehaviour
{
    public float moveSpeed;
    Rigidbody2D rb;

    public SpriteRenderer spriteToFade;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        StartCoroutine(DestroyAfterTime());
        spriteToFade = GetComponent<SpriteRenderer>();
        StartCoroutine(fadeOut(spriteToFade, 0.25f));
    }

    void Update()
    {
        // Keeps the current vertical velocity, so only x is driven here.
        rb.velocity = new Vector2(moveSpeed, rb.velocity.y);
        // Overwrites any scale change every frame.
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    IEnumerator fadeOut(SpriteRenderer MyRenderer, float duration)
    {
        float counter = 0;

        //Get current color
        Color spriteColor = MyRenderer.color;

        while (counter < duration)
        {
            counter += Time.deltaTime;
            // Alpha falls linearly; at 0.125 s of 0.25 s it is 0.5.
            float alpha = Mathf.Lerp(1f, 0, counter / duration);

            // Reuses the colour read before the loop, so only alpha changes.
            MyRenderer.color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, alpha);
            //Fade from 1 to 0
            yield return null;
    }
    }

    private IEnumerator DestroyAfterTime()
    {
        // Same 0.25 s as the fade, so the object is removed as the fade ends.
        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }
}
