/*
 * Replays an audio clip on its own AudioSource every playInterval seconds, pausing while the
 * explain scene is active or once stopFlag is set, and drops the volume to 0.1 on the title scene.
 */
using UnityEngine;

public class DinoSounder : MonoBehaviour {
	public AudioClip audioClip;
	public float playInterval = 1.0f;
	public float volume = 1.0f;

	[HideInInspector] public bool stopFlag = false;
	[HideInInspector] public AudioSource audioSource;

	private float playCounter;
	private SceneManager _sceneManager;

	void Start () {
		_sceneManager = Utility.GetSceneManager ();
		audioSource = gameObject.GetComponent<AudioSource>();
		playCounter = 0.0f;
		stopFlag = false;
	}
	
	void Update () {
		if (stopFlag) {
			return;
		}

		if (_sceneManager.currentSceneType == SceneManager.SceneType.eExplain) {
			return;
		}

		playCounter += Time.deltaTime;
		if (playCounter >= playInterval) {
			audioSource.PlayOneShot (audioClip);
			audioSource.volume = volume;
			
			if(_sceneManager.isSceneTitle){
				audioSource.volume = 0.1f;
			}
			
			// Resetting to zero rather than subtracting drops any overshoot, so each gap can run
			// up to one frame longer than the interval.
			playCounter = 0.0f;
		}
	}
}
