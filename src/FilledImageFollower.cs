/*
 * Slides a marker along a bar so its x position tracks current HP as a share of max HP.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilledImageFollower : MonoBehaviour {

    public float rectXMin;
    public float currentRectX;
    public float rectXMax = 230;

    public float rectXOffset;
    public RectTransform rectTransform;

    void Start () {
	
	}
	
	public void setPosition(float maxHP, float currentHP)
    {
        // At half HP with rectXMax 230, x becomes 115 plus rectXOffset.
        float scale = currentHP / maxHP;
        currentRectX = rectXMax * scale;
        rectTransform.anchoredPosition = new Vector2(currentRectX + rectXOffset, rectTransform.anchoredPosition.y);
    }
}
