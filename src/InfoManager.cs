using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GetInfo and Start call GetComponent for both of these managers, and RequireComponent ensures
/// they exist.
/// </summary>
[RequireComponent(typeof(GoogleAnalyticsManager), typeof(DialogManager))]
public class InfoManager : SingletonMonoBehaviour<InfoManager>
{
  /// <summary>
  /// 自分のアプリ名
  /// </summary>
  public string selfName = "DINOTOWN";


  /// <summary>
  /// バナーのType
  /// </summary>
  /// <value>The VR banner type.</value>
  private const int BANNER_TYPE_VR = 1;
  /// <summary>
  /// These codes have to match the integers that the banner buttons pass to OnBannerClicked.
  /// </summary>
  private const int BANNER_TYPE_MELVIZA = 2;
  private const int BANNER_TYPE_ELREVAN = 3;

  /// <summary>
  /// デフォルトの一度に表示するアイコンの数
  /// </summary>
  /// <value>The default display icons.</value>
  private const int DEFAULT_DISPLAY_ICONS = 2;

  /// <summary>
  /// 固定部分のContentTransform
  /// </summary>
  /// <value>The static content.</value>
  public RectTransform staticContent;

  /// <summary>
  /// スクロールビューTransform
  /// </summary>
  /// <value>The scroll view.</value>
  public RectTransform scrollView;

  /// <summary>
  /// スクロールビューInnerTransform
  /// </summary>
  public RectTransform scrollViewContent;

  /// <summary>
  /// スクロールバーTransform
  /// </summary>
  public RectTransform scrollBar;

  public RectTransform vrBanner;
  public RectTransform melvizaBanner;
  public RectTransform elrevanBanner;



  public GameObject scrollViewEntryPrefab;

  /// <summary>
  /// インフォメーションモデル
  /// </summary>
  ArrayList _infos;

  /// <summary>
  /// 情報
  /// </summary>
  /// <value>The infos.</value>
  public ArrayList infos
  {
    get
    {
      // The list is created lazily, so reading infos never gives null.
      if (_infos == null) { _infos = new ArrayList(); }
      return _infos;
    }
  }

  float _baseScale;

  int _scrollViewEntryMargin;

  const string VR_SITE_URL = "http://vr.maker.example/";
  const string MELVIZA_SITE_URL = "http://www.maker.example/";
  const string ELREVAN_SITE_URL = "http://www.brand.example/";

  void Start()
  {
    //Google Analytics にログを送信
    GetComponent<GoogleAnalyticsManager>().TrackEvent("お知らせ画面", "スタート");

    //お知らせCSVを取得
    StartCoroutine(GetInfo(InfoDefine.InfoCsvURL));
  }

  // Update is called once per frame
  void Update()
  {

  }

  /// <summary>
  /// お知らせ情報Get
  /// </summary>
  /// <returns>The info.</returns>
  /// <param name="url">URL.</param>
  IEnumerator GetInfo(string url)
  {
    // Basic認証ヘッダ
    var headers = InfoDefine.AuthorizationHeader;
    // Passing null post data makes WWW send a GET request.
    WWW www = new WWW(url, null, headers);

    yield return www;
    // A null error means success. On failure the previous infos stay as they were.
    if (www.error == null)
    {
      //情報をリセット
      infos.Clear();

      StringReader reader = new StringReader(www.text);
      // Peek returns -1 at the end of the text, which also covers a trailing newline.
      while (reader.Peek() > -1)
      {
        string line = reader.ReadLine();
        // The split is a plain comma split with no quoting. A field that contains a comma shifts
        // every later column.
        string[] values = line.Split(new char[] { ',' });

        //自分のアプリはとばす
        if (values[0].Equals(selfName))
        {
          // The row whose first column equals selfName is this app itself, so it is left off the
          // list.
          continue;
        }

        // A row with fewer than six columns, such as a blank line, is skipped.
        if (values.Length < 6)
        {
          continue;
        }

        InfoModel info = new InfoModel(values[0], //name
              values[1], //imageURL
              values[2], //iosURLScheme
              values[3], //iosIdentifier
              values[4], //androidPackage
              values[5]  //gaLogLabel
          );
        infos.Add(info);
      }

      //取得完了したのでスクロールビューの設定
      SetScrollView();

    }
    else
    {
      // エラーが出たらダイアログ出す
      gameObject.GetComponent<DialogManager>().ShowNativeDialog("Error", "Connection is Failured. Please retry.", "OK", null, null, null, 1);

    }
  }

  /// <summary>
  /// スクロールビューにお知らせアイコンを埋め込む
  /// </summary>
  void SetScrollView()
  {
    //スクロールビューの親のサイズゲット
    HorizontalLayoutGroup innerContentGroup = scrollViewContent.GetComponent<HorizontalLayoutGroup>();

    RectOffset padding = innerContentGroup.padding;
    // This is the horizontal space taken by padding and gaps when DEFAULT_DISPLAY_ICONS icons are
    // visible.
    float staticPaddingSpace = padding.left + padding.right + innerContentGroup.spacing * (DEFAULT_DISPLAY_ICONS - 1);

    // Dividing by 2 gives two icons per screen width. For example, a width of 1080 with 60 of
    // padding gives 510 per icon.
    float totalWidth = (Screen.width - staticPaddingSpace) / 2.0f;

    //お知らせの個数
    int count = 0;
    // This loop reads _infos directly, which works because GetInfo has already filled it through
    // infos.
    foreach (InfoModel info in _infos)
    {
      GameObject entry = Instantiate(scrollViewEntryPrefab) as GameObject;
      // Each new entry is parented to the layout group, which then places it in order.
      entry.transform.parent = scrollViewContent.transform;

      AppButton appButton = entry.GetComponent<AppButton>();
      appButton.Init(info);

      LayoutElement element = appButton.GetComponent<LayoutElement>();
      element.preferredWidth = totalWidth;
      count++;
    }

    //スクロールバーの有効無効切り替え
    scrollBar.gameObject.SetActive(_infos.Count > DEFAULT_DISPLAY_ICONS);
  }

  /// <summary>
  /// バナーがクリックされたとき
  /// </summary>
  /// <param name="bannerType">Banner type.</param>
  public void OnBannerClicked(int bannerType)
  {

    // An unknown bannerType does nothing.
    switch (bannerType)
    {
      case BANNER_TYPE_VR:
        GoogleAnalyticsManager.instance.TrackEvent("お知らせ画面", "バナータップ", "VR");
        URLSchemeWrapper.openURL(VR_SITE_URL);
        break;
      case BANNER_TYPE_MELVIZA:
        GoogleAnalyticsManager.instance.TrackEvent("お知らせ画面", "バナータップ", "MELVIZA");
        URLSchemeWrapper.openURL(MELVIZA_SITE_URL);
        break;
      case BANNER_TYPE_ELREVAN:
        GoogleAnalyticsManager.instance.TrackEvent("お知らせ画面", "バナータップ", "ELREVAN");
        URLSchemeWrapper.openURL(ELREVAN_SITE_URL);
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// 戻るがクリックされたとき
  /// </summary>
  public void OnBackClicked()
  {
    // The added FadeOut destroys itself once the load callback has run.
    FadeOut fadeOut = gameObject.AddComponent<FadeOut>();
    // A fade of 0.15 seconds starting at once, followed by loading scene 0.
    fadeOut.StartFadeout(0.0f, 0.15f, delegate() { Application.LoadLevel(0); });
  }
}
