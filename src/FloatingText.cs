/*
 * Damage popup. initialize chooses the visible elements, setDamageText fills all three number
 * texts, and FixedUpdate fades the popup out and drifts it upward.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour {

	public Text smallNumberLeft;
	public Text smallNumberRight;
	public Text largeNumber;

	public Text critical;

	private Direction direction;

	private CanvasGroup cg;

    private float floatingSpeed = 2.5f;

    private float _alpha = 1f;

    private bool isStationary;
    public bool isPermanent;

    enum Direction {shootsleft, shootsright};

	void Start () {
		cg = GetComponent<CanvasGroup> ();
	}

    public void initialize(bool isSmallNumberShowing, bool isCriticalShowing)
    {
		// The integer Range excludes its upper bound, so rand is 0 or 1, an even left or right
		// choice.
		int rand = UnityEngine.Random.Range (0, 2);

        if(rand == 0)
        {
			direction = Direction.shootsleft;
        }
        if(rand == 1)
        {
			direction = Direction.shootsright;
        }

		largeNumber.enabled = isCriticalShowing;

		// When small numbers are hidden, neither small text is changed here, so each keeps its
		// prefab enabled state.
		if (isSmallNumberShowing) {
			switch (direction) {
			case Direction.shootsleft:
				smallNumberLeft.enabled = isSmallNumberShowing;
				smallNumberRight.enabled = false;
				break;
			case Direction.shootsright:
				smallNumberRight.enabled = isSmallNumberShowing;
				smallNumberLeft.enabled = false;
				break;
			}
		}

	    critical.enabled = isCriticalShowing;

		// A critical hit overrides the small numbers and shows only the large number and critical
		// label.
		if (isCriticalShowing) {
			smallNumberLeft.enabled = false;
			smallNumberRight.enabled = false;
		}

		// Critical popups stay in place instead of rising.
		isStationary = isCriticalShowing;

	}

    public void setDamageText(float _damage)
	{
		// The cast truncates toward zero, so 12.9 displays as "12".
		int damageText = (int)_damage;
        smallNumberLeft.text = damageText.ToString();
        smallNumberRight.text = damageText.ToString();
        largeNumber.text = damageText.ToString();
    }
	
	void FixedUpdate()
	{
        // Alpha falls 0.025 per fixed step and reaches zero after 40 steps. isPermanent stops only
        // the movement, not this fade.
        _alpha -= 0.025f;
        cg.alpha = _alpha;
        
        if (!isPermanent && !isStationary)
        {
            transform.Translate(Vector3.up * floatingSpeed * Time.deltaTime);
        }
    }
}
