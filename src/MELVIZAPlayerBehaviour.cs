/*
 * Makes SoundManager follow this player object and, in auto-player mode, runs the auto player
 * every frame.
 */
using UnityEngine;

public class MELVIZAPlayerBehaviour : PlayerBehaviourBase
{
	protected override void Start()
	{
		base.Start();

        SoundManager.Instance.seekObject = gameObject;
	}

	protected override void Update()
	{
		base.Update();

		if(_isAutoPlayerMode)
		{
			UpdateAutoPlayer();
		}
	}
}
