/*
 * Centres this sprite on the main orthographic camera and scales it to fill the view after a short
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundImageResize : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(.02f);

        var sr = GetComponent<SpriteRenderer>();


        var worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        // For example, orthographicSize 5 on a 1080 by 1920 screen gives a height of 10 and a
        // width of 5.625 world units.
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);

        transform.localScale = new Vector3(worldScreenWidth / sr.sprite.bounds.size.x, worldScreenHeight / sr.sprite.bounds.size.y, 1);

    }
}
