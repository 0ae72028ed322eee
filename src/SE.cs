/// <summary>
/// Indexes of SoundManager.SE, after the four (0 to 3) used as literal numbers.
/// </summary>
public enum SE {
	SE_PLAY = 4,
	SE_FLAPPING1,
	SE_FLAPPING2,
	SE_POYON
}
