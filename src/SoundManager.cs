/*
 * Plays background music, sound effects and voice clips through AudioSource components that Awake
 * adds to this object: one looping music source, ten effect sources and two voice sources. Callers
 * reach it through the lazily found Instance and pick clips by index into the BGM, SE and Voice
 * arrays; an index out of range is ignored. Each frame Update copies the shared SoundVolume
 * settings onto every source and, while seekObject is set, moves this object to that object's
 * local position.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private static string TAG_NAME = "SoundManager";

    #region 属性
    /// <summary>
    /// Found with FindObjectOfType on first use and cached; it stays null while no SoundManager
    /// exists.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (SoundManager.instance == null)
            {
                SoundManager.instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
            }
            return SoundManager.instance;
        }
    }
    /// <summary>
    /// 音量を取得/設定
    /// </summary>
    public SoundVolume volume = new SoundVolume();
    #endregion
	#region 公開メソッド
	/// <summary>
	/// BGMを再生する
	/// </summary>
    public void PlayBGM(int index)
	{
        if (0 > index || BGM.Length <= index)
        {
           return;
        }             
        
       
        // Asking for the clip already loaded does nothing, so PlayBGM(2) while track 2 plays does
        // not restart it; StopBGM clears the clip, so the next call starts again.
        if (BGMsource.clip == BGM[index])
        {
            return;
        }

        BGMsource.Stop();
        BGMsource.clip = BGM[index];
        BGMsource.Play();
	}
	/// <summary>
	/// BGMを停止する
	/// </summary>
	public void StopBGM()
	{
		BGMsource.Stop();
		BGMsource.clip = null;
	}

    public bool isPlayingBGM()
    {
        // True from PlayBGM until StopBGM; it checks the loaded clip, not AudioSource.isPlaying.
        return (BGMsource.clip != null);
    }

	/// <summary>
	/// SEを再生する
	/// </summary>
    public void PlaySE(int index)
	{
        if (0 > index || SE.Length <= index)
        {
            return;
        }       
             

        // Uses the first idle source of the ten; when all of them are busy the effect is dropped.
        foreach (AudioSource value in SEsources)
        {
            if (!value.isPlaying)
            {
                value.clip = SE[index];
                value.Play();
                break;
            }
        }
	}
	/// <summary>
	/// SEを全て停止する
	/// </summary>
	public void StopSE()
	{
		foreach (AudioSource value in SEsources)
		{
			value.Stop();
			value.clip = null;
		}
	}
	/// <summary>
	/// 音声を再生する
	/// </summary>
    public void PlayVoice(int index)
	{
        if (0 > index || Voice.Length <= index)
        {
            return;
        }

        // Same first-idle rule over the two voice sources, so a third overlapping voice is
        // dropped.
        foreach (AudioSource value in VoiceSources)
        {
            if (!value.isPlaying)
            {
                value.clip = Voice[index];
                value.Play();
                break;
            }
        }
	}
	/// <summary>
	/// 音声を全て停止する
	/// </summary>
	public void StopVoice()
	{
		foreach (AudioSource value in VoiceSources)
        {
            value.Stop();
            value.clip = null;
		}
	}
	#endregion
	#region BGMの要素
	/// <summary>
	/// BGMの入ったAudioSourceクラス
	/// </summary>
	private AudioSource BGMsource;
    /// <summary>
	/// BGMを格納する配列
	/// </summary>
    public AudioClip[] BGM;
	#endregion
	#region SEの構成要素
	/// <summary>
    /// SEの入ったAudioSourceクラス
    /// </summary>
    private AudioSource[] SEsources = new AudioSource[10];
    /// <summary>
	/// SEを格納する配列
	/// </summary>
    public AudioClip[] SE;
	#endregion
	#region Voiceの構成要素
	/// <summary>
    /// Voiceの入ったAudioSourceクラス
    /// </summary>
    private AudioSource[] VoiceSources = new AudioSource[2];
    /// <summary>
    /// Voiceを格納する配列
    /// </summary>
    public AudioClip[] Voice;
	#endregion
	#region 参照
    /// <summary>
    /// Object this manager follows in Update. Awake clears it, so it has to be set later, as the
    /// player does in Start; SceneTitle also reads it as its camera.
    /// </summary>
    public GameObject seekObject;

	/// <summary>
    /// SoundManagerはシングルトンパターンになっています。 <br />
    /// SoundManager.Instanceで外部から呼ぶことができます。<br />
    /// ・ SoundManager.PlayBGM<br />
    /// ・ SoundManager.StopBGM<br />
    /// ・ SoundManager.PlaySE<br />
    /// ・ SoundManager.StopSE<br />
    /// ・ SoundManager.PlayVoice<br />
    /// ・ SoundManager.StopVoice<br />
    /// ・ SoundManager.volume.BGM<br />
    /// ・ SoundManager.volume.SE<br />
    /// ・ SoundManager.volume.Voice
    /// </summary>
    protected static SoundManager instance = null;


	#endregion
    #region セットアップ
    private void Awake()
    {
        //複数SoundManager対策
        GameObject[] objs = GameObject.FindGameObjectsWithTag(TAG_NAME);

        // When more than one object carries the tag, each one but Instance is destroyed at the end
        // of the frame, but the rest of Awake still runs on it.
        if (objs.Length > 1 && Instance != this)
        {
            Destroy(this.gameObject);
        }

        //ソースのセットアップ

        BGMsource = gameObject.AddComponent<AudioSource>();
        // Only the music source loops; effect and voice sources keep the AudioSource default of
        // playing once.
        BGMsource.loop = true;
        for (int i = 0; i < SEsources.Length; i++)
        {
            SEsources[i] = gameObject.AddComponent<AudioSource>();
        }
		for (int i = 0; i < VoiceSources.Length; i++)
		{
            VoiceSources[i] = gameObject.AddComponent<AudioSource>();
		}
        seekObject = null;
    }
    #endregion
    #region Update

    private void Update()
    {        
                // Mute and volume are applied again every frame, so changes to volume take effect
                // on the next Update.
                BGMsource.mute = volume.Mute;

                foreach (AudioSource value in SEsources)
                {
                    value.mute = volume.Mute;
                }

                foreach (AudioSource value in VoiceSources)
                {
                    value.mute = volume.Mute;
                }

                BGMsource.volume = volume.BGM;

                foreach (AudioSource value in SEsources)
                {
                    value.volume = volume.SE;
                }

                foreach (AudioSource value in VoiceSources)
                {
                    value.volume = volume.Voice;
                }
                #region シーク用
            if(seekObject != null)
            {
                // Copies localPosition, not the world position.
                transform.localPosition = seekObject.transform.localPosition;
            }

            #endregion
        
    }
    #endregion

}
/// <summary>
/// Serializable, so these settings appear in the Inspector as part of SoundManager; Init restores
/// the same defaults as the field initializers.
/// </summary>
[System.Serializable]
public class SoundVolume
{
    /// <summary>
    /// ボリュームのデフォルト値
    /// </summary>
    public float BGM = 1.0f, Voice = 1.0f, SE = 1.0f;
    /// <summary>
    /// ミュートの状態
    /// </summary>
    public bool Mute;
    /// <summary>
    /// ボリュームを初期化
    /// </summary>
    public void Init()
    {
        BGM = 1.0f;
        Voice = 1.0f;
        SE = 1.0f;
        Mute = false;
    }
}
