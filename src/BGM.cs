/// <summary>
/// Indexes of SoundManager.BGM; 1 (chase) and 2 (title) are used as literal numbers.
/// </summary>
public enum BGM {
	BGM_STAGE = 0,
	BGM_PTERANODON = 3
}
