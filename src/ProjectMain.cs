using UnityEngine;

public class ProjectMain : MonoBehaviour 
{
	protected TimerManager timerManager;
	private SequenceManager	sequenceManager;

	void Awake() 
	{
		// Keeps the game updating while the window is out of focus.
		Application.runInBackground = true;

		Global.Instance.Init();
		// Global must be initialised first, because loading BGM adds audio sources to Global's
		// player root.
		SoundBank.Instance.Init();
		ActorManager.Instance.Reset();	// Player 굳히기
		EnemyManager.Instance.ResetDeadCount();
		ObjectManager.Instance.Init();
		ParticleManager.Instance.Init();
		UIManager.Instance.Reset();
		UIManager.Instance.Init();
		SequenceManager.Instance.Init();
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
