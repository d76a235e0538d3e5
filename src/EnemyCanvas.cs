/*
 * Drives an enemy's floating life bar. It fills in the title, level and HP text from the Enemy's
 * currentStats, drains the fill image after damage, and fades a CanvasGroup in or out. Enemy.incHP
 * calls incHP here only after changing hp, so the text and fill read the updated stats. fadeCanvas
 * records in lifeBarVisible whether the bar ended fully shown, and EnemyController reads that flag
 * on mouse hover.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EnemyCanvas : MonoBehaviour 
{
	public Enemy enemy;
	public bool lockLifebarVisible;
	public bool lifeBarVisible;
	public Text xpLevel;
	public Text hp;
	public Text title;
	public Animator particleAnim;
	
	public Image filledHP;
	public FilledImageFollower filledImageFollower;
	
	int oldFillAmount;
	int newFillAmount;
	
	public GameObject LifebarParentObject;
	public CanvasGroup cg;
	
	void Start () 
	{
		//Initialize our boss's canvas
		initialize (enemy);
		// The bar starts hidden, unless lockLifebarVisible is set, which turns any fade target
		// into 1.
		callFadeCanvas (0);
	}
	
	public void initialize (Enemy enemy)
	{
		title.text = enemy.title;
		xpLevel.text = "Lv " + enemy.currentStats.xpLevel.ToString ();
		hp.text = enemy.currentStats.hp + "/" + enemy.currentStats.hpMax;
		filledHP.fillAmount = enemy.currentStats.hp/enemy.currentStats.hpMax;
	}
	
	public void incHP (float _inc)
	{
		particleAnim.SetTrigger ("PlayParticle");

		filledImageFollower.setPosition (enemy.currentStats.hpMax, enemy.currentStats.hp);
		hp.text = enemy.currentStats.hp + "/" + enemy.currentStats.hpMax;
		float _newFillAmount = enemy.currentStats.hp/enemy.currentStats.hpMax;
		// The drain starts from the fill currently shown. A second hit during a drain starts
		// another coroutine, and both then write filledHP.
		StartCoroutine (incFilledHp (filledHP.fillAmount, _newFillAmount));
		if(enemy.currentStats.hp <= 0)
		{
			// At zero hp the bar fades out. The death path in EnemyController fades it out again
			// as well.
			callFadeCanvas (0);
		}
	}
	
	IEnumerator incFilledHp(float _oldFillAmount, float _newFillAmount)
	{
		float fill = _oldFillAmount;
		// The fill drops 0.01 per frame until it passes the new value, so going from 0.8 to 0.5
		// takes about 30 frames. The loop only ever moves the fill down; the new value is set at the
		// end, so a heal shows at once.
		while(fill >= _newFillAmount)
		{
			yield return new WaitForSeconds (0);
			filledHP.fillAmount = fill;
			fill -= 0.01f;
		}
		filledHP.fillAmount = _newFillAmount;
	}
	
	public void callFadeCanvas (float _desiredAlpha)
	{
		StartCoroutine (fadeCanvas (_desiredAlpha));
	}
	
	IEnumerator fadeCanvas(float _newAlpha)
	{
		// EnemyController sets the lock while this enemy's actions menu is open, so a fade-out
		// request then fades to full instead.
		if (lockLifebarVisible == true) 
		{
			_newAlpha = 1;
		}
		float _currentAlpha = cg.alpha;
		// Alpha moves 0.1 per frame, so a full fade takes about ten frames. At most one of the two
		// loops runs, and equal alphas skip both.
		if (_newAlpha < _currentAlpha) 
		{
			float alpha = _currentAlpha;
			while (alpha >= _newAlpha) 
			{
				yield return new WaitForSeconds (0);
				cg.alpha = alpha;
				alpha -= 0.1f;
			}
		}

		if (_newAlpha > _currentAlpha) 
		{
			float alpha = _currentAlpha;
			while(alpha <= _newAlpha)
			{
				yield return new WaitForSeconds (0);
				cg.alpha = alpha;
				alpha += 0.1f;
			}
		}
		cg.alpha = _newAlpha;
		// Only an alpha of exactly 1 counts as visible, so a fade to any partial alpha clears the
		// flag.
		if (cg.alpha == 1) 
		{
			lifeBarVisible = true;
		} 
		else 
		{
			lifeBarVisible = false;
		}
	}
}
