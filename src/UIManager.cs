/*
 * Spawns UI and combat feedback from prefabs loaded by name through Resources. instantiateCanvas
 * opens popup canvases for game events. The attack, heal and SP helpers all go through
 * damagePopup, which picks a colored floating-text prefab, places it one unit above the given
 * position and hands it the amount to display.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    #region Singleton Stuff
    private static UIManager _instance;
    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIManager>();
            }
            return _instance;
        }
    }
    #endregion

    public void instantiateCanvas(CanvasType _canvasType)
    {
        // The created canvas is neither stored nor returned, so callers get no handle to it.
        GameObject _prefabObj = null;
        switch (_canvasType)
        {
            case CanvasType.FrontEnemyVanquished:
                _prefabObj = (GameObject)Instantiate(Resources.Load("FrontRowEnemyFirstCanvas"));
                // The vanquished and inventory-full canvases play the same clip; the level-up
                // canvas plays none.
                AudioManager.Instance.playClip(AudioClip.disabled);
                break;
            case CanvasType.InventoryFull:
                print("InventoryFullCanvas");
                AudioManager.Instance.playClip(AudioClip.disabled);
                _prefabObj = (GameObject)Instantiate(Resources.Load("InventoryFullCanvas"));
                break;
            case CanvasType.LevelUp:
                print("Level Up Canvas");
                _prefabObj = (GameObject)Instantiate(Resources.Load("LevelUpCanvas"));
                break;
        }
    }
    
    public void attackVisuals(Vector3 _position, float _damageInflicted, bool isCrit)
    {
        // The hit effect and the red popup both sit one unit above the hit position.
        GameObject _attackEffect = (GameObject)Instantiate(Resources.Load("HitEffect"));
        _attackEffect.transform.position = _position + new Vector3(0,1,0);
        UIManager.Instance.damagePopup(_position, _damageInflicted, DamagePopup.redtext, isCrit);
    }

    public void HealVisuals(Vector3 _position, float _healAmount)
    {
        // Heals and SP gains are never shown as critical.
        UIManager.Instance.damagePopup(_position, _healAmount, DamagePopup.healtext,false);
    }

    public void SPVisuals(Vector3 _position, float _spAmount)
    {
        UIManager.Instance.damagePopup(_position, _spAmount, DamagePopup.spText, false);
    }

    public void damagePopup(Vector3 _position, float _damage, DamagePopup _damagePopUp, bool isCrit)
    {
        // Create the Text GameObject
        GameObject _prefabObj = null;
        switch (_damagePopUp)
        {
            case DamagePopup.yellowtext:
                _prefabObj = (GameObject)Instantiate(Resources.Load("YellowText"));
                break;
            case DamagePopup.redtext:
                _prefabObj = (GameObject)Instantiate(Resources.Load("RedText"));
                break;
            case DamagePopup.healtext:
                _prefabObj = (GameObject)Instantiate(Resources.Load("GreenText"));
                break;
            case DamagePopup.spText:
                _prefabObj = (GameObject)Instantiate(Resources.Load("BlueText"));
                break;
        }

        // Raised one unit so the text appears above the target.
        _prefabObj.transform.position = _position + new Vector3(0, 1,0);
        FloatingText floatingText = _prefabObj.GetComponent<FloatingText>();
        // The first argument is always true here; only isCrit varies with the caller.
        floatingText.initialize(true, isCrit);
        floatingText.setDamageText(_damage);
    }
}
