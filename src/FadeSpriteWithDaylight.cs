/*
 * Loops forever. It waits one second, then over six seconds lerps the sprite toward its current
 * RGB with alpha set to one minus the daylight percent, then waits out the rest of the cycle.
 */
using UnityEngine;
using System.Collections;

public class FadeSpriteWithDaylight : MonoBehaviour {

    private SpriteRenderer spriteToFade;
    private Color originalColor;

    public float secondsBetweenChecks;

    void Start()
    {
        spriteToFade = GetComponent<SpriteRenderer>();
        originalColor = spriteToFade.color;
        StartCoroutine(fadeTimer());
    }

    IEnumerator fadeTimer()
    {
        yield return new WaitForSeconds(1.0f);

        // For example, a daylight value of 0.25 gives a target alpha of 0.75.
        Color toBecome = new Color(originalColor.r, originalColor.g, originalColor.b, 1.0f - TimeManager.Instance.getDaylightPercent());
        originalColor = spriteToFade.color;

        float ElapsedTime = 0.0f;
        float TotalTime = 6f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            spriteToFade.color = Color.Lerp(originalColor, toBecome, (ElapsedTime / TotalTime));
            yield return null;
        }
        // One cycle lasts secondsBetweenChecks plus six seconds, so a value of 10 gives 16-second
        // cycles.
        yield return new WaitForSeconds(secondsBetweenChecks - 1.0f);
        StartCoroutine(fadeTimer());
    }
}
