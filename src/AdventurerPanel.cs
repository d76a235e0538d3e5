using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero's panel on the AdventurerCanvas: name, level and the HP, SP and XP bars with their texts.
/// The changes come in already applied to the adventurer's stats, so each call redraws the panel
/// from the adventurer it is given (in town nothing calls setAdventurer).
/// </summary>
public class AdventurerPanel : MonoBehaviour
{
    public Adventurer adventurer;
    public Text adventurerName;
    public Text level;
    public Text hp;
    public Text mp;
    public Text xp;
    public Image hpBar;
    public Image mpBar;
    public Image xpBar;

    public void setAdventurer(Adventurer _adventurer)
    {
        adventurer = _adventurer;
        show(_adventurer);
    }

    public void incXP(float _inc, Adventurer _adventurer)
    {
        show(_adventurer);
    }

    public void LevelUp(Adventurer _adventurer)
    {
        show(_adventurer);
        UIManager.Instance.instantiateCanvas(CanvasType.LevelUp);
    }

    public void incHP(float _inc, Adventurer _adventurer)
    {
        show(_adventurer);
    }

    public void incMP(float _inc, Adventurer _adventurer)
    {
        show(_adventurer);
    }

    private void show(Adventurer a)
    {
        Stats s = a.currentStats;
        adventurerName.text = GameManager.Instance.formalAdventurerName(a.adventurerType);
        level.text = "Lv " + a.baseStats.xpLevel;
        hp.text = (int)s.hp + "/" + (int)s.hpMax;
        mp.text = (int)s.mp + "/" + (int)s.mpMax;
        xp.text = (int)s.xp + "/" + (int)s.xpMax;
        hpBar.fillAmount = s.hp / s.hpMax;
        mpBar.fillAmount = s.mp / s.mpMax;
        xpBar.fillAmount = s.xp / s.xpMax;
    }
}
