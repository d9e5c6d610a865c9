/*
 * Runs the title screen: Start calls DeActive on the scene's InputController, blinks the any-key
 * prompt and starts the looping side decorations, while Update still polls AnyButtonDown. The
 * first press shows the menu, selects its first button and slides the side panel and title in.
 * Menu buttons load the saved level, quit, or open credits. Opening credits hides the menu and
 * later arms a second any-key check that closes credits and shows the menu again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.Rendering;
using Shapes;


public class MainMenu : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject creditPanel;
    public GameObject firstMenuGO;
    public GameObject console;
    // 「any key to continue」文字的閃爍
    public Flicker anykeyFlicker;

    [Header("Side Panel")]
    // 左側GUI面板
    public Transform sidePanelTF;
    public Transform sidePanelStart;
    public Transform sidePanelEnd;
    [Header("Title")]
    public Transform titleTF;
    public Transform titleStart;
    public Transform titleEnd;
    [Header("Side Cycle")]
    public Transform sideCycle1;
    public Transform sideCycle2;
    public Transform sideCycleRef;

    private InputController input;
    /// <summary>
    /// Only set false after the first press and never set back, so the any-key stage happens once
    /// per scene load.
    /// </summary>
    private bool waitingForFirstInput = true;
    private bool waitingForCreditInput = false;

    // GUI面板移動的tween
    private TweenID sidePanelTween;
    private TweenID titleTween;

    void Start()
    {
        input = FindObjectOfType<InputController>();
        input.DeActive();
        anykeyFlicker.Blink();
        MoveSideCycle();

        // The panel begins at its start anchor so the ShowMenu tween slides it in; the title is
        // not moved here and starts where it sits in the scene.
        sidePanelTF.position = sidePanelStart.position;

    }

    void Update()
    {
        // 第一次按鍵（開啟主畫面）
        if (waitingForFirstInput)
        {
            if (input.AnyButtonDown)
            {
                ShowMenu();
                waitingForFirstInput = false;
            }
        }
        // 如果正在顯示制作團隊畫面時進入waiting
        if (waitingForCreditInput)
        {
            if (input.AnyButtonDown)
            {
                // Cleared first, so the same held state is not handled again on the next frame.
                waitingForCreditInput = false;
                creditPanel.SetActive(false);
                ShowMenu();
            }
        }
    }

    // 顯示主畫面
    void ShowMenu()
    {
        // 讓第一個button被選中，並能被用方向鍵瀏覽
        EventSystem.current.SetSelectedGameObject(firstMenuGO);
        mainMenu.SetActive(true);

        anykeyFlicker.Reset();
        anykeyFlicker.gameObject.SetActive(false);

        // 開啟panel滑入的動畫
        LeanTweenExt.TweenPos(sidePanelTF, sidePanelEnd.position, 1.0f)
            .setTweenId(ref sidePanelTween)
            .setTime(0.2f)
            .setEaseInCubic();
        LeanTweenExt.TweenPos(titleTF, titleEnd.position, 1.0f)
            .setTweenId(ref titleTween)
            .setTime(0.2f)
            .setEaseInCubic();
    }

    public void StartGame()
    {
        print("MainMenu StartGame");
        console.SetActive(true);

        GameLauncher.instance.LoadSavedLevel();        // 開始進入遊戲
    }

    public void HideMenu()
    {
        // mainMenu is deactivated only in the completion callback, so the menu stays visible while
        // it slides out.
        LeanTweenExt.TweenPos(sidePanelTF, sidePanelStart.position, 1.0f)
            .setTweenId(ref sidePanelTween)
            .setTime(0.2f)
            .setOnComplete(() => mainMenu.SetActive(false))
            .setEaseOutCubic();
        LeanTweenExt.TweenPos(titleTF, titleStart.position, 1.0f)
            .setTweenId(ref titleTween)
            .setTime(0.2f)
            .setEaseOutCubic();
    }

    public void OpenCredit()
    {
        print("MainMenu OpenCredit");
        HideMenu();    // 收掉主畫面

        creditPanel.SetActive(true);        // 打開制作團隊畫面

        // 等待制作團隊畫面的動畫結束後（0.5秒）做一次input
        // 免得一打開就馬上被收掉了
        this.After(0.5f, () => waitingForCreditInput = true);
    }

    public void QuitGame()
    {
        print("MainMenu QuitGame");
        Application.Quit();
    }

    public void SelectGame()
    {

    }

    /// <summary>
    /// 使側邊裝飾會上下移動
    /// </summary>
    void MoveSideCycle()
    {
        // The same offset drives both decorations in opposite directions: with sideCycle1 at y=3
        // and the reference at y=1, dis is 2, so sideCycle1 gets +2 and sideCycle2 gets -2,
        // repeating without end.
        float dis = Mathf.Abs(sideCycle1.position.y - sideCycleRef.position.y);
        LeanTweenExt.TweenPosByY(sideCycle1, dis, 1.0f)
            .setTime(2f)
            .setRepeat(-1);
        LeanTweenExt.TweenPosByY(sideCycle2, -dis, 1.0f)
            .setTime(2f)
            .setRepeat(-1);
    }
}
