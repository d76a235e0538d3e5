/*
 * Central hub of static events. Each delegate type is paired with a static event that listeners
 * subscribe to, and with an instance Call method that raises it. Every Call method raises its
 * event only when at least one handler is attached, so with no listeners the call does nothing.
 * Subscribing needs no instance. Raising an event needs the object that Instance finds.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {

	private static EventManager _instance;
    /// <summary>
    /// On first use this finds the scene's EventManager and caches it. If none exists, it returns
    /// null and searches again on every access. Unity's == also treats a destroyed instance as
    /// null, which triggers a new search.
    /// </summary>
    public static EventManager Instance
    {
        get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<EventManager>();
			}

			return _instance;
        }
    }

    public delegate void StartNewDay();
	/// <summary>
	/// Static events outlive any EventManager instance, so handlers stay attached until they
	/// unsubscribe. CallNewDay raises this event further down.
	/// </summary>
	public static event StartNewDay OnNewDay;

    public delegate void StartDaytime();
	public static event StartDaytime startDaytime;
    public void callStartDaytime()
	{
		// Invoking an event with no handlers throws NullReferenceException, which is why every
		// Call method checks first. Handlers run synchronously in the order they subscribed, and
		// an exception in one stops the handlers after it.
		if (startDaytime != null)
		{
			startDaytime();
		}
	}

	public delegate void StartNighttime();
	public static event StartNighttime startNighttime;
    public void callStartNighttime()
	{
		if (startNighttime != null)
		{
			startNighttime();
		}
	}

	public delegate void SpawnComplete();
	public static event SpawnComplete spawnComplete;
	public void callSpawnComplete()
	{
		if (spawnComplete != null)
		{
			spawnComplete();
		}
	}

	public delegate void PlayerInputComplete();
	public static event PlayerInputComplete playerInputComplete;
	public void callPlayerInputComplete()
	{
		if (playerInputComplete != null)
		{
			playerInputComplete();
		}
	}

	public delegate void EnemyInputComplete();
	public static event EnemyInputComplete enemyInputComplete;
	public void callEnemyInputComplete()
	{
		if (enemyInputComplete != null)
		{
			enemyInputComplete();
		}
	}

	/// <summary>
	/// The bool goes to handlers unchanged. OnShowAdventurers below has the same shape but is a
	/// separate event with its own subscribers.
	/// </summary>
	public delegate void HideAdventurers(bool b);
	public static event HideAdventurers OnHideAdventurers;
	public void CallHideAdventurers(bool b)
	{
		if (OnHideAdventurers != null)
		{
			OnHideAdventurers(b);
		}
	}

	public delegate void ShowAdventurers(bool b);
	public static event ShowAdventurers OnShowAdventurers;
	public void CallShowAdventurers(bool b)
	{
		if (OnShowAdventurers != null)
		{
			OnShowAdventurers(b);
		}
	}

	public void CallNewDay()
	{
		if (OnNewDay != null)
		{
			OnNewDay();
		}
	}
	public delegate void AudioLevelChanged();
	public static event AudioLevelChanged OnAudioLevelChanged;
	public void CallAudioLevelChanged()
	{
		if (OnAudioLevelChanged != null)
		{
			OnAudioLevelChanged();
		}
	}

	public delegate void HideQuestNotifications();
	public static event HideQuestNotifications OnHideQuestNotifications;
	public void CallHideQuestNotifications(){
		if(OnHideQuestNotifications!= null){
			OnHideQuestNotifications();
		}
	}

	public delegate void ShowQuestNotifications();
	public static event ShowQuestNotifications OnShowQuestNotifications;

	public void CallShowQuestNotifications(){
		if(OnShowQuestNotifications!= null){
			OnShowQuestNotifications();
		}
	}

	public delegate void UserAuctionWeaponsLoaded();
	public static event UserAuctionWeaponsLoaded OnUserAuctionWeaponsLoaded;

	public void CallUserAuctionWeaponsLoaded(){
		if(OnUserAuctionWeaponsLoaded != null){
			OnUserAuctionWeaponsLoaded ();
		}
	}

	public delegate void AuctionWeaponsLoaded();
	public static event AuctionWeaponsLoaded OnAuctionWeaponsLoaded;
	
	public void CallAuctionWeaponsLoaded(){
		if(OnAuctionWeaponsLoaded != null){
			OnAuctionWeaponsLoaded();
		}
	}

	public delegate void InboxPesosLoaded();
	public static event InboxPesosLoaded OnInboxPesosLoaded;

	public void CallInboxPesosLoaded(){
		if(OnInboxPesosLoaded!=null){
			OnInboxPesosLoaded();
		}
	}

	public delegate void InboxWeaponsLoaded();
	public static event InboxWeaponsLoaded OnInboxWeaponsLoaded;

	public void CallInboxWeaponsLoaded(){
		if(OnInboxWeaponsLoaded!=null){
			OnInboxWeaponsLoaded();
		}
	}

	public delegate void ServerMessageLoaded();
	public static event ServerMessageLoaded OnServerMessageLoaded;

	public void CallServerMessageLoaded(){
		if(OnServerMessageLoaded!= null) {
			OnServerMessageLoaded();
		}
	}

	public delegate void LeaveBattle();
	public static event LeaveBattle OnLeaveBattle;

	public void CallOnLeaveBattle(){
		if(OnLeaveBattle != null) {
			OnLeaveBattle();
		}
	}
}
